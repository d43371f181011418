/*
 * Drives the player's Animator from the shared PlayerState. Every frame it derives a compass name
 * from PlayerMovement's quantized input, then plays the state whose name joins the current
 * MoveState with that name, such as "bow ne" or "idle s". LateUpdate pins the sprite to its start
 * rotation except while orbiting. The public Set...False methods end an action: they move curState
 * to canMove, or from death to spawn and then to unfrozen canMove.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerAnimator : MonoBehaviour {
    /// <summary>
    /// Static reference to the most recently awakened instance, set in Awake.
    /// </summary>
    public static PlayerAnimator pa;

    private Animator animator;
    /// <summary>
    /// Compass suffix added to state names. It keeps its last value whenever no direction rule
    /// matches.
    /// </summary>
    public string facingDirection = "null";
    private Quaternion spriteRotation;

    // Use this for initialization
    void Awake ()
    {
        pa = this;
    }

	void Start () 
    {
        if(GetComponent<Animator>()) {
            animator = GetComponent<Animator>();
        }

        spriteRotation = transform.rotation;
        PlayerState.curState = PlayerState.MoveState.canMove;
	}

    void Update()
    {
        GetDirection();

        switch(PlayerState.curState) {
            case(PlayerState.MoveState.dead):
            {
                // Movement is frozen again on every dead frame. SetSpawnFalse clears it once the
                // spawn sequence ends.
                animator.Play("dead " + facingDirection);
                PlayerState.freezeMovement = true;
                break;
            }

            case(PlayerState.MoveState.spawn):
            {
                animator.Play("spawn");
                break;
            }

            case(PlayerState.MoveState.fading):
            {
                // In this state the fade trigger is set on each frame while the idle pose keeps
                // playing.
                animator.SetTrigger("fade");
                animator.Play("idle " + facingDirection);
                break;
            }

            case(PlayerState.MoveState.walking):
            {
                animator.Play(facingDirection);
                break;
            }

            case(PlayerState.MoveState.canMove):
            {
                animator.Play("idle " + facingDirection);
                break;
            }

            case(PlayerState.MoveState.stoppedWalking):
            {
                animator.Play("idle " + facingDirection);
                break;
            }

            case(PlayerState.MoveState.onCircle):
            {
                animator.Play("circle");
                break;
            }

            case(PlayerState.MoveState.bow):
            {
                animator.Play("bow " + facingDirection);
                break;
            }

            case(PlayerState.MoveState.sword):
            {
                animator.Play("sword " + facingDirection);
                break;    
            }

            case(PlayerState.MoveState.swordCharge):
            {
                animator.Play("sword ch " + facingDirection);
                break;
            }
        }
    }

    void LateUpdate()
    {
        if(PlayerState.curState != PlayerState.MoveState.onCircle) {
            // Restoring the start rotation each frame stops the sprite from turning with its
            // transform. In onCircle the rotation is left as set.
            transform.rotation = spriteRotation;
        }
    }

    public void GetDirection()
    {
        // horValue and verValue are each -1, 0 or 1. Input of (0,0) matches no branch, so the last
        // direction stays and idle poses keep facing the way the player last moved.
        if (PlayerMovement.horValue == 1 && PlayerMovement.verValue == 0) {
            facingDirection = "e";
        }
        else if (PlayerMovement.horValue == 1 && PlayerMovement.verValue == 1) {
            facingDirection = "ne";
        }
        else if (PlayerMovement.horValue == 0 && PlayerMovement.verValue == 1) {
            facingDirection = "n";
        }
        else if (PlayerMovement.horValue == -1 && PlayerMovement.verValue == 1) {
            facingDirection = "nw";
        }
        else if (PlayerMovement.horValue == -1 && PlayerMovement.verValue == 0) {
            facingDirection = "w";
        }
        else if (PlayerMovement.horValue == -1 && PlayerMovement.verValue == -1) {
            facingDirection = "sw";
        }
        else if (PlayerMovement.horValue == 0 && PlayerMovement.verValue == -1) {
            facingDirection = "s";
        }
        else if (PlayerMovement.horValue == 1 && PlayerMovement.verValue == -1) {
            facingDirection = "se";
        }
    }

    public void GetRotationForDir()
    {
        Debug.Log("rotation for dir");

        // Maps the parent's yaw to four compass names: 30 gives n and 100 gives e. Exactly 45,
        // 135, 225 or 315 match no test and leave the previous value.
        if (transform.parent.eulerAngles.y < 45 || transform.parent.eulerAngles.y > 315) {
            facingDirection = "n";
        }
        if (transform.parent.eulerAngles.y < 135 && transform.parent.eulerAngles.y > 45) {
            facingDirection = "e";
        }
        if (transform.parent.eulerAngles.y < 225 && transform.parent.eulerAngles.y > 135) {
            facingDirection = "s";
        }
        if (transform.parent.eulerAngles.y < 315 && transform.parent.eulerAngles.y > 225) {
            facingDirection = "w";
        }
    }

    public void SetSwordFalse()
    {
        PlayerState.curState = PlayerState.MoveState.canMove;
    }

    public void SetSwordChargeFalse()
    {
        PlayerState.curState = PlayerState.MoveState.canMove;
    }

    public void SetBowFalse()
    {
        PlayerState.curState = PlayerState.MoveState.canMove;
    }

    public void SetDeathFalse()
    {
        // Death leads to spawn rather than straight back to canMove, and movement stays frozen
        // until SetSpawnFalse.
        PlayerState.curState = PlayerState.MoveState.spawn;
    }

    public void SetSpawnFalse()
    {
        PlayerState.freezeMovement = false;
        PlayerState.curState = PlayerState.MoveState.canMove;
    }
}
