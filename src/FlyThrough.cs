/*
 * Free-flying camera: mouse movement accumulates yaw and pitch, and the vertical and horizontal
 * axes move it along its current facing.
 */
using UnityEngine;

public class FlyThrough : MonoBehaviour {
	
	float rotationX = 0F;
	float rotationY = 0F;
	
	float lookSpeed = 15f;
	float moveSpeed = 15f;
	
	private void Update() {
		
		// Get mouselook input
		rotationX += Input.GetAxis ("Mouse X") * lookSpeed;
		rotationY += Input.GetAxis ("Mouse Y") * lookSpeed;
		// Pitch is clamped to ±90 degrees so the view cannot flip past straight up or down.
		rotationY = Mathf.Clamp (rotationY, -90, 90);
		
		transform.localRotation = Quaternion.AngleAxis (rotationX, Vector3.up);
		transform.localRotation *= Quaternion.AngleAxis (rotationY, Vector3.left);
		
		// Get WASD input
		transform.position += transform.forward * moveSpeed * Input.GetAxis ("Vertical") * Time.deltaTime;
		transform.position += transform.right * moveSpeed * Input.GetAxis ("Horizontal") * Time.deltaTime;
		
	}
}
