/*
 * Plays or fades an AudioSource found on this object or a parent when a chosen kind of collider
 * enters this trigger. switchCollider picks the tags that count: WaypointMove for Cam, and
 * PlayerCollider or Player for Player. A matching entry disables the BoxCollider. It then either
 * toggles the source's enabled flag or fades its volume from the current level to endVol over
 * fadeLength seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlaySound : MonoBehaviour
{
    public enum SwitchCol {
        Player,
        Cam,
        None
    }
    public SwitchCol switchCollider;

    private AudioSource soundClip;
    private BoxCollider boxCol;

    public bool fade;
    private float startVol;
    public float fadeLength;
    public float endVol;
	
	void Start ()
    {
        soundClip = GetComponentInParent<AudioSource>();
        boxCol = GetComponent<BoxCollider>();
	}

    void OnTriggerEnter(Collider col)
    {
        if (switchCollider == SwitchCol.Cam)
        {
            if (col.CompareTag("WaypointMove")){
                boxCol.enabled = false;
                if (fade) {
                    FadeAudio();
                }
                else {
                    EnableAudio();
                }
            }
        }

        if (switchCollider == SwitchCol.Player)
        {
            if (col.CompareTag("PlayerCollider")){
                boxCol.enabled = false;
                if (fade) {
                    FadeAudio();
                }
                else {
                    EnableAudio();
                }
            }
            if (col.CompareTag("Player")){
                boxCol.enabled = false;
                if (fade) {
                    FadeAudio();
                }
                else {
                    EnableAudio();
                }
            }
        }

        // The entry this trigger reacts to spends it, so it fires at most once. With None,
        // PlayerFollower plays the sound, and any entry spends it.
        if (switchCollider == SwitchCol.None)
            boxCol.enabled = false;
    }

    public void EnableAudio()
    {
        // This toggles rather than sets, so a second call switches the source back off.
        soundClip.enabled = !soundClip.enabled;
    }

    public void FadeAudio()
    {
        // The start volume is read at call time, so the fade begins from whatever the volume is
        // now.
        startVol = soundClip.volume;
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        float timer = 0f;
        while(timer < fadeLength) {
            timer += Time.deltaTime;
            // Example: startVol 1, endVol 0 and fadeLength 2 give 0.5 after one second. Lerp
            // clamps the last frame's ratio above 1, so the fade ends exactly on endVol.
            soundClip.volume = Mathf.Lerp(startVol, endVol, (timer / fadeLength));
            yield return null;
        }
    }
}
