using UnityEngine;
using System.Collections;

public class AnimGroupTiles : MonoBehaviour {

	public SpriteRenderer[] tiles;
	public Color litColor = Color.white;
	public float cascadeTime = 0.1f;

	bool cascading;

	// lights the tiles one after another, over and over
	public void StartCascadeLoop()
	{
		if (!cascading)
		{
			cascading = true;
			StartCoroutine(CascadeLoop());
		}
	}

	IEnumerator CascadeLoop()
	{
		while (true)
		{
			for (int i = 0; i < tiles.Length; i++)
			{
				Color startColor = tiles[i].color;
				tiles[i].color = litColor;
				yield return new WaitForSeconds(cascadeTime);
				tiles[i].color = startColor;
			}
		}
	}

	public void StartFadeOut(float t)
	{
		StartCoroutine(FadeOut(t));
	}

	IEnumerator FadeOut(float t)
	{
		float timer = 0;
		while (timer < t)
		{
			timer += Time.deltaTime;
			for (int i = 0; i < tiles.Length; i++)
			{
				Color c = tiles[i].color;
				tiles[i].color = new Color(c.r, c.g, c.b, Mathf.Lerp(c.a, 0, timer / t));
			}
			yield return null;
		}
	}
}
