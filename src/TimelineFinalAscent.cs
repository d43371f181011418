/*
 * Drives the final ascent cutscene from z positions. Start blocks pausing and caches three z
 * thresholds from waypoints, then Update fires three one-shot stages: dialogue and rain off, then
 * the credits layer, then, once the credits layer passes its mark, the typed thank-you text and a
 * long timed sequence that unlocks modes, saves and ends on a black screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimelineFinalAscent : MonoBehaviour {

    public DialogueCol dia;

    public WaypointSystem waypoints;

    public WaypointSystem creditWaypoints;

    public GameObject creditsLayer;

    public GameObject rain;

    public GameObject thankYou;

    public TextMesh text;

    public GameObject ksNames;

    public GameObject diffModes;

    public Animator ksNameScreen;

    EndOfSceneBasic endScene;

    bool started,
        creditsStarted,
        thankStarted;

    float conPos,
        creditPos,
        thankPos;


    void Start()
    {
        CanvasHandler.canHan.paused = true;
        endScene = GetComponent<EndOfSceneBasic>();
        StartCoroutine(AnimationToSky());
        // The indices used here need at least 15 entries in waypoints and 5 in creditWaypoints.
        conPos = waypoints.waypoints[9].point.transform.position.z;
        creditPos = waypoints.waypoints[14].point.transform.position.z;
        thankPos = creditWaypoints.waypoints[4].point.transform.position.z;
        thankYou.SetActive(false);
        creditsLayer.SetActive(false);
    }

    void Update()
    {
        // Each bool latches its stage, so it fires once even though z stays past the threshold on
        // later frames.
        if (transform.position.z >= conPos && !started)
        {
            started = true;
            dia.StartShowDialogue();
            rain.SetActive(false);
        }

        if (transform.position.z >= creditPos && !creditsStarted)
        {
            creditsStarted = true;
            creditsLayer.SetActive(true);
        }

        if (creditsLayer.transform.position.z >= thankPos && !thankStarted)
        {
            thankStarted = true;
            StartCoroutine(WriteLine(text.text, .2f));
            StartCoroutine(Kickstarter());
        }

    }

    IEnumerator AnimationToSky()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine(ScreenShake(.5f, .2f));
        yield return new WaitForSeconds(6.9f);
        StartCoroutine(ScreenShake(.5f, .2f));
        yield return new WaitForSeconds(6.9f);
        StartCoroutine(ScreenShake(.5f, .2f));
    }

    IEnumerator TurnCreditsOn()
    {
        yield return new WaitForSeconds(3f);
        creditsLayer.SetActive(true);
    }

    IEnumerator Kickstarter()
    {
        // Counted from the thank-you trigger, names appear at 25 s, modes unlock and save at 119
        // s, and the black screen comes at 127 s.
        yield return new WaitForSeconds(20f);
        thankYou.SetActive(false);
        yield return new WaitForSeconds(5f);
        ksNames.SetActive(true);
        StartCoroutine(FadeKickstarterScreen());
        yield return new WaitForSeconds(94f);
        diffModes.SetActive(true);
        GameManager.manager.unlockModes = true;
        GameManager.manager.Save();
        yield return new WaitForSeconds(8f);
        endScene.CreateBlackScreen();

    }

    IEnumerator FadeKickstarterScreen()
    {
        yield return new WaitForSeconds(20f);
        ksNameScreen.Play("fade-out");
        yield return new WaitForSeconds(28f);
        ksNameScreen.Play("fade-in-ks");
    }

    IEnumerator WriteLine(string current, float delayNext)
    {
        thankYou.SetActive(true);
        // The bound is inclusive, so a string of length n shows n+1 frames, from empty to full,
        // each delayNext apart. Every * becomes a line break, so "Thank*you" ends as two lines.
        for (int letter = 0; letter <= current.Length; letter++)
        {
            string currentStr = current.Substring(0, letter);
            currentStr = currentStr.Replace("*", "\n");
            text.text = currentStr;
            yield return new WaitForSeconds(delayNext);
        }
    }

    IEnumerator ScreenShake(float t, float s)
    {
        float timer = 0;

        // Only x is jittered, and each frame offsets from the current position, so the camera is
        // not returned to its starting x.
        while (timer < t)
        {
            timer += Time.deltaTime;
            float xPos = Camera.main.transform.position.x + Random.insideUnitCircle.x * s;
            Camera.main.transform.position = new Vector3(xPos, Camera.main.transform.position.y, Camera.main.transform.position.z);

            yield return null;
        }
    }
}
