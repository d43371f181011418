using UnityEngine;

public class PlayerSound : MonoBehaviour
{
    AudioSource footsteps;

    // Use this for initialization
    void Start()
    {
        footsteps = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Footsteps pause outside walking and resume from the same point, rather than restarting.
        if(PlayerState.curState == PlayerState.MoveState.walking) {
            footsteps.UnPause();
        }
        else {
            footsteps.Pause();
        }
	}
}
