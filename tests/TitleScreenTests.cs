/*
 * Drives the title screen through the test host and engine: one helper writes a save from level 7
 * and then reboots the title in level 0, and another plays out the intro up to the main menu. Each
 * test then presses buttons or keys and runs simulated seconds, checking the selection, which
 * buttons are clickable, the saved state and level loads. Tests depend on this order: boot, reach
 * the main menu, then press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleScreenTests
{
    /// <summary>
    /// These are expression-bodied, so each use reads the instance present after the most recent
    /// boot rather than a cached one.
    /// </summary>
    static TitleScreen title => Levels.title;
    static GameManager gm => GameManager.manager;
    static bool Clickable(GameObject o) => o.GetComponent<Button>().interactable;

    // A save made in level 7, then a fresh run of the title screen.
    static void Saved(Action<GameManager> progress)
    {
        // Booting level 7 with a GameManager records scene 7 in the save;
        // SaveIsLoadedBackInAFreshRun checks that currentScene comes back as 7.
        Host.Boot(7, () => Levels.Make<GameManager>("GameManager"));
        progress(gm);
        gm.Save();
        // Set again before the level-0 boot so the fresh title run starts in its first-view state,
        // which MainMenu expects.
        TitleScreen.firstView = true;
        Engine.Boot(0);
        // One frame lets the new scene's start-up code run before the caller goes on.
        Engine.Frame();
    }

    // The intro animation ends, then a key press opens the main menu.
    static void MainMenu(Action<GameManager> progress = null)
    {
        TitleScreen.firstView = true;
        // With no progress the title boots straight away and no save is written.
        if (progress == null) Host.Boot(0); else Saved(progress);
        // The menu buttons must stay hidden until the intro ends.
        Assert.False(title.newGame.activeSelf);
        // The MoveNext message ends the intro; after one more second the press-any prompt must
        // hold the selection.
        Engine.SendMessage(title.gameObject, "MoveNext");
        Engine.Run(1);
        Assert.Equal(title.pressAny, Host.Selected);
        // Return opens the main menu, and the half second covers its transition before tests read
        // the selection.
        Host.Tap("Return");
        Engine.Run(0.5f);
    }

    [Theory]
    [InlineData(false, false, "New Game")]
    [InlineData(true, false, "Continue")]
    [InlineData(true, true, "New Game")]
    public void MainMenuSelectsContinueOnlyForAnUnfinishedSave(bool save, bool chiBoss, string selected)
    {
        // Traced cases: with no save, New Game is selected and Continue is not clickable. With a
        // save where chiBoss is false, Continue is selected. With chiBoss true, New Game is
        // selected even though Continue stays clickable.
        MainMenu(save ? g => g.chiBoss = chiBoss : null);
        Assert.Equal(selected, Host.Selected.name);
        Assert.Equal(save, Clickable(title.contGame));
        Assert.True(Clickable(title.newGame) && Clickable(title.exit));
    }

    [Fact]
    public void ModeChoiceUnlocksLivesOnlyWithASavedUnlock()
    {
        MainMenu(g => g.unlockModes = false);
        title.PressedNewGame();
        Engine.Run(0.5f);
        Assert.Equal(title.norm, Host.Selected);
        Assert.False(Clickable(title.lives));
        Assert.Null(title.lives.GetComponent<Image>().sprite);

        MainMenu(g => g.unlockModes = true);
        title.PressedNewGame();
        Engine.Run(0.5f);
        // Opening the mode panel makes the main-menu New Game button unclickable.
        Assert.True(Clickable(title.lives) && !Clickable(title.newGame));
        Assert.Equal(title.livesPic, title.lives.GetComponent<Image>().sprite);
    }

    [Theory]
    [InlineData(false, false, false, false)]
    [InlineData(true, false, false, true)]
    [InlineData(true, true, false, false)]
    [InlineData(true, false, true, true)]
    [InlineData(true, true, true, false)]
    public void OverwriteQuestionOnlyForAnUnfinishedRun(bool save, bool chiBoss, bool lives, bool asked)
    {
        // The question appears only when a save exists and chiBoss is false. The chosen mode is
        // stored in curPlaytype whether or not the question is asked, and the selection stays on
        // Norm whenever no question is shown.
        MainMenu(save ? g => { g.chiBoss = chiBoss; g.unlockModes = true; } : null);
        title.PressedNewGame();
        if (lives) title.PressedLives(); else title.PressedNormal();
        Engine.Frame();
        Assert.Equal(asked, title.areYouSure.activeSelf);
        Assert.Equal(asked ? "No" : "Norm", Host.Selected.name);
        Assert.Equal(lives ? GameManager.Playtype.lives : GameManager.Playtype.normal, gm.curPlaytype);
    }

    [Fact]
    public void YesStartsANewGameKeepingTheUnlockAndMode()
    {
        // Progress fields get nonzero values so the reset is visible; unlockModes is expected to
        // survive it.
        MainMenu(g => { g.bossCount = 2; g.gwynBoss = g.huskBoy = g.unlockModes = true; g.playerDeaths = 4; });
        title.PressedNewGame();
        title.PressedLives();
        title.PressedYes();
        // At 12.9 s the game is still in level 0, with both audio sources silenced and the fade-in
        // triggered; by 13.1 s level 1 has loaded.
        Engine.Run(12.9f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(0, title.birdAudio.volume);
        Assert.Equal(0, title.songAudio.volume);
        Assert.Contains("fade-in", title.greenScreen.triggers);
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(gm.bossCount == 0 && !gm.gwynBoss && !gm.huskBoy && gm.playerDeaths == 0);
        Assert.True(gm.unlockModes);
        Assert.Equal(GameManager.Playtype.lives, gm.curPlaytype);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoOrCancelClosesTheQuestionWithTheSavedMode(bool cancel)
    {
        // Backing out must restore the saved lives mode. The Cancel key moves the selection to
        // Continue, while the No button moves it to Norm.
        MainMenu(g => g.curPlaytype = GameManager.Playtype.lives);
        title.PressedNewGame();
        title.PressedNormal();
        if (cancel) Host.Tap("Cancel"); else title.PressedNo();
        Engine.Run(0.5f);
        Assert.False(title.areYouSure.activeSelf);
        Assert.Equal(cancel ? title.contGame : title.norm, Host.Selected);
        Assert.Equal(GameManager.Playtype.lives, gm.curPlaytype);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void ContinueLoadsTheSavedLevel()
    {
        // Registering level 7's factory gives the continued game a GameManager. The load happens
        // between 7.9 s and 8.1 s, and the saved bossCount survives it.
        Engine.levels[7] = () => Levels.Make<GameManager>("GameManager");
        MainMenu(g => g.bossCount = 1);
        title.PressedContinue();
        Engine.Run(7.9f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(7, Application.loadedLevel);
        Assert.Equal(1, gm.bossCount);
    }

    [Fact]
    public void ExitAsksAndBackKeysStepBack()
    {
        MainMenu();
        title.PressedNewGame();
        Engine.Run(0.5f);
        // Cancel from the mode panel hides it and puts the selection back on New Game.
        Host.Tap("Cancel");
        Engine.Run(0.5f);
        Assert.False(title.norm.activeSelf);
        Assert.Equal(title.newGame, Host.Selected);

        // Escape opens the quit dialog with No selected and the menu disabled, and nothing quits
        // until YesQuit.
        Host.Tap("Escape");
        Assert.True(title.saveQuit.activeSelf);
        Assert.Equal(title.noQuit, Host.Selected);
        Assert.False(Clickable(title.newGame));
        title.NoQuit();
        Engine.Run(0.5f);
        Assert.False(title.saveQuit.activeSelf);
        Assert.True(Clickable(title.newGame));
        Assert.False(Application.quitRequested);

        title.PressedExit();
        title.YesQuit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ButtonNamesPlayTriggersAndMoveTheSelectionInTheirMenuOnly()
    {
        MainMenu();
        // In the main menu, select and deselect on Exit give on then off, and the pointer moves
        // the selection to Exit. The pointer on Norm, a mode-panel button, changes nothing, and a
        // click on New Game only plays off.
        title.SelectButton("Exit");
        title.DeselectButton("Exit");
        title.ButtonPointer("Exit");
        title.ButtonPointer("Norm");
        title.ButtonPointerClick("New Game");
        Assert.Equal(new[] { "on", "off" }, title.exitAnim.triggers);
        Assert.Equal(title.exit, Host.Selected);
        Assert.Equal(new[] { "off" }, title.newGameAnim.triggers);

        title.PressedNewGame();
        // Once the mode panel is open, selecting the main-menu New Game is ignored, so newGameAnim
        // keeps its single trigger.
        title.SelectButton("Lives");
        title.SelectButton("New Game");
        title.ButtonPointer("Lives");
        Assert.Equal(new[] { "on" }, title.livesAnim.triggers);
        Assert.Single(title.newGameAnim.triggers);
        Assert.Equal(title.lives, Host.Selected);
    }

    [Fact]
    public void SaveIsLoadedBackInAFreshRun()
    {
        Host.Boot(7, () => Levels.Make<GameManager>("GameManager"));
        gm.Load();
        // A fresh boot has no save file yet.
        Assert.False(gm.fileExists);
        gm.curPlaytype = GameManager.Playtype.lives;
        gm.doorNumber = 3;
        gm.playerDeaths = 5;
        gm.eyndBoss = gm.huskGirl = gm.unlockModes = true;
        gm.Save();
        // Rebooting level 7 clears the in-memory playerDeaths to 0 until Load reads the file back,
        // with currentScene taken from the level that saved.
        Engine.Boot(7);
        Engine.Frame();
        Assert.Equal(0, gm.playerDeaths);
        gm.Load();
        Assert.True(gm.fileExists && gm.eyndBoss && gm.huskGirl && gm.unlockModes && !gm.synBoss);
        Assert.Equal((GameManager.Playtype.lives, 7, 3, 5), (gm.curPlaytype, gm.currentScene, gm.doorNumber, gm.playerDeaths));
    }
}
