using UnityEngine;

public class PlatformDirection : MonoBehaviour
{
	
	Vector3 lastPosition;
	public Vector3 direction;
	
	void Update () 
	{
		Vector3 curPos = transform.position;
		// While the platform stands still, direction keeps the last move. On the first frame
		// lastPosition is zero, so direction is the whole position.
		if (curPos != lastPosition)
		{
			direction = curPos - lastPosition;
		}
		
		lastPosition = curPos;
	}
}
