using UnityEngine;
using System.Collections;

public class AudioFadeOut : MonoBehaviour {

    public float fadeTime = 1f;

    //fades the volume of this object's audio to 0 over fadeTime
    public void StartFadeOut()
    {
        StartCoroutine(FadeOut(GetComponent<AudioSource>()));
    }

    IEnumerator FadeOut(AudioSource audio)
    {
        float timer = 0f;
        float startVol = audio.volume;

        while (timer < fadeTime)
        {
            timer += Time.deltaTime;
            audio.volume = Mathf.Lerp(startVol, 0, timer / fadeTime);
            yield return null;
        }
    }
}
