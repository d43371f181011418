/*
 * Plays the story scenes through the test host and checks each timed step. Levels are built in
 * lambdas passed to Boot, from small factories for dialogue handlers, conversation triggers, scene
 * exits and waypoint paths. AddExit also registers an empty builder for the exit's target room, so
 * the scene change has a level to load. Tests either advance a fixed number of seconds or step
 * frames until a condition holds, then compare state read from GameManager, CanvasHandler,
 * PlayerState and the scene objects.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CanvasHandler;
using static Host;
using static PlayerState;

public class StoryTests
{
    /// <summary>
    /// Objects placed here stay clear of the player, so they are only triggered by code.
    /// </summary>
    static Vector3 Away = new Vector3(9, 9, 9);
    static T Add<T>() where T : Component, new() => Levels.Make<T>("o");
    static Camera AddCamera() => Make<Camera>("c", default, "MainCamera");
    static int Level => Application.loadedLevel;
    static void Run(float s) => Engine.Run(s);
    static void Frame() => Engine.Frame();
    /// <summary>
    /// Stops after 9999 frames even if the condition never becomes true, so a broken sequence fails
    /// instead of hanging.
    /// </summary>
    static void RunUntil(System.Func<bool> done) { for (int i = 0; i++ < 9999 && !done();) Frame(); }
    static GameObject NewObject(bool on = false) { var g = new GameObject(); g.SetActive(on); return g; }
    static DialogueHandler AddDialogueHandler() { var d = Add<DialogueHandler>(); d.textBox = NewObject(); d.text = Add<Text>(); return d; }
    static DialogueCol AddConversation(Vector3 p, params string[] l) { var c = Make<BoxCollider>("c", p).gameObject.AddComponent<DialogueCol>(); c.lines = l; return c; }
    static T AddExit<T>(int next) where T : EndOfSceneBasic, new()
    {
        var e = Add<T>(); e.nextSceneNumber = next; e.blackScreen = Levels.Make<Image>("b", null, false).gameObject;
        // TryAdd leaves an existing builder in place, as for room 33 in Gwyn.
        Engine.levels.TryAdd(next, () => { }); return e;
    }
    static WaypointSystem Path(GameObject o, int n, float dt = 1)
    {
        var w = o.AddComponent<WaypointSystem>();
        // Waypoint k sits at z = k*10, so n waypoints end at z (n-1)*10.
        for (int k = 0; k < n; k++) { var p = new GameObject().transform; p.position = new Vector3(0, 0, k * 10); w.waypoints.Add(new Waypoint(p, dt)); }
        return w;
    }

    [Fact]
    public void Dialogue()
    {
        DialogueHandler handler = null;
        Boot(30, () => { PlayerLevel(); handler = AddDialogueHandler(); AddConversation(Vector3.forward * 2, "a", "b"); });
        // Walking forward reaches the trigger 2 ahead; frames run until the text box shows.
        Input.SetAxis("Vertical", 1); RunUntil(() => handler.textBox.activeSelf);
        Assert.Equal((true, MoveState.stoppedWalking, 0, "a"), (freezeMovement, curState, handler.currentLine, handler.text.text));
        // Each Submit advances a line, and the last one ends the dialogue and frees movement.
        Tap("Submit"); Assert.Equal((1, "b"), (handler.currentLine, handler.text.text));
        Tap("Submit"); Assert.Equal((true, false, false), (handler.diaEnded, handler.textBox.activeSelf, freezeMovement));
    }

    [Fact]
    public void Intro()
    {
        // Room 1 uses the intro layout, with a LockNoPlayCam trigger at (5, 0, 20).
        Boot(1, () => { Levels.Intro(); Make<BoxCollider>("l", new Vector3(5, 0, 20)).gameObject.AddComponent<LockNoPlayCam>(); });
        var intro = Levels.intro; var cam = Camera.main.transform; var boat = Levels.boat;
        Assert.True(canHan.paused && intro.godCall.enabled && intro.darkGreen.color.a == 1);
        // Seconds are cumulative: at 9 s both texts are fully shown, by 19 s both have faded and
        // rain is on.
        Run(9); Assert.Equal(2, intro.fearNot.color.a + intro.quote.color.a);
        Run(10); Assert.True(intro.rain.activeSelf && intro.fearNot.color.a + intro.quote.color.a == 0);
        Run(2.5f); Assert.Equal((.2f, 1f), (intro.thunderstorm.volume, intro.northEurope.color.a));
        Run(5); Assert.Equal((0f, Vector3.zero), (intro.northEurope.color.a + intro.darkGreen.color.a, boat.position));
        // Past 26.5 s the boat moves and the camera follows at an offset of (0, 10, -10).
        Run(6); Assert.True(boat.position.z > 0 && cam.position == boat.position + new Vector3(0, 10, -10));
        Run(20); Assert.Equal(40, boat.position.z);
        // Though the boat ends at z 40, the camera is expected to stay between z 9 and 10.1.
        Assert.InRange(cam.position.z, 9, 10.1f);
    }

    [Theory, InlineData(0), InlineData(1), InlineData(2)]
    public void Husk(int talked)
    {
        var husks = new Husks[3];
        Boot(31, () =>
        {
            PlayerLevel(); AddDialogueHandler();
            for (int k = 0; k < 3; k++)
            {
                var husk = husks[k] = Add<Husks>(); husk.first = k == 0; husk.girl = k == 1; husk.boy = k == 2;
                husk.anim = husk.gameObject.AddComponent<Animator>(); husk.convo = AddConversation(Away * (k + 1), "hi").gameObject;
            }
        });
        // The flag for the husk already talked to is set, then the room is reloaded so the husks
        // read it.
        var gm = GameManager.manager; gm.huskFirst = talked == 0; gm.huskGirl = talked == 1; gm.huskBoy = talked == 2;
        Application.LoadLevel(31); Frame(); Frame();
        // Only the husk already talked to hides its conversation and plays husk-gone.
        for (int k = 0; k < 3; k++)
            Assert.Equal((k != talked, k == talked ? "husk-gone" : null), (husks[k].convo.activeSelf, husks[k].anim.state));
        // Talking to one more husk is expected to leave all three flags set.
        husks[(talked + 1) % 3].convo.GetComponent<DialogueCol>().StartShowDialogue();
        Tap("Submit");
        Assert.True(gm.huskFirst && gm.huskGirl && gm.huskBoy);
    }

    [Fact]
    public void Gwyn()
    {
        GwynBeast beast = null; DashBossLevel boss = null; GameObject beastBody = null;
        // Room 33 is registered before booting room 32, so the beast's exit finds the boss room.
        Engine.levels[33] = () =>
        {
            PlayerLevel(); boss = Add<DashBossLevel>(); boss.endScene = AddExit<EndOfScene>(92);
            beastBody = Make<BoxCollider>("b", Away).gameObject; beastBody.AddComponent<GwynDamage>().boss = boss;
        };
        Boot(32, () =>
        {
            PlayerLevel(); AddDialogueHandler(); beast = Add<Animator>().gameObject.AddComponent<GwynBeast>(); beast.eosToBoss = AddExit<EndOfScene>(33);
            beast.endSceneSpiral = NewObject(true); beast.godCall = Add<AudioSource>(); beast.whiteFlash = NewObject(); beast.colorScreens = Add<RectTransform>();
            beast.convoStarter = AddConversation(default, "a", "b", "c").gameObject; beast.bossAnimDialogueNum = 1;
        });
        // The starting conversation is on while the spiral and flash are off; the first Submit
        // flashes, and 1.5 s later the beast gets only a fade trigger.
        Assert.Equal((true, false, false), (beast.convoStarter.activeSelf, beast.endSceneSpiral.activeSelf, beast.whiteFlash.activeSelf));
        Tap("Submit"); Assert.True(beast.whiteFlash.activeSelf);
        Run(1.5f); Assert.Equal("fade", Assert.Single(beast.GetComponent<Animator>().triggers));
        Tap("Submit"); Tap("Submit"); Run(1.1f);
        Assert.Equal(33, Level);
        for (int k = 0; k < 3; k++)
        {
            Assert.False(boss.endScene.blackScreen.activeSelf);
            // Each pass moves the beast's hit collider onto the player at the origin for two
            // frames and away again; the black screen must stay off until all three hits land.
            beastBody.transform.position = default; Frame(); Frame(); beastBody.transform.position = Away; Frame();
        }
        Run(1.1f); Assert.Equal(92, Level);
        GameManager.manager.gwynBoss = true;
        // With gwynBoss saved, reloading room 32 skips the conversation and shows the spiral.
        Application.LoadLevel(32); Frame(); Frame();
        Assert.Equal((false, true), (beast.convoStarter.activeSelf, beast.endSceneSpiral.activeSelf));
    }

    [Fact]
    public void Jessuh()
    {
        JessuhFlash flash = null; DialogueHandler handler = null;
        Boot(34, () =>
        {
            PlayerLevel(); handler = AddDialogueHandler(); AddConversation(default, "a");
            flash = Add<JessuhFlash>(); flash.whiteFlash = NewObject(); flash.jessuh = NewObject(true); flash.thistleReacts = AddConversation(Away, "r", "s");
        });
        // Submitting the single line triggers the flash, freezes the player and shows Jessuh.
        Tap("Submit"); Assert.True(flash.whiteFlash.activeSelf && freezeMovement && flash.jessuh.activeSelf);
        Run(1); Assert.False(flash.jessuh.activeSelf || handler.textBox.activeSelf);
        // By 2.5 s the reaction conversation is showing its first line.
        Run(1.5f); Assert.Equal(("r", false), (handler.text.text, handler.diaEnded));
        Tap("Submit"); Tap("Submit"); Run(3);
        Assert.False(handler.textBox.activeSelf);
    }

    // beaten: bits syn 1, gwyn 2, eynd 4; boss: 0 syn, 1 gwyn, 2 eynd
    [Theory]
    [InlineData(14, 1, 1, 93, "ACH_GWYN")]
    [InlineData(26, 2, 0, 94, "ACH_EYND")]
    [InlineData(35, 0, 2, 93, "ACH_SYN")]
    [InlineData(7, -1, 7, 35, "ACH_GWYN")]
    public void Crumble(int prev, int boss, int beaten, int next, string achievement)
    {
        // kills seeds bossCount with 1 if any boss was already beaten. Row 14: the gwyn boss was
        // just beaten, syn earlier, so bossCount becomes 2, syn's animator gets broken, gwyn's
        // gets break after 1.4 s, and ACH_GWYN leads to room 93.
        Animator[] animators = null; int kills = beaten > 0 ? 1 : 0;
        Boot(35, () =>
        {
            var saved = Add<GameManager>(); saved.prevScene = prev; saved.bossCount = kills;
            saved.synBoss = (beaten & 1) > 0; saved.gwynBoss = (beaten & 2) > 0; saved.eyndBoss = (beaten & 4) > 0;
            Add<CanvasHandler>(); var crumble = Add<GodCrumble>();
            animators = new[] { crumble.synAnim = Add<Animator>(), crumble.gwynAnim = Add<Animator>(), crumble.eyndAnim = Add<Animator>() };
            crumble.endSceneHUB = AddExit<EndOfScene>(94); crumble.endSceneSky = AddExit<EndOfSceneBasic>(93);
        });
        // Stored achievements are cleared, so only ones earned in this run are checked.
        var manager = GameManager.manager; SteamUserStats.stored.Clear();
        bool[] flags = { manager.synBoss, manager.gwynBoss, manager.eyndBoss };
        // bossCount rises by one only when the previous room maps to a boss.
        Assert.Equal((true, kills + (boss < 0 ? 0 : 1)), (canHan.paused, manager.bossCount));
        for (int k = 0; k < 3; k++)
        {
            bool was = (beaten >> k & 1) > 0;
            // A boss's flag is set if it was just or already beaten; only earlier beaten bosses
            // get broken as their first trigger.
            Assert.Equal((k == boss || was, boss >= 0 && k != boss && was ? "broken" : null), (flags[k], animators[k].triggers.FirstOrDefault()));
        }
        Run(1.4f); if (boss >= 0) Assert.Equal("break", animators[boss].triggers.Last());
        // With no boss to count, no achievement is stored and the scene ends in room 35.
        Run(9); Assert.Equal((boss >= 0, next), (SteamUserStats.stored.Contains(achievement), Level));
    }

    [Fact]
    public void ToSky()
    {
        TimelineToSky timeline = null; Camera[] cameras = null; SpriteRenderer tile = null;
        Boot(36, () =>
        {
            PlayerLevel(); Add<CanvasHandler>();
            Camera.main.gameObject.AddComponent<CameraHandler>().cameras = cameras = new[] { Camera.main, AddCamera(), AddCamera(), AddCamera() };
            // 12 waypoints at 5 s each, with moveOnStart off so the timeline starts the path
            // itself.
            var path = Path(Make<BoxCollider>("t").gameObject, 12, 5); path.moveOnStart = false;
            timeline = path.gameObject.AddComponent<TimelineToSky>(); timeline.audioOne = Add<AudioSource>().gameObject.AddComponent<AudioFadeOut>();
            timeline.ascentSound = Add<AudioSource>(); timeline.ascentSound.enabled = false;
            var beams = Add<AnimGroupTiles>(); beams.tiles = new[] { tile = Add<SpriteRenderer>() }; timeline.lightBeams = new[] { beams };
            timeline.lights = NewObject(); timeline.symbol = NewObject(true); timeline.vignette = NewObject(); timeline.symbolStartSpeed = 10; timeline.endOfScene = AddExit<EndOfScene>(95).gameObject;
        });
        Assert.Equal((true, true, true, MoveState.stoppedWalking), (freezeMovement, canHan.paused, timeline.ascentSound.enabled, curState));
        // At start only the fourth camera is enabled.
        Assert.Equal(new[] { false, false, false, true }, cameras.Select(c => c.enabled));
        Run(2); Assert.True(timeline.transform.position.z > 0 && timeline.symbol.transform.forward != Vector3.forward);
        Assert.Equal(0, timeline.audioOne.GetComponent<AudioSource>().volume);
        // By 12.5 s the lights are on, the fourth camera has moved and the beam tile is opaque; 4
        // s later it has faded out.
        Run(10.5f); Assert.True(timeline.lights.activeSelf && cameras[3].transform.position != Vector3.zero && tile.color.a == 1);
        Run(4); Assert.Equal(0, tile.color.a);
        Run(31); Assert.True(timeline.vignette.activeSelf);
        // The room is still 36 at 53.5 s and changes to 95 by 56.5 s.
        Run(6); Assert.Equal(36, Level);
        Run(3); Assert.Equal(95, Level);
    }

    [Fact]
    public void FinalAscent()
    {
        TimelineFinalAscent timeline = null; DialogueHandler handler = null;
        Boot(37, () =>
        {
            Add<GameManager>(); Add<CanvasHandler>(); AddCamera(); handler = AddDialogueHandler();
            var exit = AddExit<EndOfSceneBasic>(96); timeline = exit.gameObject.AddComponent<TimelineFinalAscent>();
            // The main path ends at z 140 and the credits path at z 40.
            timeline.waypoints = Path(exit.gameObject, 15); timeline.creditWaypoints = Path(timeline.creditsLayer = new GameObject(), 5);
            timeline.dia = AddConversation(Away, "a"); timeline.rain = NewObject(true); timeline.thankYou = NewObject(true); timeline.text = Add<TextMesh>(); timeline.text.text = "Hi*yo";
            timeline.ksNames = NewObject(); timeline.diffModes = NewObject(); timeline.ksNameScreen = Add<Animator>();
        });
        Assert.True(canHan.paused && !timeline.thankYou.activeSelf && !timeline.creditsLayer.activeSelf);
        // The dialogue starts when the timeline is near z 90, before rain and credits change.
        RunUntil(() => handler.textBox.activeSelf); Assert.InRange(timeline.transform.position.z, 90, 91);
        Assert.False(timeline.rain.activeSelf || timeline.creditsLayer.activeSelf);
        RunUntil(() => timeline.creditsLayer.activeSelf); Assert.Equal(140, timeline.transform.position.z);
        RunUntil(() => timeline.thankYou.activeSelf); Assert.InRange(timeline.creditsLayer.transform.position.z, 40, 41);
        // The asterisk in the text is expected to turn into a line break, and the part after it to
        // appear later.
        Run(.7f); Assert.Equal("Hi\n", timeline.text.text);
        Run(25); Assert.True(timeline.ksNames.activeSelf && !timeline.thankYou.activeSelf && timeline.text.text == "Hi\nyo");
        Run(95); Assert.True(timeline.diffModes.activeSelf && GameManager.manager.unlockModes);
        // Reaching the difficulty modes has to leave exactly one file in persistent data.
        Assert.Single(System.IO.Directory.GetFiles(Application.persistentDataPath));
        Run(9); Assert.Equal(96, Level);
    }
}
