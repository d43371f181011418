using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerState;
using static UnityEngine.Engine;
using static Xunit.Assert;

public class PauseSceneLivesTests
{
	static PauseScreen P;
	static EndOfSceneBasic E;
	static LivesNine N;
	static Transform[] D;
	static System.Collections.Generic.List<(string, Animator, GameObject)> Bs;
	static bool lives;
	static int deaths, loads;
	static Vector3 Pos => ps.transform.position;
	static bool On(GameObject o) => o.activeSelf;
	static GameManager G => GameManager.manager;
	static CanvasHandler C => CanvasHandler.canHan;
	static int Lvl => Application.loadedLevel;

	static T M<T>(string n, GameObject p = null, bool a = true) where T : Component, new() => Levels.Make<T>(n, p, a);

	static GameObject B(string n, GameObject p, out Animator a, out Button b)
	{
		b = M<Button>(n, p);
		b.gameObject.AddComponent<RectTransform>();
		Bs.Add((n, a = b.gameObject.AddComponent<Animator>(), b.gameObject));
		return b.gameObject;
	}

	static void Lv()
	{
		loads++;
		Bs = new();
		if (!G)
		{
			var m = M<GameManager>("GM");
			m.curPlaytype = (GameManager.Playtype)(lives ? 1 : 0);
			m.playerDeaths = deaths;
		}
		Host.PlayerLevel();
		D = Enumerable.Range(0, 5).Select(i => new GameObject().transform).ToArray();
		for (int i = 0; i < 5; i++) { D[i].position = new Vector3(i * 10 + 3, 0, 0); D[i].eulerAngles = new Vector3(0, i * 30, 0); }
		Camera.main.GetComponent<SceneManager>().spawnPoints = D;

		var c = M<CanvasHandler>("Canvas");
		var g = (c.pauseScreen = P = M<PauseScreen>("Pause", c.gameObject, false)).gameObject;
		P.canvasGroup = g.AddComponent<CanvasGroup>();
		P.cont = B("Continue", g, out P.contAnim, out P.contBut);
		P.check = B("Checkpoint", g, out P.cheAnim, out P.checkBut);
		P.controls = B("Controls", g, out P.coAnim, out P.controBut);
		P.leaveDung = B("Dungeon", g, out P.dungAnim, out P.leaveBut);
		P.exit = B("Exit", g, out P.exitAnim, out P.saveBut);
		var s = P.areYouSure = M<Image>("Sure", g, false).gameObject;
		P.noAreSure = B("No", s, out P.noAnim, out _);
		P.yesAreSure = B("Yes", s, out P.yesAnim, out _);
		s = P.leaveSure = M<Image>("Leave", g, false).gameObject;
		P.noLeave = B("NoLeave", s, out P.noLeaveAnim, out _);
		P.yesLeave = B("YesLeave", s, out P.yesLeaveAnim, out _);
		P.controlsScreen = M<Image>("Controls", g, false).gameObject;
		(P.dungRect = P.leaveDung.GetComponent<RectTransform>()).anchoredPosition = new Vector2(0, -1);
		P.exitRect = P.exit.GetComponent<RectTransform>();
		P.dashRooms = new[] { 10, 11 };
		P.swordRooms = new[] { 20 };
		P.bowRooms = new[] { 30 };

		g = (N = M<LivesNine>("Lives")).gameObject;
		N.canvasGroup = g.AddComponent<CanvasGroup>();
		N.numberImage = M<Image>("Number", g);
		N.numbers = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
		N.firstSelected = M<Button>("OK", N.gameOver = M<Image>("GameOver", g, false).gameObject).gameObject;
		N.displayRooms = new[] { 2, 50 };
		P.endScene = N.endScene = E = M<EndOfSceneBasic>("End");
		P.blackScreen = N.blackScreen = E.blackScreen = M<Image>("Black", null, false).gameObject;
	}

	static void Boot(int n, bool l = false, int d = 0)
	{
		lives = l;
		deaths = d;
		levels[2] = levels[50] = Lv;
		Host.Boot(n, Lv);
	}

	[Fact]
	public void PauseFreezesAndContinueResumes()
	{
		Boot(5);
		C.paused = true;
		Host.Tap("Pause");
		False(On(P.gameObject));
		C.paused = false;
		for (int i = 0; i < 2; i++)
		{
			Host.Tap("Pause");
			True(On(P.gameObject) && freezeMovement && PlayerDash.dash.dashPause && C.paused && Time.timeScale == 0);
			P.PressedContinue();
			Run(0.4f);
			False(On(P.gameObject) || freezeMovement || PlayerDash.dash.dashPause || C.paused);
			Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void CheckpointRespawns()
	{
		Boot(5);
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		Input.SetAxis("Horizontal", 0);
		NotEqual(D[0].position, Pos);
		Host.Tap("Pause");
		P.PressedCheckpoint();
		Equal(D[0].position, Pos);
		Equal(MoveState.spawn, curState);
		Run(0.4f);
		False(On(P.gameObject));
	}

	[Fact]
	public void ButtonNamesPlayTriggersAndSelect()
	{
		Boot(5);
		foreach (var (n, a, o) in Bs)
		{
			P.SelectButton(n);
			P.DeselectButton(n);
			Equal(new[] { "on", "off" }, a.triggers);
			P.ButtonPointer(n);
			Equal(o, Host.Selected);
		}
	}

	[Theory, InlineData(10, 3), InlineData(11, 3), InlineData(20, 4), InlineData(30, 2), InlineData(5, -1)]
	public void LeaveDungeonRoomsAndDoors(int room, int door)
	{
		Boot(room);
		Host.Tap("Pause");
		Equal(door >= 0, On(P.leaveDung));
		Equal(door < 0, P.exitRect.anchoredPosition.Equals(P.dungRect.anchoredPosition));
		if (door < 0) return;
		P.PressedLeaveDungeon();
		Equal(P.yesLeave, Host.Selected);
		P.PressedYesLeave();
		Run(1.5f);
		Equal(2, Lvl);
		Equal(room, G.prevScene);
		Equal(D[door].position, Pos);
	}

	[Fact]
	public void SaveAndExit()
	{
		Boot(5);
		Host.Tap("Pause");
		P.PressedSaveExit();
		True(On(P.areYouSure) && Host.Selected == P.yesAreSure);
		P.PressedNoExit();
		True(!On(P.areYouSure) && Host.Selected == P.exit);
		P.PressedSaveExit();
		P.PressedYesExit();
		Run(1.5f);
		Equal(0, Lvl);
		G.Load();
		Equal(5, G.currentScene);
	}

	[Fact]
	public void BackKeysCloseInnermostFirst()
	{
		Boot(10);
		Host.Tap("Pause");
		P.PressedControls();
		True(On(P.controlsScreen) && Host.Selected == P.controlsScreen && !P.contBut.interactable);
		P.PressedSaveExit();
		P.PressedLeaveDungeon();
		Host.Tap("Escape");
		True(!On(P.leaveSure) && On(P.areYouSure));
		Host.Tap("Backspace");
		True(!On(P.areYouSure) && On(P.controlsScreen));
		Host.Tap("joystick button 1");
		True(!On(P.controlsScreen) && P.saveBut.interactable && Host.Selected == P.controls && On(P.gameObject));
		Host.Tap("Pause");
		Run(0.4f);
		False(On(P.gameObject));
	}

	[Fact]
	public void BlackScreenChangesSceneWithTimeStopped()
	{
		Boot(5);
		E.nextSceneNumber = 2;
		E.doorNumber = 1;
		Time.timeScale = 0;
		E.CreateBlackScreen();
		Run(0.5f);
		Equal(5, Lvl);
		Run(1);
		Equal(2, Lvl);
		Equal(5, G.prevScene);
		Equal(D[1].position, Pos);
		Equal(D[1].position, SceneManager.sm.curCheckpoint);
		Equal(30, ps.transform.eulerAngles.y, 2);

		var e = E;
		e.nextSceneNumber = 50;
		int l = loads;
		e.ChangeScene();
		e.ChangeScene();
		Frame();
		e.ChangeScene();
		Frame();
		Equal(50, Lvl);
		Equal(l + 1, loads);
	}

	[Theory, InlineData("Finish"), InlineData("FancyDoor")]
	public void FinishAndFancyDoorEndTheLevel(string tag)
	{
		Boot(5);
		var x = Host.Make<EndOfScene>(tag, D[0].position + Vector3.right * 0.8f, tag);
		x.gameObject.AddComponent<BoxCollider>();
		var r = x.gameObject.AddComponent<SpriteRenderer>();
		x.pressedSprite = new Sprite();
		x.blackScreen = M<Image>("Black2", null, false).gameObject;
		x.nextSceneNumber = x.doorNumber = 2;
		Run(0.5f);
		True(tag == "Finish" ? r.sprite == x.pressedSprite && curState == MoveState.fading
			: freezeMovement && ps.transform.Find("Thistle").position.x > 3.3f);
		Run(2.5f);
		Equal(2, Lvl);
		Equal(D[2].position, Pos);
	}

	[Theory, InlineData(5, 2), InlineData(50, 50)]
	public void NineLivesGameOver(int room, int next)
	{
		Boot(room, true, 7);
		Equal(N.numbers[2], N.numberImage.sprite);
		ps.KillPlayer();
		Equal(N.numbers[1], N.numberImage.sprite);
		ps.KillPlayer();
		True(On(N.gameOver) && freezeMovement && Time.timeScale == 0 && Host.Selected == N.firstSelected);
		N.PressedOk();
		Run(1.5f);
		Equal(next, Lvl);
		Equal(D[0].position, Pos);
		Equal(N.numbers[9], N.numberImage.sprite);
		G.Load();
		True(G.fileExists && G.playerDeaths == 0);
	}

	[Theory, InlineData(2, true, 1), InlineData(5, true, 0), InlineData(2, false, 1)]
	public void LivesCanvasModesAndRooms(int room, bool l, float alpha)
	{
		Boot(room, l);
		Run(2.1f);
		Equal(alpha, N.canvasGroup.alpha, 2);
		ps.KillPlayer();
		Equal(l ? N.numbers[8] : null, N.numberImage.sprite);
		Equal(l ? 1 : 0, G.playerDeaths);
	}
}
