using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class LivesNine : MonoBehaviour 
{
	public static LivesNine nine;
	public int livesLeft;

	public Image numberImage;
	public Sprite[] numbers;
	public CanvasGroup canvasGroup;

	public EndOfSceneBasic endScene;
	public GameObject blackScreen;

	public GameObject gameOver;
	public GameObject firstSelected;

	public bool displayScreen;

	public int[] displayRooms;

	void Awake()
	{
		// There is no guard: the most recently awoken instance becomes nine.
		nine = this;
	}

	// Use this for initialization
	void Start () 
	{
		// this script is on the Lives Canvas
		int curRoom = Application.loadedLevel;

		for (int i = 0; i < displayRooms.Length; i++)
		{
			if (curRoom == displayRooms[i])
			{
				displayScreen = true;
			}
		}

		if (displayScreen)
		{
			StartCoroutine(CanvasFadeInOut(0f, 1f, 2f));
		}
		else
		{
			StartCoroutine(CanvasFadeInOut(0f, 0f, 1f));
		}

		// if the player chose normal mode, this canvas does nothing
		if (GameManager.manager.curPlaytype != GameManager.Playtype.lives)
		{
			// The fade above has started, so it also happens in normal mode.
			this.enabled = false;
		}

		else
		{
			// Written after the fade has set the time scale to 1, so a game over here stops time.
			WriteLives();
		}
	}

	public void WriteLives()
	{
		// For example, 3 deaths leaves 6 and shows numbers[6]. numbers needs entries 0 to 9, and
		// more than 9 deaths gives a negative index.
		livesLeft = 9 - GameManager.manager.playerDeaths;

		numberImage.sprite = numbers[livesLeft];
		if (livesLeft == 0)
		{
			ShowGameOver();
		}
	}

	public void ShowGameOver()
	{
		Time.timeScale = 0;
		gameOver.SetActive(true);
		PlayerState.freezeMovement = true;
		EventSystem.current.SetSelectedGameObject(firstSelected, null);
	}

	public void PressedOk()
	{
		// Scene 50 restarts itself. Every other scene sends the player to scene 2, door 0.
		if (Application.loadedLevel == 50)
		{
			GoToScene(50, 0);
		}
		else
		{
			GoToScene(2, 0);
		}
	}

	void GoToScene(int scene, int door)
	{
		blackScreen.SetActive (true);
		endScene.nextSceneNumber = scene;
		endScene.doorNumber = door;
		GameManager.manager.LivesNineReset();
		GameManager.manager.Save();
	}

	public void CanvasFade(float start, float end, float time)
	{
		StartCoroutine(CanvasFadeInOut(start, end, time));
	}

	IEnumerator CanvasFadeInOut(float s, float e, float t)
	{
		// The time scale is forced to 1 whenever a fade starts. At 0, Time.deltaTime stays 0 and
		// the loop would never end.
		Time.timeScale = 1;
		float timer = 0.0f;

		while (timer < t) 
		{
			timer +=Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp(s, e, timer/t);
			yield return null;
		}
	}
}
