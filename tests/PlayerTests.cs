/*
 * Checks the player's movement, attacks and contact rules frame by frame in room 4 of the test
 * host. BootWithPlayer builds a level with the player and optional extra objects, and small
 * helpers drive the input axes and buttons, advance frames and measure movement. Every test reads
 * the player's shared static state (current move state, freeze flags, dash settings) through
 * PlayerState and PlayerDash. Several helpers end by running a frame or a short delay, so their
 * effects are already applied when the next assertion runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using MoveState = PlayerState.MoveState;

/// <summary>
/// TakeDamage adds the damage to hp, so hp counts damage taken, starting at 0.
/// </summary>
public class Foe : MonoBehaviour { public float hp; void TakeDamage(float d) => hp += d; }

public class PlayerTests
{
    static GameObject Player => PlayerState.ps.gameObject;
    static Vector3 Position => Player.transform.position;
    static GameObject Thistle => Player.transform.Find("Thistle").gameObject;
    static string Played => Thistle.GetComponent<Animator>().state;
    static T Get<T>() => Player.GetComponent<T>();
    static MoveState State => PlayerState.curState;
    static void Frame() => Engine.Frame();
    static void Run(float t) => Engine.Run(t);
    static void BootWithPlayer(System.Action addToLevel = null) => Host.Boot(4, () => { Host.PlayerLevel(); addToLevel?.Invoke(); });
    static void Axes(float h, float v) { Input.SetAxis("Horizontal", h); Input.SetAxis("Vertical", v); }
    /// <summary>
    /// Vectors count as equal within 0.02; the failure message prints both.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < .02f, a + " " + b);
    /// <summary>
    /// Compares the player's position with (x, 0, z).
    /// </summary>
    static void Near(float x, float z) => Near(new Vector3(x, 0, z), Position);
    static GameObject Place(string tag, float z = 0) => Host.Make<BoxCollider>(tag, new Vector3(0, 0, z), tag).gameObject;
    static GameObject AddPlatform() { GameObject platform = Place("PlatformMoving"); platform.AddComponent<Renderer>(); platform.AddComponent<PlatformDirection>(); return platform; }
    static Foe Foe(float x, float z) => Host.Make<Foe>("Foe", new Vector3(x, 0, z), "Enemy");
    /// <summary>
    /// Finds a spawned arrow by its clone name among Arrow-tagged objects, or null if none exists.
    /// </summary>
    static GameObject Clone(string name) => GameObject.FindGameObjectsWithTag("Arrow").FirstOrDefault(a => a.name == name + "(Clone)");
    /// <summary>
    /// The extra frame after release lets the release be handled before the caller asserts.
    /// </summary>
    static void Hold(string button, float seconds) { Input.Press(button); Run(seconds); Input.Release(button); Frame(); }
    /// <summary>
    /// Returns the x distance covered during one frame.
    /// </summary>
    static float Step() { float x = Position.x; Frame(); return Position.x - x; }
    /// <summary>
    /// Inputs direction for a single frame, then lets go and waits 0.1 s, so only the facing
    /// changes and the walk has settled.
    /// </summary>
    static void Face(float h, float v) { Axes(h, v); Frame(); Axes(0, 0); Run(.1f); }

    [Fact]
    public void WalksFacesAndStops()
    {
        BootWithPlayer();
        Axes(-1, 0);
        // The first frame moves 0.04; after 0.2 s a frame covers 0.132, so walking speed is
        // expected to ramp up.
        Assert.Equal(-.04f, Step(), 3);
        Run(.2f);
        Assert.Equal(-.132f, Step(), 3);
        Near(Vector3.left, Player.transform.forward);
        Assert.Equal("w", Played); Assert.True(Get<AudioSource>().isPlaying);
        Axes(0, 0); Run(.1f);
        Assert.Equal(MoveState.stoppedWalking, State);
        Assert.Equal("idle w", Played); Assert.False(Get<AudioSource>().isPlaying);
        // Both freezeMovement and weaponStates have to block walking, even with input held.
        Axes(1, 1); PlayerState.freezeMovement = true;
        Assert.Equal(0, Step());
        PlayerState.freezeMovement = false; PlayerState.weaponStates = true;
        Assert.Equal(0, Step());
    }

    /// <summary>
    /// Inputs of 0.05 fall in the dead zone, 0.3 creeps 0.04 in a second and 0.5 runs 5.956; a full
    /// diagonal gives 4.169 on each axis, about 5.9 in all, rather than 8.3 if the axes simply
    /// added.
    /// </summary>
    [Theory]
    [InlineData(.05f, 0, 0, 0)]
    [InlineData(.3f, 0, .04f, 0)]
    [InlineData(.5f, 0, 5.956f, 0)]
    [InlineData(-1, 1, -4.169f, 4.169f)]
    public void DeadzonesAndDiagonal(float h, float v, float x, float z)
    {
        BootWithPlayer(); Axes(h, v); Run(1);
        Near(x, z);
    }

    /// <summary>
    /// Each state plays its animation facing west; the named animation event returns to idle,
    /// except that death goes on to spawn.
    /// </summary>
    [Theory]
    [InlineData(MoveState.bow, "bow w", "SetBowFalse", "idle w")]
    [InlineData(MoveState.sword, "sword w", "SetSwordFalse", "idle w")]
    [InlineData(MoveState.swordCharge, "sword ch w", "SetSwordChargeFalse", "idle w")]
    [InlineData(MoveState.dead, "dead w", "SetDeathFalse", "spawn")]
    [InlineData(MoveState.spawn, "spawn", "SetSpawnFalse", "idle w")]
    public void AnimatorStatesAndEvents(MoveState state, string played, string animationEvent, string back)
    {
        BootWithPlayer(); Face(-1, 0);
        // The state is written directly, and one frame is run so the animator picks it up.
        PlayerState.curState = state; Frame();
        Assert.Equal(played, Played);
        Engine.SendMessage(Thistle, animationEvent); Frame();
        Assert.Equal(back, Played);
    }

    [Fact]
    public void DashesInCardinalDirection()
    {
        // The diagonal facing is expected to resolve to a cardinal dash to the right, covering 1.2
        // in 0.3 s.
        BootWithPlayer(); Face(1, 1);
        Vector3 start = Position;
        Input.Press("Dash"); Frame();
        Assert.True(PlayerState.freezeMovement && PlayerState.ps.isDashing);
        // The player's sprite child is hidden for the whole dash and shown again when it ends.
        Assert.False(Thistle.activeSelf);
        Run(.3f);
        Near(start + Vector3.right * 1.2f, Position);
        Assert.True(Thistle.activeSelf && !PlayerState.freezeMovement);
    }

    [Theory]
    [InlineData(PlayerDash.DashType.dashNever, false, false)]
    [InlineData(PlayerDash.DashType.dashBoxes, false, false)]
    [InlineData(PlayerDash.DashType.dashBoxes, true, true)]
    public void DashModes(PlayerDash.DashType mode, bool box, bool dashes)
    {
        // The DashBox is placed at the origin on the player, which is the only case where
        // dashBoxes mode allows a dash.
        BootWithPlayer(() => { if (box) Place("DashBox"); });
        PlayerDash.dash.dashMode = mode;
        Frame(); Host.Tap("Dash"); Run(.3f);
        // An undashed player stays at z 0, so z > 1 marks a dash forward.
        Assert.Equal(dashes, Position.z > 1);
    }

    [Theory]
    [InlineData(.02f)]
    [InlineData(.6f)]
    public void PauseStopsDash(float hold)
    {
        // Hold times of 0.02 and 0.6, against a 0.3 charge time, cover a tap and a full charge;
        // setting dashPause must end either.
        BootWithPlayer();
        PlayerDash.dash.dashUpgrade = true;
        PlayerDash.dash.dashChargeTime = .3f;
        Hold("Dash", hold);
        PlayerDash.dash.dashPause = true; Run(.3f);
        Assert.True(!PlayerState.ps.isDashing && Thistle.activeSelf);
    }

    [Fact]
    public void TapWithinDashWaitEndsTheCharge()
    {
        BootWithPlayer();
        PlayerDash.dash.dashUpgrade = true;
        // A tap inside dashWait is expected to leave the effects animator idle instead of starting
        // a charge.
        PlayerDash.dash.dashWait = 1;
        Host.Tap("Dash");
        Assert.Equal("idle-effects", PlayerDash.dash.effects.GetComponent<Animator>().state);
    }

    [Fact]
    public void BowShootsFacingBowDirection()
    {
        // As with the dash, the diagonal facing becomes a right-facing bow shot, with the arrow
        // spawned at the player.
        BootWithPlayer(); Face(1, 1);
        Input.Press("BowAttack"); Frame();
        Assert.Equal(MoveState.bow, State);
        Near(Vector3.right, Player.transform.forward);
        Near(Position, Clone("Arrow").transform.position);
        Assert.Equal("bow-shoot", Get<PlayerBow>().effects.GetComponent<Animator>().state);
        Assert.True(Get<PlayerBow>().soundFX.isPlaying);
        // The bow state returns to canMove within 0.4 s.
        Run(.4f); Assert.Equal(MoveState.canMove, State);
    }

    /// <summary>
    /// Drops a sword pickup at the origin, so the player touches it at once.
    /// </summary>
    static void Pickup(SwordSwitch.SwordType type) { GameObject pickup = Place("Pickup"); pickup.AddComponent<Animator>(); pickup.AddComponent<SwordSwitch>().curSwordType = type; }

    [Fact]
    public void SwordPickupsAndSwingReach()
    {
        // Foes at z 1.5, 2.5 and -1: only the one 1.5 ahead is in swing reach.
        Foe near = null, far = null, back = null;
        BootWithPlayer(() => { Pickup(SwordSwitch.SwordType.swordDisable); near = Foe(0, 1.5f); far = Foe(0, 2.5f); back = Foe(0, -1); });
        // While swordDisable is in effect, the attack button does no damage.
        Host.Tap("SwordAttack"); Assert.Equal(0, near.hp);
        Pickup(SwordSwitch.SwordType.swordEnable);
        // The extra frame lets the new pickup take effect before attacking.
        Frame(); Input.Press("SwordAttack"); Frame();
        Assert.Equal(MoveState.sword, State);
        Assert.Equal((1f, 0f, 0f), (near.hp, far.hp, back.hp));
    }

    [Theory]
    [InlineData(.8f, false)]
    [InlineData(1.3f, true)]
    public void ChargeNeedsFullHold(float hold, bool charged)
    {
        Foe side = null;
        // The foe at (1.5, 0.5) is off to the side, so only a charged attack reaches it; hp 2 is
        // the charged damage.
        BootWithPlayer(() => { side = Foe(1.5f, .5f); Pickup(SwordSwitch.SwordType.swordUpgrade); });
        PlayerDash.dash.dashUpgrade = Get<PlayerBow>().bowUpgrade = true;
        // A one-second charge time makes a 0.8 s hold fall short and a 1.3 s hold complete.
        PlayerDash.dash.dashChargeTime = Get<PlayerBow>().bowChargeTime = 1;
        Hold("SwordAttack", hold);
        Assert.Equal(charged, State == MoveState.swordCharge);
        Assert.Equal(charged ? 2 : 0, side.hp);
        Hold("BowAttack", hold);
        Assert.Equal(charged, Clone("Serrated Arrow") != null);
        Hold("Dash", hold); Run(.5f);
        // A plain dash covers 1.2; a charged dash covers 3.12.
        Near(0, charged ? 3.12f : 1.2f);
        Assert.Equal(charged ? "start-dash-two" : "idle-effects", PlayerDash.dash.effects.GetComponent<Animator>().state);
    }

    [Fact]
    public void ContactsWithPlayerFollower()
    {
        GameObject plat = null, sticky = null;
        AnimGroupTiles tiles = null;
        ParticleSystem light = null;
        AudioSource sound = null;
        BootWithPlayer(() =>
        {
            // Everything here is placed at or near the origin, so the player starts touching all
            // of it.
            plat = AddPlatform();
            plat.transform.position = new Vector3(0, 0, .3f);
            tiles = Place("Tile").AddComponent<AnimGroupTiles>();
            tiles.tiles = new[] { Host.Make<SpriteRenderer>("T"), Host.Make<SpriteRenderer>("T") };
            tiles.litColor = Color.red;
            light = Place("Light").AddComponent<ParticleSystem>();
            light.gameObject.AddComponent<LightSwitch>();
            sound = Place("Sound").AddComponent<AudioSource>(); sound.enabled = false;
            sound.gameObject.AddComponent<PlaySound>().switchCollider = PlaySound.SwitchCol.None;
            sticky = Place("StickyFloor");
            sticky.AddComponent<StickyFloor>().stickiness = .5f;
            sticky.GetComponent<BoxCollider>().size = new Vector3(50, 1, 50);
        });
        // Standing on the moving platform leaves its material colour at default; leaving turns it
        // white.
        Assert.Equal(default(Color), plat.GetComponent<Renderer>().material.color);
        Assert.Equal(Color.red, tiles.tiles[0].color);
        Assert.False(light.enableEmission);
        Assert.True(sound.enabled);
        // Six 0.05 steps carry the platform 0.3, and the player is expected to ride the same 0.3.
        for (int i = 0; i < 6; i++) { plat.transform.position += new Vector3(0, 0, .05f); Frame(); }
        Near(0, .3f);
        Assert.Equal(Color.red, tiles.tiles[1].color);
        plat.transform.position = Vector3.up * 50; Frame();
        Assert.Equal(Color.white, plat.GetComponent<Renderer>().material.color);
        Axes(1, 0); Run(.2f);
        // The sticky floor's 0.5 stickiness halves the walking step from 0.132 to 0.066.
        Assert.Equal(.066f, Step(), 3);
        sticky.transform.position = Vector3.up * 50; Frame();
        Assert.Equal(.132f, Step(), 3);
    }

    [Fact]
    public void DiesInHoleAndRespawnsAtCheckpoint()
    {
        GameObject crate = null, check = null;
        BootWithPlayer(() =>
        {
            // The checkpoint at z 2 is passed on the way to the hole at z 5, so it becomes the
            // respawn point.
            check = Place("Checkpoint", 2);
            check.AddComponent<Checkpoint>(); check.AddComponent<Animator>();
            Place("FloorHole", 5);
            crate = new GameObject("Crate"); crate.SetActive(false);
            Levels.Make<EnemyRespawn>("Respawn").bowCrates.Add(crate);
            LivesNine nine = Levels.Make<LivesNine>("Lives");
            nine.canvasGroup = nine.gameObject.AddComponent<CanvasGroup>();
            nine.numberImage = nine.gameObject.AddComponent<Image>();
            nine.numbers = new Sprite[10];
            nine.displayRooms = new int[0];
        });
        // Lives mode is set after boot, so the death costs a life and 8 remain.
        GameManager.manager.curPlaytype = GameManager.Playtype.lives;
        Axes(0, 1); Run(1);
        Assert.Equal(MoveState.dead, State);
        Assert.Equal("reached", check.GetComponent<Animator>().state);
        Axes(0, 0); Run(1);
        Assert.Equal(MoveState.spawn, State);
        // Respawning reactivates the disabled bow crate held by EnemyRespawn.
        Near(0, 2); Assert.True(crate.activeSelf);
        Assert.Equal(8, LivesNine.nine.livesLeft);
        // Ending the spawn animation through its event lets the player walk past the checkpoint
        // again.
        Engine.SendMessage(Thistle, "SetSpawnFalse");
        Axes(0, 1); Run(.2f);
        Assert.True(Position.z > 2.5f);
    }

    /// <summary>
    /// Rows: dash speed 15 falls into the hole at 1.6, speed 30 is expected to cross it, and a
    /// platform over the hole keeps a standing player alive.
    /// </summary>
    [Theory]
    [InlineData(15, false, true)]
    [InlineData(30, false, false)]
    [InlineData(0, true, false)]
    public void HoleSparesDashAndPlatform(float speed, bool platform, bool dies)
    {
        GameObject plat = null;
        BootWithPlayer(() => { Place("FloorHole", platform ? 0 : 1.6f); if (platform) plat = AddPlatform(); });
        PlayerDash.dash.dashSpeed = speed;
        Host.Tap("Dash"); Run(.5f);
        Assert.Equal(dies, PlayerState.deadStates);
        if (!platform) return;
        // Moving the platform away leaves the player over the hole, which must then kill.
        plat.transform.position = Vector3.up * 50; Run(.1f);
        Assert.True(PlayerState.deadStates);
    }

    [Fact]
    public void OrbitsCentreFacingAway()
    {
        BootWithPlayer();
        PlayerCirMove orbit = Player.AddComponent<PlayerCirMove>();
        orbit.rotationCenter = Place("Centre", 10);
        // The centre is at z 10; CallMoveToCircle puts the player at radius 5 (z 5), and 90
        // degrees per second carries it a quarter turn to (-5, 10) in one second.
        orbit.dir = Vector3.up; orbit.speed = 90;
        orbit.CallMoveToCircle(); Near(0, 5);
        Run(1); Near(-5, 10);
        // At (-5, 10) the direction away from the centre is left, which the player is expected to
        // face.
        Near(Vector3.left, Player.transform.forward);
        Assert.Equal(MoveState.onCircle, State); Assert.Equal("circle", Played);
    }
}
