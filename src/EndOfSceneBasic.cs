using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Changes the scene once its black screen is up, whoever switched it on: it fades the screen in,
/// then loads nextSceneNumber and hands doorNumber on.
/// </summary>
public class EndOfSceneBasic : MonoBehaviour 
{
	public int nextSceneNumber;
	public int doorNumber;

	public GameObject blackScreen;
	public float fadeTime = 1f;

	bool fading;
	bool changed;

	public void CreateBlackScreen()
	{
		blackScreen.SetActive(true);
	}

	void Update()
	{
		if (blackScreen.activeSelf && !fading)
		{
			fading = true;
			StartCoroutine(FadeToBlack());
		}
	}

	IEnumerator FadeToBlack()
	{
		// the fade stalls at a time scale of 0, as in a paused game
		Time.timeScale = 1;
		Image black = blackScreen.GetComponent<Image>();
		float timer = 0.0f;

		while (timer < fadeTime) 
		{
			timer += Time.deltaTime;
			black.color = new Color(0, 0, 0, Mathf.Lerp(0, 1, timer / fadeTime));
			yield return null;
		}
		ChangeScene();
	}

	// loads the next scene now, once however often it is called
	public void ChangeScene()
	{
		if (changed)
		{
			return;
		}
		changed = true;
		GameManager.manager.prevScene = Application.loadedLevel;
		GameManager.manager.doorNumber = doorNumber;
		Application.LoadLevel(nextSceneNumber);
	}
}
