using UnityEngine;
using System.Collections;

public class GodCrumble : MonoBehaviour
{
	public EndOfScene endSceneHUB;
	public EndOfSceneBasic endSceneSky;

	private bool checkGwyn;
	private bool checkSyn;
	private bool checkEynd;

	public GameObject syn, gwyn, eynd;
	public Animator synAnim;
	public Animator gwynAnim;
	public Animator eyndAnim;

	void Start () 
	{ 
		// This script is on the Husk Dragon scene (14), Shrine scene (26), and Farron Keep (35).
		CanvasHandler.canHan.paused = true;

		// depending upon where you just came from, check to see if the other bosses were killed.
		// if one or both, display them as broken on this scene.
		// then call the coroutine that crumbles this boss, unique to this scene.
		// Because each boss killed in a sequence decreases time getting back to the hub,
		// those later boss kills transitions to the sky scene defined below.

		switch (GameManager.manager.prevScene)
		{
		// Only scenes 14, 26 and 35 are handled. From any other previous scene nothing crumbles
		// and no flag is set.
		case 14:
			checkSyn = GameManager.manager.synBoss;
			checkEynd = GameManager.manager.eyndBoss;

			if (checkSyn) { synAnim.SetTrigger("broken");}
			if (checkEynd) { eyndAnim.SetTrigger("broken");}
				
			StartCoroutine(Crumble(gwyn, gwynAnim, "ACH_GWYN"));
			// The flag is set at once, while the crumble coroutine still has 9.3 seconds to run.
			GameManager.manager.gwynBoss = true;
			break;
		case 26:
			checkSyn = GameManager.manager.synBoss;
			checkGwyn = GameManager.manager.gwynBoss;

			if (checkSyn) { synAnim.SetTrigger("broken");}
			if (checkGwyn) {gwynAnim.SetTrigger("broken");}

			StartCoroutine(Crumble(eynd, eyndAnim, "ACH_EYND"));
			GameManager.manager.eyndBoss = true;
			break;
		case 35:
			checkGwyn = GameManager.manager.gwynBoss;
			checkEynd = GameManager.manager.eyndBoss;

			if (checkGwyn) {gwynAnim.SetTrigger("broken");}
			if (checkEynd) { eyndAnim.SetTrigger("broken");}

			StartCoroutine(Crumble(syn, synAnim, "ACH_SYN"));
			GameManager.manager.synBoss = true;
			break;
		}
	}

	IEnumerator Crumble (GameObject boss, Animator anim, string ach)
	{
		// The kill is counted before the waits, so the check below already includes it.
		GameManager.manager.bossCount ++;
		
		yield return new WaitForSeconds (1.3f);
		anim.SetTrigger("break");
		yield return new WaitForSeconds (8f);
		// SetAchievement only changes the local state. StoreStats sends it to Steam.
		Steamworks.SteamUserStats.SetAchievement(ach);
		Steamworks.SteamUserStats.StoreStats();
		// A count of 1 means this was the first boss, which returns to the hub. Any later kill
		// goes to the sky scene.
		if (GameManager.manager.bossCount == 1)
		{
			endSceneHUB.CreateBlackScreen();
		}
		else
		{
			endSceneSky.CreateBlackScreen();
		}

	}
}
