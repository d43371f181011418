/*
 * Turns the chosen direction into an axis at start: clockwise gives +Y and counterclockwise gives
 * -Y in curDirValue.
 */
using UnityEngine;

public class OrbitCircles : MonoBehaviour 
{
	public enum Direction {clockwise, counterClock}
	public Direction curDir;
	[HideInInspector]
	public Vector3 curDirValue;

	// Use this for initialization
	void Start () 
	{
		if (curDir == Direction.clockwise)
		{
			curDirValue = new Vector3(0, 1f, 0);
		}

		if (curDir == Direction.counterClock)
		{
			curDirValue = new Vector3(0, -1, 0);
		}
	}



}
