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

    /// <summary>
    /// Cam mode reacts only to "WaypointMove"; Player mode reacts to either "PlayerCollider" or
    /// "Player".
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (switchCollider == SwitchCol.Cam)
        {
            if (col.CompareTag("WaypointMove")){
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
                if (fade) {
                    FadeAudio();
                }
                else {
                    EnableAudio();
                }
            }
            if (col.CompareTag("Player")){
                if (fade) {
                    FadeAudio();
                }
                else {
                    EnableAudio();
                }
            }
        }

        // Runs after any trigger entry, matching or not, so this trigger fires at most once.
        boxCol.enabled = false;
    }

    public void EnableAudio()
    {
        // Toggles rather than enables, so a second call turns the source off again.
        soundClip.enabled = !soundClip.enabled;
    }

    public void FadeAudio()
    {
        startVol = soundClip.volume;
        StartCoroutine(FadeOut());
    }

    /// <summary>
    /// Moves volume from its value when the fade began to endVol over fadeLength seconds. The last
    /// step's ratio is at least 1, so the volume ends on endVol.
    /// </summary>
    IEnumerator FadeOut()
    {
        float timer = 0f;
        while(timer < fadeLength) {
            timer += Time.deltaTime;
            soundClip.volume = Mathf.Lerp(startVol, endVol, (timer / fadeLength));
            yield return null;
        }
    }
}
