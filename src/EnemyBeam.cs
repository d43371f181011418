using UnityEngine;

/// <summary>
/// Switched on and off by TurnOn; holds no behaviour.
/// </summary>
public class EnemyBeam : MonoBehaviour {
}
