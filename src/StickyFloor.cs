using UnityEngine;

public class StickyFloor : MonoBehaviour
{
    //the factor of the walk speed on this floor
    public float stickiness = 0.5f;
}
