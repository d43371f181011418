using UnityEngine;

public class CanvasHandler : MonoBehaviour 
{
	public static CanvasHandler canHan;

	// while paused is set the pause menu can't be opened
	public bool paused;

	public PauseScreen pauseScreen;

	void Awake()
	{
		canHan = this;
	}

	void Update()
	{
		// open the pause menu, PauseScreen.OnEnable does the rest
		if (!paused && Input.GetButtonDown("Pause"))
		{
			pauseScreen.gameObject.SetActive(true);
			pauseScreen.canvasGroup.alpha = 1;
			Time.timeScale = 0;
		}
	}

	public void TurnOffPause()
	{
		pauseScreen.gameObject.SetActive(false);
	}
}
