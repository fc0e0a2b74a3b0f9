/*
 * Serializable table of GhostRecord entries with their count and a time value.
 */
using UnityEngine;

[System.Serializable]
public class GhostRecordsTable {

	public GhostRecord[] data;
	public int count;
	public float time;

	public GhostRecordsTable()
	{

	}

	public GhostRecordsTable(int _count, GhostRecord[] _data)
	{
		count = _count;

		// Copies the first _count references, so _data must hold at least that many or indexing
		// throws.
		data = new GhostRecord[count];

		for (int i = 0; i < count; i++)
		{
			data[i] = _data[i];
		}
	}
}
