/*
 * Spawns a copy of the platform prefab at this object's position and moves it toward the child
 * named "Platform B Point". In backAndForth mode Start loops forever and waits for each MoveObject
 * leg to finish before it starts the reverse leg. In oneDirection mode Start sends the first copy,
 * and FixedUpdate sends another every creationRate seconds. MoveOneDirection destroys each of
 * those copies when it arrives.
 */
using System.Collections;
using UnityEngine;

public class PlatformMoving : MonoBehaviour
{
    public enum PlatformType {
        backAndForth,
        oneDirection,
        moveWhenOnTop
    }
    public PlatformType platformType;

    public Transform platform;
    /// <summary>
    /// Seconds between copies in oneDirection mode. It also seeds the countdown, so the second copy
    /// leaves this long after the first.
    /// </summary>
    public float creationRate;
    private float timer;
    public float movementTime = 3f;
    private Vector3 pointA;
    private Vector3 pointB;

    IEnumerator Start()
    {
        timer = creationRate;

        Vector3 pointA = transform.position;
        Transform platformPointB = transform.Find("Platform B Point");
        Vector3 pointB = platformPointB.transform.position;
        Transform platformClone = Instantiate(platform, transform.position, platform.rotation);

        if(platformType == PlatformType.backAndForth) {
            while (true) {
                // Yielding the started coroutine pauses Start until that leg ends, so the two legs
                // never run at once on the same copy.
                yield return StartCoroutine(MoveObject(platformClone, pointA, pointB, movementTime));
                yield return StartCoroutine(MoveObject(platformClone, pointB, pointA, movementTime));
            }
        }
        else if (platformType == PlatformType.oneDirection) {
            StartCoroutine(MoveOneDirection(platformClone, pointA, pointB, movementTime));
        }
    }

    void FixedUpdate()
    {
        if (platformType == PlatformType.oneDirection) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the countdown runs
            // in real seconds.
            timer -= Time.deltaTime;
            if (timer <= 0f){
                Transform platformClone = Instantiate(platform, transform.position, platform.rotation);
                Vector3 pointA = transform.position;
                Transform platformPointB = transform.FindChild("Platform B Point");
                Vector3 pointB = platformPointB.transform.position;
                StartCoroutine(MoveOneDirection(platformClone, pointA, pointB, movementTime));
                timer = creationRate;
            }
        }
    }

    IEnumerator MoveOneDirection(Transform obj, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        // i grows by elapsed time over the duration. With time 3 and 0.02 s steps it gains about
        // 0.0067 per frame and reaches 1 after about 150 frames. Lerp clamps any overshoot to
        // endPos.
        float rate = 1.0f / time;
        while (i < 1.0f){
            i += Time.deltaTime * rate;
            obj.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
        Destroy(obj.gameObject);
    }

    IEnumerator MoveObject(Transform obj, Vector3 startPos, Vector3 endPos, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            obj.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
    }
}
