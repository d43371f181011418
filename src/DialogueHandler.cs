using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a conversation line by line in its text box; "Submit" goes to the next line. The player is
/// frozen while it talks, and diaEnded is set after the last line until a new conversation starts.
/// </summary>
public class DialogueHandler : MonoBehaviour 
{
	public static DialogueHandler dHandler;

	public GameObject textBox;
	public Text text;

	// the line shown, counted from 0
	public int currentLine;
	public bool diaEnded;

	string[] lines;

	void Awake()
	{
		dHandler = this;
	}

	public void ShowDialogue(string[] newLines)
	{
		lines = newLines;
		currentLine = 0;
		diaEnded = false;
		textBox.SetActive(true);
		text.text = lines[0];
		PlayerState.freezeMovement = true;
		PlayerState.curState = PlayerState.MoveState.stoppedWalking;
	}

	void Update()
	{
		if (lines != null && Input.GetButtonDown("Submit"))
		{
			currentLine++;
			if (currentLine < lines.Length)
			{
				text.text = lines[currentLine];
			}
			else
			{
				// the last line was read: close the box and free the player
				lines = null;
				textBox.SetActive(false);
				diaEnded = true;
				PlayerState.freezeMovement = false;
			}
		}
	}
}
