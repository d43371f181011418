using UnityEngine;

public class LockNoPlayCam : MonoBehaviour
{
	CameraNoPlayer camNoPlay;

	void Start()
	{
		// This script is used whenever you must lock the cam from moving any further. Used in the boat level.
		camNoPlay = Camera.main.GetComponent<CameraNoPlayer>();
	}

	/// <summary>
	/// The camera stays locked, since nothing here sets move back to true.
	/// </summary>
	void OnTriggerEnter (Collider col)
	{

		if(col.CompareTag ("PlayerCollider"))
		{
			camNoPlay.move = false;
		}
	}

}
