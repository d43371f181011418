using UnityEngine;

public class CameraHandler : MonoBehaviour {

	public Camera[] cameras;

	// camera n is the one in use, the others are switched off
	public void SwitchCameras(int n)
	{
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i].enabled = i == n;
		}
	}
}
