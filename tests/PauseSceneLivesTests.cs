/*
 * Exercises the pause menu, the scene-ending black screen and the nine-lives counter through the
 * test host. BuildLevel assembles a whole level by hand: game manager, player, five spawn doors, a
 * canvas holding every pause button and confirm panel, the lives display and a shared end-of-scene
 * object. Boot stores the lives mode and death count in static fields before loading, because
 * BuildLevel reads them when it has to create a GameManager. Boot also registers BuildLevel for
 * rooms 2 and 50, so scene changes into those rooms rebuild the same layout. Every build rebinds
 * the static fields, so they always point at the newest level's objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerState;
using static UnityEngine.Engine;
using static Xunit.Assert;

public class PauseSceneLivesTests
{
	static PauseScreen pause;
	static EndOfSceneBasic endScene;
	static LivesNine nine;
	static Transform[] doors;
	/// <summary>
	/// Filled by MenuButton with each button's name, animator and object, and emptied again on
	/// every build, so ButtonNamesPlayTriggersAndSelect only walks the current level's buttons.
	/// </summary>
	static System.Collections.Generic.List<(string, Animator, GameObject)> buttons;
	static bool lives;
	/// <summary>
	/// deaths seeds a newly created GameManager; loads counts BuildLevel calls, which lets a test
	/// detect duplicate scene loads.
	/// </summary>
	static int deaths, loads;
	static Vector3 PlayerPosition => ps.transform.position;
	static bool On(GameObject o) => o.activeSelf;
	static GameManager gm => GameManager.manager;
	static CanvasHandler canvas => CanvasHandler.canHan;
	static int level => Application.loadedLevel;

	/// <summary>
	/// The last argument is passed false for objects that must start hidden: the pause root, the
	/// confirm panels, the controls screen, game over and the black screen.
	/// </summary>
	static T Make<T>(string n, GameObject p = null, bool a = true) where T : Component, new() => Levels.Make<T>(n, p, a);

	static GameObject MenuButton(string n, GameObject p, out Animator a, out Button b)
	{
		b = Make<Button>(n, p);
		b.gameObject.AddComponent<RectTransform>();
		// The tuple is recorded before returning, and the animator is also handed back through the
		// out parameter so the pause screen gets the same instance the test inspects.
		buttons.Add((n, a = b.gameObject.AddComponent<Animator>(), b.gameObject));
		return b.gameObject;
	}

	static void BuildLevel()
	{
		loads++;
		buttons = new();
		// An existing GameManager is kept, so the playtype and death count are seeded only when
		// none exists yet.
		if (!gm)
		{
			var m = Make<GameManager>("GM");
			m.curPlaytype = (GameManager.Playtype)(lives ? 1 : 0);
			m.playerDeaths = deaths;
		}
		Host.PlayerLevel();
		doors = Enumerable.Range(0, 5).Select(i => new GameObject().transform).ToArray();
		// Door i sits at x = i*10+3, turned i*30 degrees about y, so door 1 is at (13,0,0) facing
		// 30 degrees, which BlackScreenChangesSceneWithTimeStopped checks.
		for (int i = 0; i < 5; i++) { doors[i].position = new Vector3(i * 10 + 3, 0, 0); doors[i].eulerAngles = new Vector3(0, i * 30, 0); }
		Camera.main.GetComponent<SceneManager>().spawnPoints = doors;

		var c = Make<CanvasHandler>("Canvas");
		var g = (c.pauseScreen = pause = Make<PauseScreen>("Pause", c.gameObject, false)).gameObject;
		pause.canvasGroup = g.AddComponent<CanvasGroup>();
		pause.cont = MenuButton("Continue", g, out pause.contAnim, out pause.contBut);
		pause.check = MenuButton("Checkpoint", g, out pause.cheAnim, out pause.checkBut);
		pause.controls = MenuButton("Controls", g, out pause.coAnim, out pause.controBut);
		pause.leaveDung = MenuButton("Dungeon", g, out pause.dungAnim, out pause.leaveBut);
		pause.exit = MenuButton("Exit", g, out pause.exitAnim, out pause.saveBut);
		var s = pause.areYouSure = Make<Image>("Sure", g, false).gameObject;
		pause.noAreSure = MenuButton("No", s, out pause.noAnim, out _);
		pause.yesAreSure = MenuButton("Yes", s, out pause.yesAnim, out _);
		s = pause.leaveSure = Make<Image>("Leave", g, false).gameObject;
		pause.noLeave = MenuButton("NoLeave", s, out pause.noLeaveAnim, out _);
		pause.yesLeave = MenuButton("YesLeave", s, out pause.yesLeaveAnim, out _);
		pause.controlsScreen = Make<Image>("Controls", g, false).gameObject;
		(pause.dungRect = pause.leaveDung.GetComponent<RectTransform>()).anchoredPosition = new Vector2(0, -1);
		pause.exitRect = pause.exit.GetComponent<RectTransform>();
		// These arrays decide which rooms get the leave-dungeon button and which door the player
		// returns to; LeaveDungeonRoomsAndDoors holds the expected pairs.
		pause.dashRooms = new[] { 10, 11 };
		pause.swordRooms = new[] { 20 };
		pause.bowRooms = new[] { 30 };

		g = (nine = Make<LivesNine>("Lives")).gameObject;
		nine.canvasGroup = g.AddComponent<CanvasGroup>();
		nine.numberImage = Make<Image>("Number", g);
		nine.numbers = Enumerable.Range(0, 10).Select(i => new Sprite()).ToArray();
		nine.firstSelected = Make<Button>("OK", nine.gameOver = Make<Image>("GameOver", g, false).gameObject).gameObject;
		// Only rooms 2 and 50 show the lives canvas; room 5 is the case that should keep it
		// hidden.
		nine.displayRooms = new[] { 2, 50 };
		pause.endScene = nine.endScene = endScene = Make<EndOfSceneBasic>("End");
		// One black-screen object is shared by the pause screen, the lives display and the end
		// scene.
		pause.blackScreen = nine.blackScreen = endScene.blackScreen = Make<Image>("Black", null, false).gameObject;
	}

	static void Boot(int n, bool l = false, int d = 0)
	{
		lives = l;
		deaths = d;
		// Rooms 2 and 50 are the targets of scene changes in these tests, so loading them runs
		// BuildLevel and bumps loads.
		levels[2] = levels[50] = BuildLevel;
		Host.Boot(n, BuildLevel);
	}

	[Fact]
	public void PauseFreezesAndContinueResumes()
	{
		Boot(5);
		// While canvas.paused is already set, the pause key is expected not to open the menu.
		canvas.paused = true;
		Host.Tap("Pause");
		False(On(pause.gameObject));
		canvas.paused = false;
		// Two rounds check that the menu can be reopened after Continue has closed it.
		for (int i = 0; i < 2; i++)
		{
			Host.Tap("Pause");
			True(On(pause.gameObject) && freezeMovement && PlayerDash.dash.dashPause && canvas.paused && Time.timeScale == 0);
			Equal(pause.cont, Host.Selected);
			pause.PressedContinue();
			// The menu is expected to close within 0.4 s, and only after that are movement, dash
			// pause and time restored.
			Run(0.4f);
			False(On(pause.gameObject) || freezeMovement || PlayerDash.dash.dashPause || canvas.paused);
			Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void CheckpointRespawns()
	{
		Boot(5);
		// Half a second of walking moves the player off door 0, so the respawn can be seen.
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		Input.SetAxis("Horizontal", 0);
		NotEqual(doors[0].position, PlayerPosition);
		Host.Tap("Pause");
		pause.PressedCheckpoint();
		Equal(doors[0].position, PlayerPosition);
		Equal(MoveState.spawn, curState);
		Run(0.4f);
		False(On(pause.gameObject));
	}

	[Fact]
	public void ButtonNamesPlayTriggersAndSelect()
	{
		Boot(5);
		foreach (var (n, a, o) in buttons)
		{
			pause.SelectButton(n);
			pause.DeselectButton(n);
			Equal(new[] { "on", "off" }, a.triggers);
			pause.ButtonPointer(n);
			Equal(o, Host.Selected);
		}
	}

	/// <summary>
	/// Rooms 10 and 11 map to door 3, room 20 to door 4, room 30 to door 2; room 5 has no
	/// leave-dungeon button, marked by -1.
	/// </summary>
	[Theory, InlineData(10, 3), InlineData(11, 3), InlineData(20, 4), InlineData(30, 2), InlineData(5, -1)]
	public void LeaveDungeonRoomsAndDoors(int room, int door)
	{
		Boot(room);
		Host.Tap("Pause");
		Equal(door >= 0, On(pause.leaveDung));
		// Without the leave button, the exit button is expected to take its anchored position, (0,
		// -1).
		Equal(door < 0, pause.exitRect.anchoredPosition.Equals(pause.dungRect.anchoredPosition));
		if (door < 0) return;
		pause.PressedLeaveDungeon();
		Equal(pause.yesLeave, Host.Selected);
		pause.PressedYesLeave();
		Run(1.5f);
		Equal(2, level);
		Equal(room, gm.prevScene);
		Equal(doors[door].position, PlayerPosition);
	}

	[Fact]
	public void SaveAndExit()
	{
		Boot(5);
		Host.Tap("Pause");
		pause.PressedSaveExit();
		True(On(pause.areYouSure) && Host.Selected == pause.yesAreSure);
		pause.PressedNoExit();
		True(!On(pause.areYouSure) && Host.Selected == pause.exit);
		pause.PressedSaveExit();
		pause.PressedYesExit();
		Run(1.5f);
		Equal(0, level);
		gm.Load();
		Equal(5, gm.currentScene);
	}

	[Fact]
	public void BackKeysCloseInnermostFirst()
	{
		Boot(10);
		Host.Tap("Pause");
		pause.PressedControls();
		True(On(pause.controlsScreen) && Host.Selected == pause.controlsScreen && !pause.contBut.interactable);
		pause.PressedSaveExit();
		pause.PressedLeaveDungeon();
		Host.Tap("Escape");
		True(!On(pause.leaveSure) && On(pause.areYouSure));
		Host.Tap("Backspace");
		True(!On(pause.areYouSure) && On(pause.controlsScreen));
		Host.Tap("joystick button 1");
		True(!On(pause.controlsScreen) && pause.saveBut.interactable && Host.Selected == pause.controls && On(pause.gameObject));
		Host.Tap("Pause");
		Run(0.4f);
		False(On(pause.gameObject));
	}

	[Fact]
	public void BlackScreenChangesSceneWithTimeStopped()
	{
		Boot(5);
		endScene.nextSceneNumber = 2;
		endScene.doorNumber = 1;
		// With time stopped, the fade still has to advance: level 5 remains at 0.5 s, and level 2
		// is loaded by 1.5 s.
		Time.timeScale = 0;
		endScene.CreateBlackScreen();
		Run(0.5f);
		Equal(5, level);
		Run(1);
		Equal(2, level);
		Equal(5, gm.prevScene);
		Equal(doors[1].position, PlayerPosition);
		Equal(doors[1].position, SceneManager.sm.curCheckpoint);
		Equal(30, ps.transform.eulerAngles.y, 2);

		var e = endScene;
		e.nextSceneNumber = 50;
		// Two calls in one frame and one in the next must still load room 50 only once, so loads
		// may rise by exactly one.
		int l = loads;
		e.ChangeScene();
		e.ChangeScene();
		Frame();
		e.ChangeScene();
		Frame();
		Equal(50, level);
		Equal(l + 1, loads);
	}

	[Theory, InlineData("Finish"), InlineData("FancyDoor")]
	public void FinishAndFancyDoorEndTheLevel(string tag)
	{
		Boot(5);
		// The trigger is 0.8 to the right of door 0, at x 3.8, so walking right from the spawn
		// reaches it within half a second.
		var x = Host.Make<EndOfScene>(tag, doors[0].position + Vector3.right * 0.8f, tag);
		x.gameObject.AddComponent<BoxCollider>();
		var r = x.gameObject.AddComponent<SpriteRenderer>();
		x.pressedSprite = new Sprite();
		x.blackScreen = Make<Image>("Black2", null, false).gameObject;
		x.nextSceneNumber = x.doorNumber = 2;
		Input.SetAxis("Horizontal", 1);
		Run(0.5f);
		// Finish swaps the sprite, sets the fading state and holds the player at the door;
		// FancyDoor freezes movement while the player keeps moving past x 3.3.
		True(tag == "Finish" ? r.sprite == x.pressedSprite && curState == MoveState.fading && PlayerPosition == doors[0].position
			: freezeMovement && ps.transform.Find("Thistle").position.x > 3.3f);
		Input.SetAxis("Horizontal", 0);
		Run(2.5f);
		Equal(2, level);
		// doorNumber 2 picks doors[2] in the new scene.
		Equal(doors[2].position, PlayerPosition);
	}

	[Theory, InlineData(5, 2), InlineData(50, 50)]
	public void NineLivesGameOver(int room, int next)
	{
		// 7 deaths leave 2 lives, so numbers[2] is shown; the second kill reaches zero and opens
		// game over with time stopped.
		Boot(room, true, 7);
		Equal(nine.numbers[2], nine.numberImage.sprite);
		ps.KillPlayer();
		Equal(nine.numbers[1], nine.numberImage.sprite);
		ps.KillPlayer();
		True(On(nine.gameOver) && freezeMovement && Time.timeScale == 0 && Host.Selected == nine.firstSelected);
		nine.PressedOk();
		Run(1.5f);
		// Room 5 sends the player to room 2 after OK, while room 50 reloads itself; either way
		// lives reset to 9 and the saved death count to 0.
		Equal(next, level);
		Equal(doors[0].position, PlayerPosition);
		Equal(nine.numbers[9], nine.numberImage.sprite);
		gm.Load();
		True(gm.fileExists && gm.playerDeaths == 0);
	}

	[Fact]
	public void NoLivesLeftAtLevelStartKeepsTimeStopped()
	{
		// 9 deaths at load leave no lives, so game over shows straight away and time stays
		// stopped.
		Boot(2, true, 9);
		True(On(nine.gameOver) && Time.timeScale == 0);
	}

	[Theory, InlineData(2, true, 1), InlineData(5, true, 0), InlineData(2, false, 1)]
	public void LivesCanvasModesAndRooms(int room, bool l, float alpha)
	{
		Boot(room, l);
		// 2.1 s lets the lives canvas settle to alpha 1 in a display room or 0 elsewhere.
		Run(2.1f);
		Equal(alpha, nine.canvasGroup.alpha, 2);
		ps.KillPlayer();
		// Outside lives mode, no number sprite is set and deaths are not counted.
		Equal(l ? nine.numbers[8] : null, nine.numberImage.sprite);
		Equal(l ? 1 : 0, gm.playerDeaths);
	}
}
