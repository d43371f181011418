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
    static Vector3 X = new Vector3(9, 9, 9);
    static T M<T>() where T : Component, new() => Levels.Make<T>("o");
    static Camera Cam() => Make<Camera>("c", default, "MainCamera");
    static int L => Application.loadedLevel;
    static void R(float s) => Engine.Run(s);
    static void F() => Engine.Frame();
    static void U(System.Func<bool> c) { for (int i = 0; i++ < 9999 && !c();) F(); }
    static GameObject G(bool on = false) { var g = new GameObject(); g.SetActive(on); return g; }
    static DialogueHandler DH() { var d = M<DialogueHandler>(); d.textBox = G(); d.text = M<Text>(); return d; }
    static DialogueCol Col(Vector3 p, params string[] l) { var c = Make<BoxCollider>("c", p).gameObject.AddComponent<DialogueCol>(); c.lines = l; return c; }
    static T Eos<T>(int next) where T : EndOfSceneBasic, new()
    {
        var e = M<T>(); e.nextSceneNumber = next; e.blackScreen = Levels.Make<Image>("b", null, false).gameObject;
        Engine.levels.TryAdd(next, () => { }); return e;
    }
    static WaypointSystem Path(GameObject o, int n, float dt = 1)
    {
        var w = o.AddComponent<WaypointSystem>();
        for (int k = 0; k < n; k++) { var p = new GameObject().transform; p.position = new Vector3(0, 0, k * 10); w.waypoints.Add(new Waypoint(p, dt)); }
        return w;
    }

    [Fact]
    public void Dialogue()
    {
        DialogueHandler d = null;
        Boot(30, () => { PlayerLevel(); d = DH(); Col(default, "a", "b"); });
        Assert.Equal((true, true, 0, "a"), (d.textBox.activeSelf, freezeMovement, d.currentLine, d.text.text));
        Tap("Submit"); Assert.Equal((1, "b"), (d.currentLine, d.text.text));
        Tap("Submit"); Assert.Equal((true, false, false), (d.diaEnded, d.textBox.activeSelf, freezeMovement));
    }

    [Fact]
    public void Intro()
    {
        Boot(1, () => { Levels.Intro(); Make<BoxCollider>("l", new Vector3(5, 0, 20)).gameObject.AddComponent<LockNoPlayCam>(); });
        var i = Levels.intro; var c = Camera.main.transform; var b = Levels.boat;
        Assert.True(canHan.paused && i.godCall.enabled && i.darkGreen.color.a == 1);
        R(9); Assert.Equal(2, i.fearNot.color.a + i.quote.color.a);
        R(10); Assert.True(i.rain.activeSelf && i.fearNot.color.a + i.quote.color.a == 0);
        R(2.5f); Assert.Equal((.2f, 1f), (i.thunderstorm.volume, i.northEurope.color.a));
        R(5); Assert.Equal((0f, Vector3.zero), (i.northEurope.color.a + i.darkGreen.color.a, b.position));
        R(6); Assert.True(b.position.z > 0 && c.position == b.position + new Vector3(0, 10, -10));
        R(20); Assert.Equal(40, b.position.z);
        Assert.InRange(c.position.z, 9, 10.1f);
    }

    [Theory, InlineData(0), InlineData(1), InlineData(2)]
    public void Husk(int w)
    {
        var hs = new Husks[3];
        Boot(31, () =>
        {
            PlayerLevel(); DH();
            for (int k = 0; k < 3; k++)
            {
                var h = hs[k] = M<Husks>(); h.first = k == 0; h.girl = k == 1; h.boy = k == 2;
                h.anim = h.gameObject.AddComponent<Animator>(); h.convo = Col(X * (k + 1), "hi").gameObject;
            }
        });
        var g = GameManager.manager; g.huskFirst = w == 0; g.huskGirl = w == 1; g.huskBoy = w == 2;
        Application.LoadLevel(31); F(); F();
        for (int k = 0; k < 3; k++)
            Assert.Equal((k != w, k == w ? "husk-gone" : null), (hs[k].convo.activeSelf, hs[k].anim.state));
        hs[(w + 1) % 3].convo.GetComponent<DialogueCol>().StartShowDialogue();
        Tap("Submit");
        Assert.True(g.huskFirst && g.huskGirl && g.huskBoy);
    }

    [Fact]
    public void Gwyn()
    {
        GwynBeast b = null; DashBossLevel d = null; GameObject s = null;
        Engine.levels[33] = () =>
        {
            PlayerLevel(); d = M<DashBossLevel>(); d.endScene = Eos<EndOfScene>(92);
            s = Make<BoxCollider>("b", X).gameObject; s.AddComponent<GwynDamage>().boss = d;
        };
        Boot(32, () =>
        {
            PlayerLevel(); DH(); b = M<Animator>().gameObject.AddComponent<GwynBeast>(); b.eosToBoss = Eos<EndOfScene>(33);
            b.endSceneSpiral = G(true); b.godCall = M<AudioSource>(); b.whiteFlash = G(); b.colorScreens = M<RectTransform>();
            b.convoStarter = Col(default, "a", "b", "c").gameObject; b.bossAnimDialogueNum = 1;
        });
        Assert.Equal((true, false, false), (b.convoStarter.activeSelf, b.endSceneSpiral.activeSelf, b.whiteFlash.activeSelf));
        Tap("Submit"); Assert.True(b.whiteFlash.activeSelf);
        R(1.5f); Assert.Equal("fade", Assert.Single(b.GetComponent<Animator>().triggers));
        Tap("Submit"); Tap("Submit"); R(1.1f);
        Assert.Equal(33, L);
        for (int k = 0; k < 3; k++)
        {
            Assert.False(d.endScene.blackScreen.activeSelf);
            s.transform.position = default; F(); F(); s.transform.position = X; F();
        }
        R(1.1f); Assert.Equal(92, L);
        GameManager.manager.gwynBoss = true;
        Application.LoadLevel(32); F(); F();
        Assert.Equal((false, true), (b.convoStarter.activeSelf, b.endSceneSpiral.activeSelf));
    }

    [Fact]
    public void Jessuh()
    {
        JessuhFlash j = null; DialogueHandler d = null;
        Boot(34, () =>
        {
            PlayerLevel(); d = DH(); Col(default, "a");
            j = M<JessuhFlash>(); j.whiteFlash = G(); j.jessuh = G(true); j.thistleReacts = Col(X, "r", "s");
        });
        Tap("Submit"); Assert.True(j.whiteFlash.activeSelf && freezeMovement && j.jessuh.activeSelf);
        R(1); Assert.False(j.jessuh.activeSelf || d.textBox.activeSelf);
        R(1.5f); Assert.Equal(("r", false), (d.text.text, d.diaEnded));
        Tap("Submit"); Tap("Submit"); R(3);
        Assert.False(d.textBox.activeSelf);
    }

    // beaten: bits syn 1, gwyn 2, eynd 4; boss: 0 syn, 1 gwyn, 2 eynd
    [Theory]
    [InlineData(14, 1, 1, 93, "ACH_GWYN")]
    [InlineData(26, 2, 0, 94, "ACH_EYND")]
    [InlineData(35, 0, 2, 93, "ACH_SYN")]
    [InlineData(7, -1, 7, 35, "ACH_GWYN")]
    public void Crumble(int prev, int boss, int beaten, int next, string ach)
    {
        Animator[] a = null; int n = beaten > 0 ? 1 : 0;
        Boot(35, () =>
        {
            var g = M<GameManager>(); g.prevScene = prev; g.bossCount = n;
            g.synBoss = (beaten & 1) > 0; g.gwynBoss = (beaten & 2) > 0; g.eyndBoss = (beaten & 4) > 0;
            M<CanvasHandler>(); var c = M<GodCrumble>();
            a = new[] { c.synAnim = M<Animator>(), c.gwynAnim = M<Animator>(), c.eyndAnim = M<Animator>() };
            c.endSceneHUB = Eos<EndOfScene>(94); c.endSceneSky = Eos<EndOfSceneBasic>(93);
        });
        var m = GameManager.manager; SteamUserStats.stored.Clear();
        bool[] f = { m.synBoss, m.gwynBoss, m.eyndBoss };
        Assert.Equal((true, n + (boss < 0 ? 0 : 1)), (canHan.paused, m.bossCount));
        for (int k = 0; k < 3; k++)
        {
            bool was = (beaten >> k & 1) > 0;
            Assert.Equal((k == boss || was, boss >= 0 && k != boss && was ? "broken" : null), (f[k], a[k].triggers.FirstOrDefault()));
        }
        R(1.4f); if (boss >= 0) Assert.Equal("break", a[boss].triggers.Last());
        R(9); Assert.Equal((boss >= 0, next), (SteamUserStats.stored.Contains(ach), L));
    }

    [Fact]
    public void ToSky()
    {
        TimelineToSky t = null; Camera[] cs = null; SpriteRenderer tile = null;
        Boot(36, () =>
        {
            PlayerLevel(); M<CanvasHandler>();
            Camera.main.gameObject.AddComponent<CameraHandler>().cameras = cs = new[] { Camera.main, Cam(), Cam(), Cam() };
            var w = Path(Make<BoxCollider>("t").gameObject, 12, 5); w.moveOnStart = false;
            t = w.gameObject.AddComponent<TimelineToSky>(); t.audioOne = M<AudioSource>().gameObject.AddComponent<AudioFadeOut>();
            t.ascentSound = M<AudioSource>(); t.ascentSound.enabled = false;
            var l = M<AnimGroupTiles>(); l.tiles = new[] { tile = M<SpriteRenderer>() }; t.lightBeams = new[] { l };
            t.lights = G(); t.symbol = G(true); t.vignette = G(); t.symbolStartSpeed = 10; t.endOfScene = Eos<EndOfScene>(95).gameObject;
        });
        Assert.Equal((true, true, true, MoveState.stoppedWalking), (freezeMovement, canHan.paused, t.ascentSound.enabled, curState));
        Assert.Equal(new[] { false, false, false, true }, cs.Select(c => c.enabled));
        R(2); Assert.True(t.transform.position.z > 0 && t.symbol.transform.forward != Vector3.forward);
        Assert.Equal(0, t.audioOne.GetComponent<AudioSource>().volume);
        R(10.5f); Assert.True(t.lights.activeSelf && cs[3].transform.position != Vector3.zero && tile.color.a == 1);
        R(4); Assert.Equal(0, tile.color.a);
        R(31); Assert.True(t.vignette.activeSelf);
        R(6); Assert.Equal(36, L);
        R(3); Assert.Equal(95, L);
    }

    [Fact]
    public void FinalAscent()
    {
        TimelineFinalAscent t = null; DialogueHandler d = null;
        Boot(37, () =>
        {
            M<GameManager>(); M<CanvasHandler>(); Cam(); d = DH();
            var e = Eos<EndOfSceneBasic>(96); t = e.gameObject.AddComponent<TimelineFinalAscent>();
            t.waypoints = Path(e.gameObject, 15); t.creditWaypoints = Path(t.creditsLayer = new GameObject(), 5);
            t.dia = Col(X, "a"); t.rain = G(true); t.thankYou = G(true); t.text = M<TextMesh>(); t.text.text = "Hi*yo";
            t.ksNames = G(); t.diffModes = G(); t.ksNameScreen = M<Animator>();
        });
        Assert.True(canHan.paused && !t.thankYou.activeSelf && !t.creditsLayer.activeSelf);
        U(() => d.textBox.activeSelf); Assert.InRange(t.transform.position.z, 90, 91);
        Assert.False(t.rain.activeSelf || t.creditsLayer.activeSelf);
        U(() => t.creditsLayer.activeSelf); Assert.Equal(140, t.transform.position.z);
        U(() => t.thankYou.activeSelf); Assert.InRange(t.creditsLayer.transform.position.z, 40, 41);
        R(.7f); Assert.Equal("Hi\n", t.text.text);
        R(25); Assert.True(t.ksNames.activeSelf && !t.thankYou.activeSelf && t.text.text == "Hi\nyo");
        R(95); Assert.True(t.diffModes.activeSelf && GameManager.manager.unlockModes);
        Assert.Single(System.IO.Directory.GetFiles(Application.persistentDataPath));
        R(9); Assert.Equal(96, L);
    }
}
