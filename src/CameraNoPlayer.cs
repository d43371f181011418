using UnityEngine;

public class CameraNoPlayer : MonoBehaviour
{
	// On the main camera in scenes without a player: while move is set, it follows the target.
	public Transform target;
	public bool move;

	Vector3 offset;

	void Start()
	{
		offset = transform.position - target.position;
	}

	void LateUpdate()
	{
		if (move)
		{
			transform.position = target.position + offset;
		}
	}
}
