using UnityEngine;
using System.Collections;

public class IntroTimeline : MonoBehaviour 
{
	public SpriteRenderer darkGreen;
	public SpriteRenderer fearNot;
	public SpriteRenderer quote;
	public SpriteRenderer northEurope;

	public GameObject rain;
	
	public AudioSource godCall;
	public AudioSource thunderstorm;

	public WaypointSystem boatWaypoint;
	CameraNoPlayer camNoPlay;

	// Use this for initialization
	void Start () 
	{
		// This script is used in the Intro scene.
		// Turn off the pause screen cause we're ignoring everything he player does on this scene.
		// Fade the image on.
		// Start a couroutine

		CanvasHandler.canHan.paused = true;

		camNoPlay = Camera.main.GetComponent<CameraNoPlayer>();

		// The green screen starts fully opaque so the scene opens on it. It fades out near the end
		// of the sequence.
		darkGreen.color = new Color(darkGreen.color.r, darkGreen.color.g, darkGreen.color.b, 1f);
		StartCoroutine(ShowTitleImage());
	}

	// Coroutine that plays the intro sequence and then starts the boat moving
	IEnumerator ShowTitleImage()
	{
		// play the call, then wait 2.5 seconds

		godCall.enabled = true;
		// Fades are started, not awaited, so they overlap the waits. The boat and camera start
		// after 32 seconds in total.
		yield return new WaitForSeconds(2.5f);

		// fade in "Serve and defend the King
		StartCoroutine(Fade(fearNot, 1f, 1f));
		// wait 5 seconds then fade in "Ye who arrives"
		yield return new WaitForSeconds(5f);
		StartCoroutine(Fade(quote, 1f, 1f));
		// wait 5 seconds then play thunderstorm sound
		yield return new WaitForSeconds(5f);
		thunderstorm.enabled = true;
		// while playing thunderstorm sound, fade it from 0 to 0.2 over 8 seconds
		StartCoroutine(FadeAudio(thunderstorm, 8f, 0f, 0.2f));
		// The 8 second audio fade outlasts this 6 second wait and keeps running into the next
		// step.
		yield return new WaitForSeconds(6f);
		// fade out "Serve and defend the King" and "You who arrives" over 0.4 seconds, and turn on rain
		StartCoroutine(Fade(fearNot, 0.4f, 0f));
		StartCoroutine(Fade(quote, 0.4f, 0f));
		rain.SetActive(true);

		yield return new WaitForSeconds(1.5f);
		// fade in scene name
		StartCoroutine(Fade(northEurope, 1f, 1f));
		yield return new WaitForSeconds(6f);
		// fade out scene name
		StartCoroutine(Fade(northEurope, 0.2f, 0f));
		StartCoroutine(Fade(darkGreen, 0.2f, 0f));
		yield return new WaitForSeconds(6f);
		boatWaypoint.enabled = true;
		camNoPlay.move = true;
	}


	IEnumerator Fade(SpriteRenderer current, float time, float alpha)
	{
		float timer = 0.0f;
		Color startColor = current.color;
		// Only alpha changes. The colour is taken from the sprite's current value.
		Color endColor = new Color(startColor.r, startColor.g, startColor.b, alpha);
		
		// With a time of 0 the loop never runs and the colour stays unchanged. The last frame
		// overshoots, but Lerp clamps at 1, so the target is reached exactly.
		while (timer < time) 
		{
			timer +=Time.deltaTime;
			current.color = Color.Lerp(startColor, endColor, timer/time);
			yield return null;
		}
	}

	// coroutine to fdade the audio
	IEnumerator FadeAudio(AudioSource audio, float time, float volFrom, float volTo)
	{
		float timer = 0.0f;
		
		while (timer < time) 
		{
			timer +=Time.deltaTime;
			audio.volume = Mathf.Lerp(volFrom, volTo, timer/time);
			yield return null;
		}
	}
}
