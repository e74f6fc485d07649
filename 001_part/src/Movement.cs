using System;
/// <summary>
/// One step of a SimpleAnimator. cycles 0 never ends, below 0 repeats forever, above 0 runs that
/// many extra rounds.
/// </summary>
[Serializable]
public class Movement
{
	public UnityEngine.Vector3 direction;
	public float speed;
	public bool isRotation;
	public int cycles;
	public float cycleTime;
	public float endTime;
}
