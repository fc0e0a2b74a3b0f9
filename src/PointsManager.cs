using UnityEngine;

/// <summary>
/// The drift points of the current run.
/// </summary>
public class PointsManager : MonoBehaviour
{
	public static PointsManager Instance { get; private set; }

	private float totalPoints;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Called by the vehicle while it drifts.
	/// </summary>
	public void AddPoints(float points)
	{
		totalPoints += points;
	}

	public float GetTotalPoints()
	{
		return totalPoints;
	}
}
