using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// This is the pause menu singleton. OnEnable runs every time the menu is shown and decides which
/// buttons appear.
/// </summary>
public class PauseScreen : MonoBehaviour 
{
	public static PauseScreen pause;

	public CanvasGroup canvasGroup;
	public EndOfSceneBasic endScene;
	public GameObject blackScreen;
	int spawnPoint;

	// The buttons
	public Button contBut;
	public Button checkBut;
	public Button controBut;
	public Button leaveBut;
	public Button saveBut;

	// A few GameObjects we change
	public GameObject cont;
	public GameObject check;
	public GameObject controls;

	public GameObject leaveDung;
	public GameObject exit;
	public GameObject areYouSure;
	public GameObject noAreSure;
	public GameObject yesAreSure;

	public GameObject leaveSure;
	public GameObject noLeave;
	public GameObject yesLeave;

	public GameObject controlsScreen;

	// what is "up"
	public bool controlsUp;
	public bool leaveUp;
	public bool exitUp;

	// Checking if we neeed to move the "Save and Return to Title Screen" if leaving dungeon isn't an option.
	public RectTransform dungRect;
	public RectTransform exitRect;

	// More animator stuff
	public Animator contAnim;
	public Animator cheAnim;
	public Animator coAnim;
	public Animator dungAnim;
	public Animator exitAnim;
	public Animator noAnim;
	public Animator yesAnim;
	public Animator noLeaveAnim;
	public Animator yesLeaveAnim;

	// a few rooms that give us a big clue if it's part of a dungeon
	public int[] dashRooms;
	public int[] swordRooms;
	public int[] bowRooms;
	bool showLeaveDun;

	void Awake()
	{
		if (pause == null)
		{	
			// The first instance is kept. Destroy takes effect at the end of the frame, so a
			// duplicate's OnEnable still runs once.
			pause = this;
		}
		else if (pause != this)
		{
			Destroy(gameObject);
		}
	}


	void OnEnable()
	{
		areYouSure.SetActive(false);

		// when called, turn the pause scene on and freeze player
		CanvasHandler.canHan.paused = true;
		PlayerState.freezeMovement = true;
		if (PlayerDash.dash != null) {PlayerDash.dash.dashPause = true; PlayerDash.dash.ResetDash();}

		// see if player is in one of the rooms with dash, bow or sword, and decide what buttons are visible
		int curRoom = Application.loadedLevel;
		for (int i = 0; i < dashRooms.Length; i++)
		{
			if (curRoom == dashRooms[i])
			{
				showLeaveDun = true;
				spawnPoint = 3;
			}
		}

		for (int i = 0; i < swordRooms.Length; i++)
		{
			if (curRoom == swordRooms[i])
			{
				showLeaveDun = true;
				spawnPoint = 4;
			}
		}

		for (int i = 0; i < bowRooms.Length; i++)
		{
			if (curRoom == bowRooms[i])
			{
				showLeaveDun = true;
				spawnPoint = 2;
			}
		}


		if (!showLeaveDun)
		{
			// Exit takes the Leave Dungeon slot. This position is not restored if a later showing
			// needs both buttons.
			exitRect.anchoredPosition = dungRect.anchoredPosition;
			leaveDung.SetActive(false);
		}

		// every showing begins on Continue
		EventSystem.current.SetSelectedGameObject(cont, null);
	}

	// Triggers animations based on which button the player has pointed at.
	public void SelectButton(string butName)
	{
		// Names must match these labels exactly. An unknown name is ignored.
		switch (butName)
		{
		case "Continue":
			contAnim.SetTrigger("on");
			break;
		case "Checkpoint":
			cheAnim.SetTrigger("on");
			break;
		case "Controls":
			coAnim.SetTrigger("on");
			break;
		case "Dungeon":
			dungAnim.SetTrigger("on");
			break;
		case "Exit":
			exitAnim.SetTrigger("on");
			break;
		case "No":
			noAnim.SetTrigger("on");
			break;
		case "Yes":
			yesAnim.SetTrigger("on");
			break;
		case "NoLeave":
			noLeaveAnim.SetTrigger("on");
			break;
		case "YesLeave":
			yesLeaveAnim.SetTrigger("on");
			break;
		}
	}

	// The player is pointing on a button, and we set it as the default.
	public void ButtonPointer(string butName)
	{
		switch (butName)
		{
		case "Continue":
			EventSystem.current.SetSelectedGameObject(cont, null);
			break;
		case "Checkpoint":
			EventSystem.current.SetSelectedGameObject(check, null);
			break;
		case "Controls":
			EventSystem.current.SetSelectedGameObject(controls, null);
			break;
		case "Dungeon":
			EventSystem.current.SetSelectedGameObject(leaveDung, null);
			break;
		case "Exit":
			EventSystem.current.SetSelectedGameObject(exit, null);
			break;
		case "No":
			EventSystem.current.SetSelectedGameObject(noAreSure, null);
			break;
		case "Yes":
			EventSystem.current.SetSelectedGameObject(yesAreSure, null);
			break;
		case "NoLeave":
			EventSystem.current.SetSelectedGameObject(noLeave, null);
			break;
		case "YesLeave":
			EventSystem.current.SetSelectedGameObject(yesLeave, null);
			break;
		}
	}

	// The player is not pointing on a button, turn off it's animation.
	public void DeselectButton(string butName)
	{
		switch (butName)
		{
		case "Continue":
			contAnim.SetTrigger("off");
			break;
		case "Checkpoint":
			cheAnim.SetTrigger("off");
			break;
		case "Controls":
			coAnim.SetTrigger("off");
			break;
		case "Dungeon":
			dungAnim.SetTrigger("off");
			break;
		case "Exit":
			exitAnim.SetTrigger("off");
			break;
		case "No":
			noAnim.SetTrigger("off");
			break;
		case "Yes":
			yesAnim.SetTrigger("off");
			break;
		case "NoLeave":
			noLeaveAnim.SetTrigger("off");
			break;
		case "YesLeave":
			yesLeaveAnim.SetTrigger("off");
			break;
		}
	}

	public void PressedContinue()
	{
		// The time scale is restored before the fade, which advances by Time.deltaTime and would
		// stall at a time scale of 0.
		Time.timeScale = 1;
		StartCoroutine(CanvasFadeOut(0.3f));
	}

	public void PressedCheckpoint()
	{
		PlayerState.ps.RespawnPlayer();
		StartCoroutine(CanvasFadeOut(0.3f));
		Time.timeScale = 1;

	}

	void Update ()
	{
		// press pause button again to unpause
		if (Input.GetButtonDown("Pause") || Input.GetKeyDown(KeyCode.Backspace)|| Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown("joystick button 1"))
		{
			// Back closes the innermost open layer first: the leave prompt, then the exit prompt,
			// then controls, then the menu itself.
			if (leaveUp)
			{
				PressedNoLeave();
			}
			else if (exitUp)
			{
				PressedNoExit();
			}
			else if(controlsUp)
			{
				ExitControls();
			}
			else
			{
				PressedContinue();
			}
		}
	}

	// Show the Controls popup
	public void PressedControls()
	{
		// Each popup disables all five main buttons so navigation stays inside it. Its close
		// method turns all five back on.
		controlsScreen.SetActive(true);
		EventSystem.current.SetSelectedGameObject(controlsScreen, null);

		controlsUp = true;

		contBut.interactable = false;
		checkBut.interactable = false;
		controBut.interactable = false;
		leaveBut.interactable = false;
		saveBut.interactable = false;
	}

	// return to the Pause screen
	public void ExitControls()
	{
		controlsScreen.SetActive(false);
		EventSystem.current.SetSelectedGameObject(controls, null);

		controlsUp = false;

		contBut.interactable = true;
		checkBut.interactable = true;
		controBut.interactable = true;
		leaveBut.interactable = true;
		saveBut.interactable = true;
	}

	// Show the Are you sure you want to leave the dungeon pop up
	public void PressedLeaveDungeon()
	{
		leaveSure.SetActive(true);
		EventSystem.current.SetSelectedGameObject(yesLeave, null);

		leaveUp = true;

		contBut.interactable = false;
		checkBut.interactable = false;
		controBut.interactable = false;
		leaveBut.interactable = false;
		saveBut.interactable = false;
	}

	// Head back to Mist Village (scene 2) and the spawn point of the correct dungeon
	// the room in the dungeon where you leave is called from a different script
	public void PressedYesLeave()
	{
		// spawnPoint is the door in scene 2: 3 for dash rooms, 4 for sword rooms and 2 for bow
		// rooms.
		GoToScene(2, spawnPoint);
		leaveUp = false;
	}

	// Exit back to the Pause screen
	public void PressedNoLeave()
	{
		leaveSure.SetActive(false);
		EventSystem.current.SetSelectedGameObject(leaveDung, null);

		leaveUp = false;

		contBut.interactable = true;
		checkBut.interactable = true;
		controBut.interactable = true;
		leaveBut.interactable = true;
		saveBut.interactable = true;
	}

	// Show the Are you sure you want to exit the game pop up
	public void PressedSaveExit()
	{
		areYouSure.SetActive(true);
		EventSystem.current.SetSelectedGameObject(yesAreSure, null);

		exitUp = true;

		contBut.interactable = false;
		checkBut.interactable = false;
		controBut.interactable = false;
		leaveBut.interactable = false;
		saveBut.interactable = false;
	}

	// The player decided to exit, so it takes us to the Title screen (main menu, scene 0)
	public void PressedYesExit()
	{
		exitUp = false;
		areYouSure.SetActive(false);
		GoToScene(0,0);
	}

	// The player decided to not exit the game, so take it back to the Pause screen.
	public void PressedNoExit()
	{
		areYouSure.SetActive(false);
		EventSystem.current.SetSelectedGameObject(exit, null);

		exitUp = false;

		contBut.interactable = true;
		checkBut.interactable = true;
		controBut.interactable = true;
		leaveBut.interactable = true;
		saveBut.interactable = true;
	}

	public void GoToScene(int scene, int door)
	{
		// The menu fades and the game saves before endScene gets the target scene and door.
		StartCoroutine(CanvasFadeOut(0.3f));
		GameManager.manager.Save ();
		blackScreen.SetActive (true);
		endScene.nextSceneNumber = scene;
		endScene.doorNumber = door;
		PlayerState.freezeMovement = false;
	}

	// fade the pause screen out, then set things back to being "normal" for the player.
	IEnumerator CanvasFadeOut(float t)
	{
		float timer = 0.0f;

		while (timer < t) 
		{
			timer +=Time.deltaTime;
			// Alpha always runs from 1 to 0. Lerp clamps the overshoot on the last frame, so it
			// ends at exactly 0.
			canvasGroup.alpha = Mathf.Lerp(1, 0, timer/t);
			yield return null;
		}
		// The paused flag is cleared only after the fade has finished.
		CanvasHandler.canHan.paused = false;
		PlayerState.freezeMovement = false;
		if (PlayerDash.dash != null) {PlayerDash.dash.dashPause = false;}
		controlsScreen.SetActive(false);
		CanvasHandler.canHan.TurnOffPause();
		EventSystem.current.SetSelectedGameObject(null, null);
	}
}
