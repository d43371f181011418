using UnityEngine;
using System.Collections;

/// <summary>
/// Handles the sword, like PlayerBow the bow. A press swings; with the upgrade, holding for
/// swordChargeTime and releasing gives the charged swing. Each swing hits the enemies in reach.
/// </summary>
public class PlayerSword : MonoBehaviour {

    public bool swordUpgrade;
    public float swordWaitTime = 0.3f;
    public float swordChargeTime = 1f;
    private float swordCharge;
    private bool isWait;

    public Weapons sword = new Weapons("sword", 0, 2f, 90f, 1f);
    public Weapons swordCharged = new Weapons("charged sword", 1, 3f, 180f, 2f);

    void Update()
    {
        if (PlayerState.deadStates) {
            swordCharge = 0;
            return;
        }

        if (Input.GetButtonDown("SwordAttack") && !isWait) {
            StartCoroutine(SwordWait(PlayerState.MoveState.sword, sword));
        }

        if (swordUpgrade) {
            if (Input.GetButton("SwordAttack")) {
                swordCharge += Time.deltaTime;
            }

            if (Input.GetButtonUp("SwordAttack")) {
                if (swordCharge >= swordChargeTime) {
                    StartCoroutine(SwordWait(PlayerState.MoveState.swordCharge, swordCharged));
                }
                swordCharge = 0;
            }
        }
    }

    /// <summary>
    /// Holds the swing's state for swordWaitTime, then returns to canMove unless the player died.
    /// </summary>
    IEnumerator SwordWait(PlayerState.MoveState swing, Weapons weapon)
    {
        PlayerState.curState = swing;
        PlayerState.weaponStates = true;
        isWait = true;
        Hit(weapon);

        yield return new WaitForSeconds(swordWaitTime);

        isWait = false;
        PlayerState.weaponStates = false;
        if (!PlayerState.deadStates) {
            PlayerState.curState = PlayerState.MoveState.canMove;
        }
    }

    //every enemy within hitRadius and hitAngle in front of the player takes the weapon's damage
    void Hit(Weapons weapon)
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i < enemies.Length; i++) {
            Vector3 toEnemy = enemies[i].transform.position - transform.position;

            if (toEnemy.magnitude <= weapon.hitRadius && Vector3.Angle(transform.forward, toEnemy) <= weapon.hitAngle / 2) {
                enemies[i].transform.SendMessageUpwards("TakeDamage", weapon.damage);
            }
        }
    }
}
