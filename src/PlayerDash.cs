/*
 * Dashes the player's CharacterController in a cardinal direction taken from input. Each frame
 * DashControls decides whether a dash is allowed from dashMode, death and the inBox flag that
 * PlayerFollower sets. Holding the button calls DashButtonDown, which starts a dash on the press
 * frame and, with dashUpgrade, builds a charge. Releasing calls DashRelease, which fires a longer,
 * faster power dash if the charge reached dashChargeTime. While the Dash coroutine runs, normal
 * movement is frozen and the shared isDashing flag is set.
 */
using UnityEngine;
using System.Collections;

public class PlayerDash : MonoBehaviour {
    public static PlayerDash dash;

    public bool dashUpgrade;
    private float chargeTimerDash;
    public enum DashType {
        dashAlways,
        dashNever,
        dashBoxes
    }
    public DashType dashMode;

    [HideInInspector]
    public Vector3 dashDirection;
    private float dashTimer;
    public TrailRenderer dashTrail;
    public float dashWait;
    public float dashChargeWait;
    [HideInInspector]
    public bool dashPause;
    /// <summary>
    /// True while a DashWait cooldown runs. It blocks DashButtonDown.
    /// </summary>
    private bool isWait;
    private bool canDash;
    public bool inBox;
    private bool isDashCharge;

    public GameObject thistleSprite;
    public GameObject effects;
    private Animator effectsAnimator;
    private PlayerMovement playerMovement;

    public AudioSource soundFX;

    public float dashSpeed = 10f;
    public float dashTime = 0.1f;
    public float powerDashSpeed = 12f;
    public float powerDashTime = 0.15f;
    public float dashChargeTime = 3f;

    // Use this for initialization
    void Awake()
    {
        dash = this;
    }

    void Start()
    {
        dashDirection = transform.forward;

        if (GetComponent<TrailRenderer>()) {
            dashTrail = GetComponent<TrailRenderer>();
        }

        effectsAnimator = effects.GetComponent<Animator>();
        playerMovement = GetComponent<PlayerMovement>();
    }

    void Update()
    {
        DashDirections();
        DashControls();

        if (PlayerState.deadStates) {
            // A trail time of zero leaves no trail while dead.
            dashTrail.time = 0;
            dashDirection = transform.forward;
        }
    }

    public void DashDirections()
    {
        if (PlayerState.curState != PlayerState.MoveState.stoppedWalking) {
            if (PlayerMovement.verValue == -1 && PlayerMovement.horValue == 0) {
                dashDirection = -Vector3.forward;
            }
            else if (PlayerMovement.verValue == 1 && PlayerMovement.horValue == 0) {
                dashDirection = Vector3.forward;
            }
            else if (PlayerMovement.horValue == -1) {
                dashDirection = Vector3.left;
            }
            else if (PlayerMovement.horValue == 1) {
                dashDirection = Vector3.right;
            }
        }
    }

    IEnumerator DashWait(float t)
    {
        float timer = 0f;

        while(timer < t) {
            timer += Time.deltaTime;
            isWait = true;
            yield return null;
        }
        isWait = false;
    }

    public void DashControls()
    {
        if (!PlayerState.deadStates && dashMode != DashType.dashNever) {
            if (dashMode == DashType.dashBoxes && inBox) {
                canDash = true;
            } 
            else {
                canDash = false;
            }

            // dashAlways allows a dash except while one is already running. dashBoxes depends on
            // inBox, which PlayerFollower's trigger calls refresh.
            if (dashMode == DashType.dashAlways && !PlayerState.ps.isDashing) {
                canDash = true;
            }
        }
        else {
            canDash = false;
        }

        // This runs on each held frame, but DashWait sets isWait before its first yield. After a
        // press the call stops until the cooldown ends, so the charge builds only on the held
        // frames after that.
        if (Input.GetButton("Dash") && canDash && !isWait && !dashPause) {
            DashButtonDown();
        }

        if (Input.GetButtonUp("Dash") && !isDashCharge) {
            effectsAnimator.Play("idle-effects");
        }

        if (dashUpgrade) {
            if (Input.GetButtonUp("Dash") && !dashPause) {
                DashRelease();
            }
        }

        if (PlayerState.deadStates) {
            effectsAnimator.Play("idle-effects");
            if (chargeTimerDash != 0) {
                chargeTimerDash = 0f;
                isDashCharge = false;
            }
        }
    }

    public void DashButtonDown()
    {
        bool buttonPressed = Input.GetButtonDown("Dash");

        if (buttonPressed) {
            StartCoroutine(DashWait(dashWait));
            StartCoroutine(Dash(dashTime, dashSpeed));
            dashTrail.time = dashTime;

            chargeTimerDash = 0f;
        }

        if (dashUpgrade) {
            chargeTimerDash += Time.deltaTime;

            // With the default dashTime of 0.1 the threshold is 0.009 s, so start-charging plays
            // almost as soon as the charge starts.
            if (chargeTimerDash >= (dashTime * 0.09f) && !isDashCharge) {
                effectsAnimator.Play("dash-start-charging");
                isDashCharge = true;
            }

            if (chargeTimerDash >= dashChargeTime) {
                effectsAnimator.Play("dash-charged");
            }
        }
    }

    public void DashRelease()
    {
        // Example with the defaults: a charge of 3 s or more gives a 12 units/s dash for 0.15 s,
        // about 1.8 units, plus a dashChargeWait cooldown. A shorter charge only resets the
        // effects.
        if (chargeTimerDash >= dashChargeTime){
            StartCoroutine(DashWait(dashChargeWait));
            effectsAnimator.Play("start-dash-two");

            StartCoroutine(Dash(powerDashTime, powerDashSpeed));
            dashTrail.time = powerDashTime;

            chargeTimerDash = 0;
            isDashCharge = false;
        }
        else if (chargeTimerDash < dashChargeTime) {
            effectsAnimator.Play("idle-effects");

            chargeTimerDash = 0;
            isDashCharge = false;
        }
    }

    public void ResetDash()
    {
        effectsAnimator.Play("idle-effects");

        chargeTimerDash = 0;
        isDashCharge = false;
    }

    IEnumerator Dash(float timeToDash, float speedToDash)
    {
        dashTimer = 0;

        //Call dash animation
        effectsAnimator.SetTrigger("startDash");

        //Call dash sound
        soundFX.Play();

        //Player dash variables (with trail)
        PlayerState.freezeMovement = true;
        PlayerState.ps.isDashing = true;

        dashTrail.enabled = true;

        thistleSprite.SetActive(false);

        // A default dash moves about 10 × 0.1 = 1 unit. Setting dashPause jumps the timer to the
        // end, so the loop exits on its next check and the cleanup below still runs.
        while (dashTimer < timeToDash) {
            if (!dashPause) {
                playerMovement.controller.Move(dashDirection * speedToDash * Time.deltaTime);
                dashTimer += Time.deltaTime;
                yield return 0;
            }
            else {
                dashTimer = timeToDash;
                yield return null;
            }
        }

        effectsAnimator.SetTrigger("endDash");

        dashTrail.enabled = false;

        // Clearing these lets PlayerMovement and PlayerFollower's floor-hole check act on the
        // player again.
        PlayerState.freezeMovement = false;
        PlayerState.ps.isDashing = false;

        thistleSprite.SetActive(true);
    }
}
