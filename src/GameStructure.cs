/*
 * Serializable pairs for inspector data: a from/to pair of vectors and min/max ranges of floats
 * and ints, whose constructors copy their arguments without checking that min is at most max.
 */
using UnityEngine;

[System.Serializable]
public struct Vector3FromTo
{
	public Vector3 from;
	public Vector3 to;
	
	public Vector3FromTo(Vector3 _from, Vector3 _to)
	{
		from = _from;
		to = _to;
	}
}

[System.Serializable]
public struct RangeFloatWith2
{
	public float min;
	public float max;
	
	public RangeFloatWith2(float _min, float _max)
	{
		min = _min;
		max = _max;
	}
}

[System.Serializable]
public struct RangeIntWith2
{
	public int min;
	public int max;

	public RangeIntWith2(int _min, int _max)
	{
		min = _min;
		max = _max;
	}
}
