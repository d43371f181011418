/*
 * Moves the object along the waypoints list by linear interpolation, and each leg lasts the time
 * of the waypoint it starts from. OnEnable snaps the object to the first waypoint and begins
 * moving if moveOnStart is set. When a MoveToWaypoint leg finishes, it calls GetNextWaypoint,
 * which advances the indices and starts the next leg. TurnLookAt runs alongside a leg and turns
 * the object toward the leg's end over turnSpeed seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaypointSystem : MonoBehaviour
{
    public List<Waypoint> waypoints = new List<Waypoint>();
    public bool loop;
    public bool moveOnStart = true;
    public float turnSpeed = 0.5f;
    public bool dontRotate;
    public bool moving;
    int waypointFirst;
    int waypointNext;
    bool stop;

    Quaternion newRot;

    void OnEnable()
    {
        // This clears any legs still running from an earlier enable, so two movement chains never
        // run at once.
        StopAllCoroutines();
        waypointFirst = 0;
        waypointNext = waypointFirst + 1;
        stop = false;
        transform.position = waypoints[waypointFirst].point.transform.position;

        if (moveOnStart)
            StartMoving();
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void StartMoving()
    {
        StartCoroutine(MoveToWaypoint(waypoints[waypointFirst].time,
            waypoints[waypointFirst].point.transform.position,
            waypoints[waypointNext].point.transform.position));
    }

    public void GetNextWaypoint()
    {
        waypointFirst = waypointNext;
        // For example, with three waypoints, after leg 1→2 waypointFirst is 2. With loop set, next
        // becomes 0 and the object travels 2→0; without loop, movement ends.
        if (waypointNext == waypoints.Count - 1)
        {
            if (loop)
                waypointNext = 0;
            else
                stop = true;
        }
        else
        {
            waypointNext++;
        }

        if (!stop)
        { 
            StartCoroutine(MoveToWaypoint(waypoints[waypointFirst].time,
                waypoints[waypointFirst].point.transform.position, 
                waypoints[waypointNext].point.transform.position));
        }
    } 

    IEnumerator MoveToWaypoint(float t, Vector3 start, Vector3 end)
    {
        float timer = 0;

        // A zero-length leg, with two waypoints at the same spot, works as a pause: no turn is
        // started and moving stays false.
        if (start - end != Vector3.zero)
        { 
            if (!dontRotate)
            {
                StartCoroutine(TurnLookAt(end));
            }
            moving = true;
        }
        else
        {
            moving = false;
        }

        while (timer < t)
        {
            timer += Time.deltaTime;
            // On the last frame timer/t can go past 1, but Lerp clamps it, so the object stops
            // exactly on the end point.
            transform.position = Vector3.Lerp(start, end, timer / t);
            yield return null;
        }

        GetNextWaypoint();
    }

    IEnumerator TurnLookAt(Vector3 e)
    {
        float timer = 0;
        Quaternion oldRot = transform.rotation;
        // Handles a target at the current position, where there is no direction to look along.
        if (e - transform.position == Vector3.zero)
            newRot = Quaternion.identity;
        else
            newRot = Quaternion.LookRotation(e - transform.position);

        while (timer < turnSpeed)
        {
            timer += Time.deltaTime;
            transform.rotation = Quaternion.Lerp(oldRot, newRot, timer / turnSpeed);
            yield return null;
        }
    }
}
