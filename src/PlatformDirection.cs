using UnityEngine;

public class PlatformDirection : MonoBehaviour
{
	
	Vector3 lastPosition;
	public Vector3 direction;

	void Start()
	{
		lastPosition = transform.position;
	}
	
	void Update () 
	{
		Vector3 curPos = transform.position;
		// While the platform stands still, direction keeps the last move.
		if (curPos != lastPosition)
		{
			direction = curPos - lastPosition;
		}
		
		lastPosition = curPos;
	}
}
