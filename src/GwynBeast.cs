using UnityEngine;
using System.Collections;

public class GwynBeast : MonoBehaviour 
{
	public EndOfScene eosToBoss;
	public GameObject endSceneSpiral;
	public GameObject backDoor;

	public AudioSource godCall;
	public GameObject convoStarter;
	public GameObject circle;

	public float bossAnimDialogueNum;

	public GameObject whiteFlash;
	public RectTransform colorScreens;

	Animator anim;
	bool coroutineRunning;
	bool flashStarted;
	// Use this for initialization
	void Start () 
	{
		// This script is on the Gwyn Beast.
		// if you've beaten Gwyn, turn off his textbox and have his area be open.
		// open Gwyn's area to the hub
		// otherwise, his area is sealed.

		anim = GetComponent<Animator>();
		godCall.enabled = false;

		if (GameManager.manager.gwynBoss)
		{
			endSceneSpiral.SetActive(true);
			convoStarter.SetActive(false);
			if(circle!=null)
			{
				circle.SetActive(false);
			}
		}
		else
		{
			endSceneSpiral.SetActive(false);
			convoStarter.SetActive(true);
			if(circle!=null)
			{
				circle.SetActive(true);
			}
		}

	}

	void Update () 
	{	
		// dHandler is global, so these checks react to whatever dialogue runs in the scene.
		if (DialogueHandler.dHandler != null)
		{
			// coroutineRunning is set before the first yield and never cleared, so BossAnim starts
			// only once per scene load.
			if(DialogueHandler.dHandler.currentLine == bossAnimDialogueNum && !coroutineRunning)
			{
				StartCoroutine(BossAnim());
			}
			
			// diaEnded stays true until SwitchScenes clears it. flashStarted keeps the black
			// screen from being created every frame.
			if (DialogueHandler.dHandler.diaEnded && !flashStarted)
			{
				flashStarted = true;
				eosToBoss.CreateBlackScreen();
			}
		}
	}

	void SwitchScenes()
	{
		eosToBoss.ChangeScene();
		DialogueHandler.dHandler.diaEnded = false;
	}

	IEnumerator BossAnim()
	{
		coroutineRunning = true;
		// move the whiteflash screens
		colorScreens.transform.position = new Vector3(630, 354.5f, -25);
		whiteFlash.SetActive(true);

		yield return new WaitForSeconds(1f);

		// tell the boss to fade
		anim.SetTrigger("fade");
	}

	IEnumerator FlashAndChange()
	{
		flashStarted = true;
		whiteFlash.SetActive(true);

		yield return new WaitForSeconds(1f);
		SwitchScenes();
	}
}
