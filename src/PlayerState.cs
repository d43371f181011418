using UnityEngine;
using System.Collections;

/// <summary>
/// On the Player. Holds the state every player script reads, and kills and respawns the player.
/// </summary>
public class PlayerState : MonoBehaviour {

    public enum MoveState {
        canMove,
        walking,
        stoppedWalking,
        dead,
        spawn,
        fading,
        onCircle,
        bow,
        sword,
        swordCharge
    }

    public static MoveState curState;
    public static bool freezeMovement;
    public static bool weaponStates;
    public static bool deadStates;
    public static PlayerState ps;

    [HideInInspector]
    public bool isDashing;

    //seconds the player stays dead before respawning
    public float deathTime = 1f;

    void Awake()
    {
        ps = this;
        //a new scene starts with the player free
        curState = MoveState.canMove;
        freezeMovement = false;
        weaponStates = false;
        deadStates = false;
    }

    public void KillPlayer()
    {
        curState = MoveState.dead;
        deadStates = true;

        if (GameManager.manager.curPlaytype == GameManager.Playtype.lives)
        {
            GameManager.manager.playerDeaths++;
            LivesNine.nine.WriteLives();
        }
        StartCoroutine(RespawnAfterDeath());
    }

    IEnumerator RespawnAfterDeath()
    {
        yield return new WaitForSeconds(deathTime);
        RespawnPlayer();
    }

    //back to the last checkpoint; PlayerAnimator.SetSpawnFalse hands control back after the spawn
    public void RespawnPlayer()
    {
        transform.position = SceneManager.sm.curCheckpoint;
        deadStates = false;
        curState = MoveState.spawn;

        if (EnemyRespawn.e != null)
        {
            EnemyRespawn.e.RespawnEnemies();
        }
    }
}
