using UnityEngine;

// Holds one conversation; the player walking in, or a script, starts it in the DialogueHandler.
public class DialogueCol : MonoBehaviour 
{
	public string[] lines;

	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("PlayerCollider"))
		{
			StartShowDialogue();
		}
	}

	public void StartShowDialogue()
	{
		DialogueHandler.dHandler.ShowDialogue(lines);
	}
}
