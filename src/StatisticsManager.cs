using UnityEngine;

/// <summary>
/// What the vehicle did during the current run.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
	public static StatisticsManager Instance { get; private set; }

	public readonly VehicleStatsMeter VehicleStatsMeter = new VehicleStatsMeter();

	private void Awake()
	{
		Instance = this;
	}
}

public class VehicleStatsMeter
{
	public int CollisionCount { get; private set; }

	/// <summary>
	/// Called when the vehicle hits something.
	/// </summary>
	public void RegisterCollision()
	{
		CollisionCount++;
	}
}
