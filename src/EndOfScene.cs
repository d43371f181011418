using UnityEngine;
using System.Collections;

/// <summary>
/// A level's exit: the "Finish" plate, a fancy door or a script ends the level through the black
/// screen of EndOfSceneBasic.
/// </summary>
public class EndOfScene : EndOfSceneBasic 
{
	public Sprite pressedSprite;

	// the Finish plate shows as pressed, then the black screen
	public void PressSprite()
	{
		GetComponent<SpriteRenderer>().sprite = pressedSprite;
		PlayerState.freezeMovement = true;
		CreateBlackScreen();
	}

	// the door takes the player's sprite in, then the black screen
	public void FancyDoor(Transform thistle)
	{
		PlayerState.freezeMovement = true;
		StartCoroutine(TakeIn(thistle));
	}

	IEnumerator TakeIn(Transform thistle)
	{
		float timer = 0.0f;
		Vector3 start = thistle.position;

		while (timer < fadeTime)
		{
			timer += Time.deltaTime;
			thistle.position = Vector3.Lerp(start, transform.position, timer / fadeTime);
			yield return null;
		}
		CreateBlackScreen();
	}
}
