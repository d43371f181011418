using UnityEngine;

public class TurnOn : MonoBehaviour {

    public EnemyBeam beam;

    public WaypointSystem waypoint;

    public CircleGenerator circles;

    public GameObject[] crosses;

	/// <summary>
	/// Null fields are skipped, so one instance can drive any subset of the three components.
	/// </summary>
	public void TurnComponentOn () {
        if(waypoint != null)
        {
            waypoint.enabled = true;
        }
        if(beam != null)
        {
            beam.enabled = true;
        }
        if(circles != null)
        {
            circles.enabled = true;
        }
    }

    /// <summary>
    /// Each cross is added to bowCrates once, however often this runs. TurnCrossesOff leaves that
    /// list as it is.
    /// </summary>
    public void TurnCrossesOn()
    {
        //loop thru each cross 
        for(int i = 0; i < crosses.Length; i++)
        {
            crosses[i].SetActive(true);
            if (!EnemyRespawn.e.bowCrates.Contains(crosses[i]))
                EnemyRespawn.e.bowCrates.Add(crosses[i]);
        }
    }

    public void TurnCrossesOff()
    {
        //loop thru each cross 
        for (int i = 0; i < crosses.Length; i++)
        {
            crosses[i].SetActive(false);
        }
    }

    public void TurnComponentOff()
    {
        if (waypoint != null)
        {
            waypoint.enabled = false;
        }
        if (beam != null)
        {
            beam.enabled = false;
        }
        if (circles != null)
        {
            circles.enabled = false;
        }
    }
}
