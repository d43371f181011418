/*
 * Follows the object tagged Player every frame and turns its trigger contacts into game events. On
 * entry it dispatches by tag: moving platforms, tiles, lights, checkpoints, scene exits, doors,
 * sounds and sticky floors. While it stays in a trigger it handles floor holes and dash boxes. On
 * exit it undoes the platform, floor-hole, dash-box and sticky-floor effects. The platforms list
 * tracks the moving platforms it is inside, and PlayerMovement's onPlatform and activePlatform are
 * set from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFollower : MonoBehaviour
{
    public List<Collider> platforms = new List<Collider>();
    public Color activePlatColor;
    private Color platStartColor;

    private GameObject player;
    private Transform thistle;
    public bool floorhole;
    private bool floorHoleEx;
    private PlayerMovement playerMovement;
    private EndOfScene endOfScene;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        thistle = player.transform.Find("Thistle");
        playerMovement = player.GetComponent<PlayerMovement>();
    }

    void Update()
    {
        if (player != null) {
            transform.position = player.transform.position;

            // onPlatform is cleared here once the last platform is left, because OnTriggerExit
            // only removes the platform from the list.
            if(platforms.Count == 0) {
                playerMovement.onPlatform = false;
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("PlatformMoving")) {
            platforms.Add(col);

            BoxCollider platBox = col.gameObject.GetComponent<BoxCollider>();
            // The box is 1.1 while occupied and 1 after exit, so the follower must move a little
            // farther out before exit fires.
            platBox.size = new Vector3(1.1f, 1.1f, 1.1f);

            platStartColor = col.gameObject.GetComponent<Renderer>().material.color;
            col.gameObject.GetComponent<Renderer>().material.color = activePlatColor;

            playerMovement.onPlatform = true;
            playerMovement.activePlatform = col.gameObject;
        }

        if (col.CompareTag("Tile")) {
            col.GetComponent<AnimGroupTiles>().StartCascadeLoop();
        }

        if (col.CompareTag("Light")) {
            col.GetComponent<LightSwitch>().SwitchRenderingStatus();
        }

        if (col.CompareTag("Checkpoint")) {
            // The checkpoint position is stored on the main camera's SceneManager component.
            Camera.main.GetComponent<SceneManager>().curCheckpoint = col.transform.position;
            col.GetComponent<Checkpoint>().CheckpointReached();
        }

        if (col.CompareTag("Finish")) {
            col.GetComponent<EndOfScene>().PressSprite();
            PlayerState.curState = PlayerState.MoveState.fading;
        }

        if (col.CompareTag("FancyDoor")) {
            col.GetComponent<EndOfScene>().FancyDoor(thistle);
        }

        if (col.CompareTag("Sound")) {
            // EnableAudio toggles the source's enabled flag rather than only turning it on.
            col.GetComponent<PlaySound>().EnableAudio();
        }

        if (col.CompareTag("StickyFloor")) {
            // stickiness multiplies walk speed in PlayerMovement until the exit handler resets it
            // to 1.
            PlayerMovement.stickyFloor = col.GetComponent<StickyFloor>().stickiness;
        }
    }

    void OnTriggerStay(Collider col)
    {
        // This is checked on every frame inside the hole, so a dash that ends there, or stepping
        // off a platform there, still kills.
        if(col.CompareTag("FloorHole")) {
            FloorHole();
        }

        if (col.CompareTag("DashBox") && PlayerDash.dash != null) {
            PlayerDash.dash.inBox = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("PlatformMoving")) {
            BoxCollider platBox = col.gameObject.GetComponent<BoxCollider>();
            platBox.size = new Vector3(1, 1, 1);

            platforms.Remove(col);
            col.gameObject.GetComponent<Renderer>().material.color = platStartColor;
        }

        if (col.CompareTag("FloorHole")) {
            floorHoleEx = false;
        }

        if (col.CompareTag("DashBox") && PlayerDash.dash != null) {
            PlayerDash.dash.inBox = false;
        }

        if (col.CompareTag("StickyFloor")) {
            PlayerMovement.stickyFloor = 1;
        }
    }

    void FloorHole()
    {
        // floorHoleEx latches after the kill, so KillPlayer runs once per visit. OnTriggerExit
        // clears it.
        if (!PlayerState.ps.isDashing && !playerMovement.onPlatform && !floorHoleEx && !PlayerState.deadStates) {
            floorHoleEx = true;
            PlayerState.ps.KillPlayer();
        }
    }
}
