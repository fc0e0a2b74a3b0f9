/*
 * Derives a ground offset from a box collider's scaled half-height and the road's height, and
 * draws the box and a forward ray as gizmos.
 */
using UnityEngine;

public class ColliderMovementHelper : MovementHelper {
	private BoxCollider collider;
	public Color gizmoColorBase = new Color(1,1,1,0.5f);
	private BoxCollider Collider {
		get {
			if(collider == null)
				collider = base.collider as BoxCollider;
			return collider;
		}
	}
	
	protected override float CalculateGroundOffset ()
	{
		// Example: road y 0, size.y 2, scale.y 1, center.y 0 gives 1; without a box collider or
		// road, the current y is kept.
		if(Collider != null && Road.Instance != null)
			return Road.Instance.transform.position.y + (collider.size.y/2) * transform.localScale.y - collider.center.y;
		return transform.position.y;
		
	}
	
	public void OnDrawGizmos()
	{
		
		Gizmos.matrix = transform.localToWorldMatrix;
		
		Gizmos.color = gizmoColorBase;
		Gizmos.DrawCube(Vector3.zero + Collider.center,collider.size);
		
		Gizmos.color = Color.red;
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawRay(transform.position + Collider.center + transform.forward * (Collider.size.z/2)* transform.localScale.z, transform.forward * 2);
	}
}
