/*
 * Each frame rotates this object around another object's position about dir, at speed degrees per
 * second.
 */
using UnityEngine;

public class Orbit : MonoBehaviour
{
	public Vector3 dir;
	public GameObject orbitAround; 
	public float speed = 70f;
	
	// Update is called once per frame
	void Update ()
	{
		AimRotation(dir);
	}

	public void AimRotation(Vector3 dir)
	{
		transform.RotateAround(orbitAround.transform.position, dir, speed * Time.deltaTime);
	}
	

}
