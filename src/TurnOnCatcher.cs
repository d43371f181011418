/*
 * Acts as a trigger volume that switches TurnOn components on as tagged objects enter it and off
 * as they leave. Start disables the box collider, and a coroutine turns it back on half a second
 * later. That coroutine then adds every object tagged ArrowStick to EnemyRespawn.e.bowCrates.
 * Cross-tagged objects use the crosses calls, while ArrowStick, BowBeam, Enemy and BowCircles
 * objects use the component calls.
 */
using UnityEngine;
using System.Collections;

public class TurnOnCatcher : MonoBehaviour {

    private BoxCollider bCol;

    void Start()
    {
        bCol = GetComponent<BoxCollider>();
        // A disabled collider raises no trigger enter or exit events, so nothing is switched
        // during the first half second.
        bCol.enabled = false;
        StartCoroutine(WaitAndTurnOn());
    }

    IEnumerator WaitAndTurnOn()
    {
        yield return new WaitForSeconds(0.5f);
        bCol.enabled = true;

        GameObject[] crates;
        // FindGameObjectsWithTag returns only active objects, so ArrowStick objects that are
        // inactive at this moment are not added.
        crates = GameObject.FindGameObjectsWithTag("ArrowStick");

        for (int i = 0; i < crates.Length; i++)
            EnemyRespawn.e.bowCrates.Add(crates[i]);
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Cross"))
        {
            col.GetComponent<TurnOn>().TurnCrossesOn();
        }

        // ArrowStick and Enemy objects are checked for a TurnOn first, so those tags may lack one;
        // Cross, BowBeam and BowCircles objects are called without a check and need a TurnOn.
        if (col.CompareTag("ArrowStick") && col.GetComponent<TurnOn>())
        {
            col.GetComponent<TurnOn>().TurnComponentOn();
        }
        if (col.CompareTag("BowBeam"))
        {
            col.GetComponent<TurnOn>().TurnComponentOn();
        }

        if (col.CompareTag("Enemy") && col.GetComponent<TurnOn>() != null)
        {
            col.GetComponent<TurnOn>().TurnComponentOn();
        }

        if (col.CompareTag("BowCircles"))
        {
            col.GetComponent<TurnOn>().TurnComponentOn();
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Cross"))
        {
            col.GetComponent<TurnOn>().TurnCrossesOff();
        }

        if (col.CompareTag("ArrowStick") && col.GetComponent<TurnOn>())
        {
            col.GetComponent<TurnOn>().TurnComponentOff();
        }
        if (col.CompareTag("BowBeam"))
        {
            col.GetComponent<TurnOn>().TurnComponentOff();
        }

        if (col.CompareTag("Enemy") && col.GetComponent<TurnOn>())
        {
            col.GetComponent<TurnOn>().TurnComponentOff();
        }

        if (col.CompareTag("BowCircles"))
        {
            col.GetComponent<TurnOn>().TurnComponentOff();
        }
    }
}
