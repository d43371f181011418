using UnityEngine;

public class Husks : MonoBehaviour
{
	public bool first;
	public bool girl;
	public bool boy;

	public Animator anim;

	public GameObject convo;

	// Use this for initialization
	void Start () 
	{
		// this script is on the Mist Village Husks (3), Farron Keep Husk (33), and Rivulet Husks (43).
		// if you've talked to them, hide them.

		if (first && GameManager.manager.huskFirst)
		{
			anim.enabled = true;
			anim.Play("husk-gone");
			convo.SetActive(false);
		}

		if (girl && GameManager.manager.huskGirl)
		{
			anim.enabled = true;
			anim.Play("husk-gone");
			convo.SetActive(false);
		}

		if (boy && GameManager.manager.huskBoy)
		{
			anim.enabled = true;
			anim.Play("husk-gone");
			convo.SetActive(false);
		}
	}

	void Update()
	{
		if(DialogueHandler.dHandler != null)
		{
			// Any dialogue ending in the scene marks this husk as talked to and turns its animator
			// back on.
			if(DialogueHandler.dHandler.diaEnded)
			{
				if (first)
				{
					GameManager.manager.huskFirst = true;
					anim.enabled = true;
				}

				if (girl)
				{
					GameManager.manager.huskGirl = true;
					anim.enabled = true;
				}

				if(boy)
				{
					GameManager.manager.huskBoy = true;
					anim.enabled = true;
				}
			}

		}
	}
}
