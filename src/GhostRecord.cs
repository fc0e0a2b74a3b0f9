/*
 * Serializable snapshot of a vehicle pose: body position and rotation, plus positions and
 * rotations for each wheel. Every vector and quaternion is split into separate float fields and
 * parallel arrays. The arrays share an index, so wheel i's rotation is (x[i], y[i], z[i], w[i]).
 */
using UnityEngine;

[System.Serializable]
public class GhostRecord
{

	public float bodyPosition_x;
	public float bodyPosition_y;
	public float bodyPosition_z;

	public float bodyRotation_x;
	public float bodyRotation_y;
	public float bodyRotation_z;
	public float bodyRotation_w;

	public float[] wheelsRotations_x;
	public float[] wheelsRotations_y;
	public float[] wheelsRotations_z;
	public float[] wheelsRotations_w;
	
	public float[] wheelsPositions_x;
	public float[] wheelsPositions_y;
	public float[] wheelsPositions_z;

	/// <summary>
	/// Leaves the body fields at zero and gives every wheel array length 1.
	/// </summary>
	public GhostRecord()
	{
		wheelsRotations_x = new float[1];
		wheelsRotations_y = new float[1];
		wheelsRotations_z = new float[1];
		wheelsRotations_w = new float[1];

		wheelsPositions_x = new float[1];
		wheelsPositions_y = new float[1];
		wheelsPositions_z = new float[1];
	}

	public GhostRecord(Vector3 _bodyPosition, Quaternion _bodyRotation, Vector3 _wheelPosition1, Quaternion _wheelRotation1, Vector3 _wheelPosition2, Quaternion _wheelRotation2)
	{
		bodyPosition_x = _bodyPosition.x;
		bodyPosition_y = _bodyPosition.y;
		bodyPosition_z = _bodyPosition.z;

		bodyRotation_x = _bodyRotation.x;
		bodyRotation_y = _bodyRotation.y;
		bodyRotation_z = _bodyRotation.z;
		bodyRotation_w = _bodyRotation.w;

		// All seven wheel arrays get length 4, one slot per wheel.
		wheelsPositions_x = new float[4];
		wheelsPositions_y = new float[4];
		wheelsPositions_z = new float[4];

		wheelsRotations_x = new float[4];
		wheelsRotations_y = new float[4];
		wheelsRotations_z = new float[4];
		wheelsRotations_w = new float[4];

		// The first wheel rotation fills slots 0 and 1, and the second fills slots 2 and 3, so
		// each pair of wheels shares one rotation.
		wheelsRotations_x[0] = _wheelRotation1.x;
		wheelsRotations_y[0] = _wheelRotation1.y;
		wheelsRotations_z[0] = _wheelRotation1.z;
		wheelsRotations_w[0] = _wheelRotation1.w;
		wheelsRotations_x[1] = _wheelRotation1.x;
		wheelsRotations_y[1] = _wheelRotation1.y;
		wheelsRotations_z[1] = _wheelRotation1.z;
		wheelsRotations_w[1] = _wheelRotation1.w;

		wheelsRotations_x[2] = _wheelRotation2.x;
		wheelsRotations_y[2] = _wheelRotation2.y;
		wheelsRotations_z[2] = _wheelRotation2.z;
		wheelsRotations_w[2] = _wheelRotation2.w;
		wheelsRotations_x[3] = _wheelRotation2.x;
		wheelsRotations_y[3] = _wheelRotation2.y;
		wheelsRotations_z[3] = _wheelRotation2.z;
		wheelsRotations_w[3] = _wheelRotation2.w;
	}
}
