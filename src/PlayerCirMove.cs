/*
 * Orbits the object around rotationCenter whenever one is set. It forces the onCircle state each
 * frame and turns the object to face away from the center. CallMoveToCircle snaps the object onto
 * a ring of radius 5.
 */
using UnityEngine;

public class PlayerCirMove : MonoBehaviour
{
    public float speed = 70F;

    public GameObject rotationCenter;
    public Vector3 dir;

    private Vector3 c;

    void Update ()
    {
        if (rotationCenter != null) {
            PlayerState.curState = PlayerState.MoveState.onCircle;

            AimRotation(dir);
        }
    }
    
    public void AimRotation(Vector3 dir)
    {
        // speed is in degrees per second about the axis dir.
        transform.RotateAround(rotationCenter.transform.position, dir, speed * Time.deltaTime);
        transform.rotation = Quaternion.LookRotation(transform.position - rotationCenter.transform.position);
    }

    public void CallMoveToCircle()
    {
        Vector3 p = rotationCenter.transform.position;
        Vector3 f = transform.position;
        float r = 5f;

        // Example: a center at (0,0,0) and a position at (10,0,0) give c = (5,0,0).
        c = p + r * ((f - p) / (Vector3.Magnitude(f - p)));

        transform.position = c;
    }

    System.Collections.IEnumerator MoveToCircle(float timeToLerp, Vector3 targetPos)
    {
        float timer = 0f;

        while (timer < timeToLerp) {
             timer += Time.deltaTime;
                // Lerping from the current position with a growing ratio eases in and lands on
                // targetPos when the ratio reaches 1.
                transform.position = Vector3.Lerp(transform.position, targetPos, timer / timeToLerp);
            yield return null;
        }   
    }
}
