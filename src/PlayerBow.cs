/*
 * Fires arrows in a cardinal direction derived from the player's input. A press spawns an arrow
 * and starts BowWait. BowWait puts the player in the bow state, turns it toward bowDirection and
 * blocks further presses for bowWaitTime seconds. With bowUpgrade, holding the button builds a
 * charge, and releasing after bowChargeTime spawns a serrated arrow instead. The charge and
 * effects reset while the player is dead, and the raycast methods damage targets through a
 * TakeDamage message.
 */
using UnityEngine;
using System.Collections;

public class PlayerBow : MonoBehaviour {
    public static PlayerBow pb;

    private Animator effectsAnimator;
    public GameObject effects;

    /// <summary>
    /// Seconds that BowWait holds isWait and the bow state after each shot.
    /// </summary>
    public float bowWaitTime = 0.3f;
    public bool bowUpgrade;
    public float bowChargeTime;
    private float bowCharge;
    public float bowDamage;
    private bool isCharge;
    public bool isWait;
    public LayerMask enemyLayer;
    public LayerMask minion;

    public static Vector3 bowDirection;
    public GameObject arrow;
    public GameObject arrowSerrated;

    public AudioSource soundFX;
    public AudioSource serratedSoundFX;

    // Use this for initialization
    void Awake ()
    {
        pb = this;
    }

    void Start ()
    {
        effectsAnimator = effects.GetComponent<Animator>();

        bowDirection = transform.forward;
    }

    IEnumerator BowWait(float t)
    {
        PlayerState.curState = PlayerState.MoveState.bow;
        PlayerState.weaponStates = true;
        float timer = 0f;
        // These lines run synchronously inside StartCoroutine. So the player already faces
        // bowDirection when Update instantiates the arrow with transform.rotation.
        Quaternion targetRot = Quaternion.LookRotation(bowDirection);
        this.transform.rotation = targetRot;

        while(timer< t) {
            timer += Time.deltaTime;
            isWait = true;
            yield return null;
        }
        isWait = false;
        PlayerState.weaponStates = false;
        // If the player died during the wait, the death state is left in place.
        if(!PlayerState.deadStates) {
            PlayerState.curState = PlayerState.MoveState.canMove;
        }
    }

    void Update()
    {
        if (PlayerState.deadStates) {
            effectsAnimator.Play("idle-effects");
            isCharge = false;

            if (bowCharge != 0) {
                bowCharge = 0;
            }
        }

        else {
            bool bowPressed = Input.GetButtonDown("BowAttack");
            bool bowPressedHold = Input.GetButton("BowAttack");
            bool bowReleased = Input.GetButtonUp("BowAttack");

            BowDirections();

            if (bowPressed && !isWait) {
                StartCoroutine(BowWait(bowWaitTime));
                Instantiate(arrow, transform.position, transform.rotation);
                effectsAnimator.Play("bow-shoot");
                soundFX.Play();
            }

            if (bowUpgrade) {
                if (bowPressedHold) {
                    // The charge counts from the press frame. start-charging plays once after 0.3
                    // s, and dash-charged plays on every held frame after bowChargeTime.
                    bowCharge += Time.deltaTime;

                    if (bowCharge >= 0.3f && !isCharge) {
                        effectsAnimator.Play("dash-start-charging");
                        isCharge = true;
                    }

                    if (bowCharge >= bowChargeTime) {
                        effectsAnimator.Play("dash-charged");
                    }
                }

                if (bowReleased) {
                    // Example: with bowChargeTime 1, a release at 0.6 s fires no serrated arrow
                    // and the effects go back to idle. The charge resets in both cases.
                    if (bowCharge >= bowChargeTime) {
                        Instantiate(arrowSerrated, transform.position, transform.rotation);
                        effectsAnimator.Play("bow-serrated");
                        serratedSoundFX.Play();

                        StartCoroutine(BowWait(bowWaitTime));
                    }
                    else if (isCharge) {
                        effectsAnimator.Play("idle-effects");
                    }

                    bowCharge = 0f;
                    isCharge = false;
                }
            }
        }
    }

    void BowDirections()
    {
        // In stoppedWalking the last direction is kept. A vertical direction needs horValue 0, so
        // any diagonal resolves to left or right.
        if (PlayerState.curState != PlayerState.MoveState.stoppedWalking) {
            if (PlayerMovement.verValue == -1 && PlayerMovement.horValue == 0) {
                bowDirection = -Vector3.forward;
            }
            else if (PlayerMovement.verValue == 1 && PlayerMovement.horValue == 0) {
                bowDirection = Vector3.forward;
            }
            else if (PlayerMovement.horValue == -1) {
                bowDirection = Vector3.left;
            }
            else if (PlayerMovement.horValue == 1) {
                bowDirection = Vector3.right;
            }
        }
    }

    void RaycastShoot()
    {
        Ray rayShoot = new Ray(transform.position, bowDirection);
        Debug.DrawRay(transform.position, bowDirection*20,Color.red,0.7f);

        RaycastHit hit;

        // Only the distance for the hit's tag is set, so the difference is positive just for an
        // Enemy. An Enemy at 7 gives 7; a Minion at 4 gives -4 and no damage.
        float enemyDistance = 0f, minionDistance = 0f; 

        if (Physics.Raycast(rayShoot , out hit, 20, enemyLayer)){
            if (hit.transform.CompareTag("Enemy")) {
                enemyDistance = hit.distance;
            } 
            else if (hit.transform.CompareTag("Minion")) {
                minionDistance = hit.distance;
            }

            float finalResult = enemyDistance - minionDistance;

            if (finalResult > 0) {
                Debug.Log("hit enemy");
                // SendMessageUpwards calls TakeDamage on the hit object and on its ancestors.
                hit.transform.SendMessageUpwards("TakeDamage", bowDamage);
            }
        }
    }

    void RaycastSerrated()
    {
        RaycastHit[] hits;
        // RaycastAll returns every collider on enemyLayer within 20 units, in no set order, so the
        // serrated shot damages all of them.
        hits = Physics.RaycastAll(transform.position, bowDirection, 20, enemyLayer);

        if (hits.Length > 0) {
            for (int i = 0; i < hits.Length; i++) {
                RaycastHit hit = hits[i];

                Debug.DrawLine(transform.position, hits[i].point, Color.red, 0.3f);
                hit.transform.SendMessageUpwards("TakeDamage", bowDamage);
            }
        }
    }
}
