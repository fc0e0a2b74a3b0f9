using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class is used to dimming background xample screens when menu is enabled. Color for background and menu can be adjsuted on prefab level.
/// </summary>
public class BelsarioDimmer : MonoBehaviour
{
	/// <summary>
	/// Can the dimmer be used (mesh assigned).
	/// </summary>
	private bool canUseDimmer;

	/// <summary>
	/// Mesh reference
	/// </summary>
	private Mesh mesh;

	/// <summary>
	/// Menus and its specified colors.
	/// </summary>
	public List<DimHelperClass> menus;

	/// <summary>
	/// Animation time for dimming, fading out.
	/// </summary>
	public float animationTime;
	
	/// <summary>
	/// Apply default color to assigned mesh. 
	/// </summary>
	public bool applyStartColor;

	/// <summary>
	/// Color for start color.
	/// </summary>
	public Color startColor;
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="BelsarioDimmer"/> fade out if no menu is specific in open menu event,
	/// </summary>
	/// <value>
	/// <c>true</c> if fade out if no menu; otherwise, <c>false</c>.
	/// </value>
	public bool fadeOutIfNoMenu = true;
	
	/// <summary>
	/// Transparent colors.
	/// </summary>
	private Color[] colorsTransparent = new Color[4];
	
	#region UNITY FRAMEWORK

	/// <summary>
	/// Init fills every entry's four dim colors before any menu event can read DimColors.
	/// </summary>
	private void Awake ()
	{
		foreach (var menu in menus)
		{
			menu.Init ();
		}
		
		// Unity's Mesh-to-bool conversion is false for a missing or destroyed mesh, and then both
		// menu handlers do nothing.
		this.canUseDimmer = (this.mesh = this.GetComponent<MeshFilter>().sharedMesh) ? true : false;
		
		if (this.canUseDimmer)
		{
			if (this.applyStartColor)
			{
				// Four colors assume a four-vertex mesh; Unity rejects a colors array whose length
				// differs from the vertex count.
				this.mesh.colors = new Color[]{this.startColor, this.startColor, this.startColor, this.startColor};
			}
			else
			{
				this.mesh.colors = this.colorsTransparent;
			}
		}
		else
		{
			Debug.LogWarning ("To use dimmer, please assign mesh", this);
		}
		
	}
	
	private void Start ()
	{
		MenuManager.Instance.MenuOpen += this.HandleMenuOpen;
		MenuManager.Instance.MenuClose += this.HandleMenuClose;
	}
	
	private void OnDestroy ()
	{
		// The mesh is the shared one, so its colors outlive this component; reset them to
		// transparent.
		if (this.canUseDimmer)
		{
			this.mesh.colors = this.colorsTransparent;
		}
		MenuManager.Instance.MenuOpen -= this.HandleMenuOpen;
		MenuManager.Instance.MenuClose -= this.HandleMenuClose;
	}

	#endregion
	
	#region INTERNS
	private void HandleMenuOpen (Menu menu)
	{
		if (this.canUseDimmer)
		{
			// Matched by GameObject name with exact string equality; if names repeat, List.Find
			// returns the first entry.
			var dimMenu = this.menus.Find(dim => dim.menuName == menu.name);
			
			if (dimMenu != null)
			{
				// Only one fade may drive the mesh. The new fade starts from the current colors,
				// so a fade cut short continues without a jump.
				this.StopAllCoroutines();
				this.StartCoroutine (this.LerpAlpha (mesh.colors, dimMenu.DimColors));
			}
			else if (this.fadeOutIfNoMenu)
			{
				this.StopAllCoroutines();
				this.StartCoroutine (this.LerpAlpha (this.mesh.colors, this.colorsTransparent));
			}
		}
	}
	
	private void HandleMenuClose (Menu menu)
	{
		if (this.canUseDimmer)
		{
			var dimMenu = this.menus.Find(dim => dim.menuName == menu.name);
			
			// Closing a menu fades out only if its entry asks for it; otherwise the dim stays
			// until another menu event.
			if (dimMenu != null && dimMenu.fadeOutOnClose)
			{
				this.StopAllCoroutines();
				this.StartCoroutine (this.LerpAlpha (this.mesh.colors, this.colorsTransparent));
			}
		}
	}
	
	/// <summary>
	/// Lerps full colors on real time, so it keeps running when the game time scale is zero. The
	/// body runs at least once, and Color.Lerp clamps the fraction to 0..1.
	/// </summary>
	private IEnumerator LerpAlpha (Color[] colorsFrom, Color[] colorsTo)
	{
		this.renderer.enabled = true;
		
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = 0.0f;
		// Work on a copy so the from-array stays the fixed start of every lerp step.
		Color[] colors = colorsFrom.Clone ()as Color[];
	
		do 
		{
			// Both arrays must be at least as long as the mesh color array.
			for (int i = 0; i < mesh.colors.Length; i++)
			{
				colors[i] = Color.Lerp (colorsFrom[i], colorsTo[i], elapsedTime / animationTime);
			}
			mesh.colors = colors;
			elapsedTime = Time.realtimeSinceStartup - startTime;
			yield return 0;
	    } 
		while (elapsedTime < animationTime);

		// The last loop step lands short of the end, so snap to the exact target.
		mesh.colors = colorsTo;
		
		// Only the first vertex's alpha decides hiding; the next fade enables the renderer again.
		if (colorsTo[0].a == 0) this.renderer.enabled = false;
	}
	
	#endregion
	
	/// <summary>
	/// Dim helper class.
	/// </summary>
	[System.Serializable]
	public class DimHelperClass 
	{
		/// <summary>
		/// Gets the dim colors.
		/// </summary>
		/// <value>The dim colors.</value>
	    public Color[] DimColors { get { return this._dimColors; } }

		/// <summary>
		/// Name for menu (gameObject name).
		/// </summary>
		public string menuName;
		
		/// <summary>
		/// Color for menu.
		/// </summary>
		public Color dimColor;
		
		/// <summary>
		/// Should element fade out on close?
		/// </summary>
		public bool fadeOutOnClose;
		
		/// <summary>
		/// Colores array holder.
		/// </summary>
		private Color[] _dimColors = new Color[4];
		
		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public void Init ()
		{
			// Four entries, one per mesh vertex color.
			for (int i = 0; i < 4; i++)
			{
				this._dimColors[i] = this.dimColor;
			}
		}
	}
}
