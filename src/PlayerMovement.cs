/*
 * Moves the player's CharacterController from input quantized to -1, 0 or 1 per axis. Update is
 * skipped while movement is frozen or a weapon is active. Otherwise it ramps speed when walking
 * starts, sets walking or stoppedWalking, faces the input and moves with gravity. LateUpdate adds
 * the active platform's displacement. The animator, bow and dash scripts read the static input
 * values and speed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]

public class PlayerMovement : MonoBehaviour {

    public float nudgeTime = 0.1f;
    public float runSpeed = 8f;
    public static float walkSpeed = 6.6f;

    /// <summary>
    /// Shared current speed. RampWalkSpeed holds it at 2 before setting it to walkSpeed.
    /// </summary>
    public static float curWalkSpeed;

    [HideInInspector]
    public static float horValue;
    [HideInInspector]
    public static float verValue;
    [HideInInspector]
    public Vector3 input;
    private Vector3 lastInput;
    [HideInInspector]
    public Vector3 startRotation;
    private Quaternion targetRotation;

    public static bool lockRotation;

    /// <summary>
    /// Speed multiplier set by sticky-floor triggers. Static fields outlive scene loads, so Start
    /// resets it to 1.
    /// </summary>
    public static float stickyFloor = 1;

    [HideInInspector]
    public bool onPlatform;
    [HideInInspector]
    public Vector3 platformDirection;
    [HideInInspector]
    public GameObject activePlatform;

    public CharacterController controller;

    // Use this for initialization
    void Start()
    {
        curWalkSpeed = walkSpeed;
        stickyFloor = 1;

        transform.Rotate(SceneManager.sm.spawnRot);

        controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayerState.freezeMovement && !PlayerState.weaponStates) {
            GetInputsToDir();

            Vector3 temp_inputs = new Vector3(horValue, 0, verValue);

            // Ramping starts only on the frame input goes from none to some.
            if (lastInput == Vector3.zero && temp_inputs != Vector3.zero) {
                StartCoroutine(RampWalkSpeed(walkSpeed));
            }

            if (lastInput != Vector3.zero && temp_inputs == Vector3.zero && !PlayerState.deadStates) {
                PlayerState.curState = PlayerState.MoveState.stoppedWalking;
            }

            input = new Vector3(horValue, 0, verValue);

            if (input != Vector3.zero && !PlayerState.weaponStates && !PlayerState.deadStates) {
                PlayerState.curState = PlayerState.MoveState.walking;
                targetRotation = Quaternion.LookRotation(input);
                transform.eulerAngles = new Vector3(0, targetRotation.eulerAngles.y, 0);
            }

            Vector3 moveDir = input;
            // 0.7 is close to 1/√2, so (1,0,1) becomes a magnitude of 0.99 and diagonals are not
            // faster. At walkSpeed 6.6 and stickyFloor 1 the move is 6.6 units/s.
            moveDir *= (Mathf.Abs(input.x)) == 1 && Mathf.Abs(input.z) == 1 ? 0.7f : 1;
            moveDir *= curWalkSpeed*stickyFloor;
            // A constant downward push of 8 units/s keeps the controller pressed to the ground.
            moveDir += Vector3.up * -8f;
            controller.Move(moveDir * Time.deltaTime);

            lastInput = temp_inputs;
        }
    }

    void LateUpdate()
    {
        if (onPlatform && !PlayerState.ps.isDashing && Time.timeScale != 0) {
            platformDirection = activePlatform.GetComponent<PlatformDirection>().direction;
            // direction is applied once per frame without Time.deltaTime, so it acts as a
            // displacement per frame.
            controller.Move(platformDirection);
        }
    }

    public void GetInputsToDir()
    {
        float hor = Input.GetAxis("Horizontal");
        float ver = Input.GetAxis("Vertical");

        float deadzone;

        // Example: a stick at 0.3 counts as 1 in canMove but as 0 in any other state. A value
        // exactly at the deadzone counts as pressed.
        if(PlayerState.curState == PlayerState.MoveState.canMove) {
            deadzone = 0.1f;
        }
        else {
            deadzone = 0.4f;
        }

        if (hor < deadzone && hor > -deadzone) {
            horValue = 0;
        }
        else if (hor < -deadzone) {
            horValue = -1;
        }
        else {
            horValue = 1;
        }

        if (ver < deadzone && ver > -deadzone) {
            verValue = 0;
        }
        else if (ver < -deadzone) {
            verValue = -1;
        }
        else {
            verValue = 1;
        }
    }

    IEnumerator RampWalkSpeed(float targetSpeed)
    {
        curWalkSpeed = 2;

        float timer = 0f;
        PlayerState.curState = PlayerState.MoveState.walking;

        while (timer < nudgeTime) {
            curWalkSpeed = 2;

            timer += Time.deltaTime;
            yield return 0;
        }
        curWalkSpeed = targetSpeed;
    }

    public void PauseWalkSpeed(float time)
    {
        StartCoroutine(PauseWalk(time));
    }

    IEnumerator PauseWalk(float t)
    {
        float timer = 0f;

        while (timer < t) {
            timer += Time.deltaTime;
            // Setting the flag on every frame keeps it set for the whole wait, even if other code
            // clears it in between.
            PlayerState.freezeMovement = true;
            yield return null;
        }
        PlayerState.freezeMovement = false;
    }
}
