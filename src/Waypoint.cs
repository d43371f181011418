/*
 * Pairs a scene Transform with a float time, serializable for Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint {
	
	public Transform point;
	public float time;
	
	public Waypoint(Transform p, float t) {
		point = p;
		time = t;
	}
}
