using UnityEngine;

public class DashBossLevel : MonoBehaviour
{
	// The dash dungeon's boss: when its hits run out the level ends.
	public int hits = 3;
	public EndOfScene endScene;

	public void Damage()
	{
		hits--;
		if (hits == 0)
		{
			endScene.CreateBlackScreen();
		}
	}
}
