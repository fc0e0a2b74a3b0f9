/*
 * Captures a GameObject's transform as a serializable value and applies such values back to it.
 * The component's TransformValue property reads world position, local rotation and local scale
 * into a TransformValue. Assigning the property writes only the parts that differ. TransformValue
 * keeps each part as a three-element float array, rotation as Euler angles, and compares values
 * exactly.
 */
using UnityEngine;
using System;

public class SerializableTransform : MonoBehaviour {
	public TransformValue TransformValue {
		get {
			// Each read returns a new snapshot, so later changes to the transform don't alter an
			// earlier value.
			return new TransformValue(transform);
		}
		set {
			// Rotation setting code copied vebatim from Position/Scale setters
			// below.
			Quaternion rot = transform.localRotation;
			// Rotation is compared as Euler angles, so an equivalent rotation with different
			// angles still triggers a write.
			if(rot.eulerAngles != value.Rotation)
			{
				rot.eulerAngles = value.Rotation;
				transform.localRotation = rot;
			}
			if(transform.position != value.Position)
			{
				transform.position = value.Position;
			}
			if(transform.localScale != value.Scale)
			{
				transform.localScale = value.Scale;
			}
		}
	}
}

[Serializable]
public class TransformValue
{
	private float[] position;
	private float[] rotation;
	private float[] scale;

	public TransformValue()
	{
		position = new float[3];
		rotation = new float[3];
		// Scale defaults to unit magnitude.
		scale = new float[3] { 1.0f, 1.0f, 1.0f };
	}
	/// <summary>
	/// Position comes from world space, while rotation and scale come from local space.
	/// </summary>
	public TransformValue(Transform transform) : this(transform.position, transform.localRotation, transform.localScale)
	{
	}
	public TransformValue(Vector3 position, Quaternion rotation, Vector3 scale) : this()
	{
		Position = position;
		Rotation = rotation.eulerAngles;
		Scale = scale;
	}

	public Vector3 Position
	{
		get { return new Vector3(position[0], position[1], position[2]); }
		set
		{
			// Copies through the Vector3 indexer, keeping the array instance the class already
			// owns.
			for(int i=0; i < 3; ++i)
				position[i] = value[i];
		}
	}
	
	public Vector3 Rotation
	{
		get { return new Vector3(rotation[0], rotation[1], rotation[2]); }
		set
		{
			for(int i=0; i < 3; ++i)
				rotation[i] = value[i];
		}
	}
	
	public Vector3 Scale
	{
		get { return new Vector3(scale[0], scale[1], scale[2]); }
		set
		{
			for(int i=0; i < 3; ++i)
				scale[i] = value[i];
		}
	}

	static bool FloatArraysEqual(float[] a, float[] b)
	{
		if(a.Length == b.Length)
		{
			for(int i=0; i < a.Length; ++i)
			{
				if(a[i] != b[i])
					return false;
			}
		}
		else
			return false;

		return true;
	}
	
	public override bool Equals (object obj)
	{
		if(obj is TransformValue)
		{
			return this == (TransformValue)obj;
		}
		
		return false;
	}
	
	public override int GetHashCode ()
	{
		// Uses only the first element of each array; equal values still hash the same because
		// equality compares every element.
		return position[0].GetHashCode() ^ rotation[0].GetHashCode() ^ scale[0].GetHashCode();
	}
	
	////////////////////////////////////////////////////////////
	// Operators
	
	public static bool operator==(TransformValue a, TransformValue b)
	{
		// If both are null, or both are same instance, return true.
		if(System.Object.ReferenceEquals(a, b))
		{
			return true;
		}
		
		// If one is null, but not both, return false.
		if(((object)a == null) || ((object)b == null))
		{
			return false;
		}
		
		// Components are compared with exact float equality, so tiny rounding differences make
		// values unequal.
		return FloatArraysEqual(a.position, b.position) && FloatArraysEqual(a.rotation, b.rotation) && FloatArraysEqual(a.scale, b.scale);
	}
	
	public static bool operator!=(TransformValue a, TransformValue b)
	{
		return !(a == b);
	}
}
