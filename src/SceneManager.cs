using UnityEngine;

/// <summary>
/// On the main camera. Puts the player at the spawn point of the door the previous scene handed
/// on, which is also the first checkpoint.
/// </summary>
public class SceneManager : MonoBehaviour 
{
	public static SceneManager sm;

	// one spawn point for each door of this scene
	public Transform[] spawnPoints;

	public Vector3 spawnRot;
	public Vector3 curCheckpoint;

	void Awake()
	{
		sm = this;

		Transform spawn = spawnPoints[GameManager.manager.doorNumber];
		GameObject.FindGameObjectWithTag("Player").transform.position = spawn.position;
		spawnRot = spawn.eulerAngles;
		curCheckpoint = spawn.position;
	}
}
