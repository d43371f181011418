using UnityEngine;
using System.Collections;

public class JessuhFlash : MonoBehaviour 
{
	public GameObject whiteFlash;
	public GameObject jessuh;
	public DialogueCol thistleReacts;

	bool coroutineRunning;

	// Update is called once per frame
	void Update () 
	{
		if (DialogueHandler.dHandler != null)
		{	
			// coroutineRunning is never cleared, so the sequence plays once. Any dialogue ending
			// in the scene starts it.
			if(DialogueHandler.dHandler.diaEnded && !coroutineRunning)
			{
				StartCoroutine(JessuhAnim());
			}
		}	
	}

	IEnumerator JessuhAnim()
	{
		coroutineRunning = true;
		// The white flash is full but Jessuh is still there.
		whiteFlash.SetActive(true);
		// This script never releases the freeze.
		PlayerState.freezeMovement = true;
		yield return new WaitForSeconds(1f);
		// Now Jessuh disappears but the white screen remains
	
		jessuh.SetActive(false);

		// wait a second then Thitle's textbox pops up
		yield return new WaitForSeconds(1.5f);
		thistleReacts.StartShowDialogue();
	}
}
