using UnityEngine;

public class GwynDamage : MonoBehaviour
{
	public DashBossLevel boss;

	/// <summary>
	/// Each entry by the player's attack collider counts as one hit.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		// This script is for the Gwyn beast boss to find if the player hit it with an attack.

		if(col.CompareTag ("PlayerCollider"))
		{
			boss.Damage();
		}
	}
}
