/*
 * Plays a fall animation on collision, choosing forward or backward from the hit direction.
 */
using UnityEngine;

public class AnimatedObstacle : Obstacle {

	private Animation animation;
	
	public string animationForward = "fallForward";
	public string animationBackward = "fallBackward";
	
	protected override void Awake ()
	{
		base.Awake ();
		animation = GetComponent<Animation>();
		
		
	}
	
	public override void ReactToCollision (Collision collision)
	{
		float angle = Vector3.Angle(transform.right, collision.relativeVelocity);
		// Angles under 90 degrees mean the relative velocity has a component along
		// transform.right.
		if(angle < 90)
			animation.Play(animationForward);
		else
			animation.Play(animationBackward);
		
	}
}
