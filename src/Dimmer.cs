using System.Linq;
using UnityEngine;
using System.Collections;

/// <summary>
/// This class is used to dimming background xample screens when menu is enabled. Color for background and menu can be adjsuted on prefab level.
/// </summary>
public class Dimmer : MonoBehaviour {
	public static Dimmer Instance;

	/// <summary>
	/// Menu names on which dim should be enabled.
	/// </summary>
	public string[] dimmMenus;

	/// <summary>
	/// Animation time for dimming, fading out.
	/// </summary>
	public float animationTime;

	/// <summary>
	/// Dimm colors.
	/// </summary>
	public Color[] colorsDimm;

	/// <summary>
	/// Transparent colors.
	/// </summary>
	public Color[] colorsTransparent;
	
	/// <summary>
	/// The two sided camera which darkens side menus
	/// </summary>
	public Camera dimmerCamera;
	
	/// <summary>
	/// Mesh reference
	/// </summary>
	private Mesh mesh;

	#region UNITY FRAMEWORK

	/// <summary>
	/// colorsTransparent must have one entry per vertex of the shared mesh.
	/// </summary>
	private void Awake ()
	{
		Instance = this;
		this.mesh = this.GetComponent<MeshFilter>().sharedMesh;
		this.mesh.colors = this.colorsTransparent;
	}
	
	private void Start ()
	{
		MenuManager.Instance.MenuOpen += this.HandleMenuManagerInstanceMenuOpen;
		MenuManager.Instance.MenuClose += this.HandleMenuManagerInstanceMenuClose;

	}
	
	private void OnDestroy()
	{
		MenuManager.Instance.MenuOpen -= this.HandleMenuManagerInstanceMenuOpen;
		MenuManager.Instance.MenuClose -= this.HandleMenuManagerInstanceMenuClose;
	}

	#endregion

	#region INTERNS

	private void HandleMenuManagerInstanceMenuOpen (Menu menu)
	{
		// Exact GameObject name match against the array through LINQ Contains.
		if (this.dimmMenus.Contains(menu.name))
		{
			this.StopAllCoroutines();
			// Opening always fades from fully transparent, not from the current colors, so
			// reopening while dimmed starts again from clear.
			this.StartCoroutine (this.LerpAlpha (colorsTransparent, colorsDimm));
		}
	}
	
	private void HandleMenuManagerInstanceMenuClose (Menu menu)
	{
		if (this.dimmMenus.Contains(menu.name))  
		{
			this.StopAllCoroutines();
			this.StartCoroutine (this.LerpAlpha (colorsDimm, colorsTransparent));
		}
	}
	
	#endregion
	
	/// <summary>
	/// Enables the dimm.
	/// </summary>
	/// <param name="blockTouches">If set to <c>true</c> block touches.</param>
	public void EnableDimm (bool blockTouches)
	{
		// Touches are blocked only when asked; pass the same flag to DisableDimm to release them.
		if (blockTouches) DragObserver.Instance.BlockTouches = true;
		
		if (this.dimmerCamera != null)
		{
			Debug.Log("ENABLE");
			this.dimmerCamera.enabled = true;
		}
		
		this.StopAllCoroutines();
		this.StartCoroutine (this.LerpAlpha (colorsTransparent, colorsDimm));
	}
	
	/// <summary>
	/// Disables the dimm.
	/// </summary>
	/// <param name="blockTouches">If set to <c>true</c> block touches.</param>
	public void DisableDimm (bool blockTouches)
	{
		if (blockTouches) DragObserver.Instance.BlockTouches = false;
		
		if (this.dimmerCamera != null) this.dimmerCamera.enabled = false;
		this.StopAllCoroutines();
		this.StartCoroutine (this.LerpAlpha (colorsDimm, colorsTransparent));
	}
	
	/// <summary>
	/// Only alpha is lerped. RGB stays that of colorsFrom until the end, when colorsTo is set
	/// whole. It runs on real time so it moves during a pause.
	/// </summary>
	private IEnumerator LerpAlpha (Color[] colorsFrom, Color[] colorsTo)
	{
		this.renderer.enabled = true;
		
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = 0.0f;
		Color[] colors = colorsFrom.Clone() as Color[];
	
		do 
		{
			for (int i = 0; i < mesh.colors.Length; i++)
			{
				colors[i].a = Mathf.Lerp (colorsFrom[i].a, colorsTo[i].a, elapsedTime / animationTime);
			}
			mesh.colors = colors;
			elapsedTime = Time.realtimeSinceStartup - startTime;
			yield return 0;
	    } 
		while (elapsedTime < animationTime);

		mesh.colors = colorsTo;
		
		// Hiding depends on the first vertex's alpha only; the next fade enables the renderer
		// again.
		if (colorsTo[0].a == 0) this.renderer.enabled = false;
	}
}
