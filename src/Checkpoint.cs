using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    //PlayerFollower records the position, this shows that it is reached
    public void CheckpointReached()
    {
        GetComponent<Animator>().Play("reached");
    }
}
