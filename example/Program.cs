// The start: loads the title screen and plays it as a player would, then the intro until the boat
// sails, printing what happens at each step.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    static string Selected() => EventSystem.current.currentSelectedGameObject?.name ?? "nothing";

    static void Say(string line) => Console.WriteLine($"[{Time.time,6:0.00} s] {line}");

    public static void Main()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("save").FullName;
        Levels.Register();
        Engine.Boot(0);
        Engine.Frame();
        TitleScreen title = Levels.title;
        Say($"level {Application.loadedLevel} loaded: the title screen; the intro animation plays, New Game shown: {title.newGame.activeSelf}");

        Engine.SendMessage(title.gameObject, "MoveNext");
        Engine.Run(1f);
        Say($"intro animation ended (TitleScreenDone.MoveNext): 'press any button' shown, selected: {Selected()}");

        Input.Press("Return");
        Engine.Frame();
        Input.Release("Return");
        Engine.Run(1f);
        Say($"key pressed: main menu shown (New Game, Continue, Exit), selected: {Selected()}, " +
            $"Continue clickable: {title.contGame.GetComponent<UnityEngine.UI.Button>().interactable}");

        title.PressedNewGame();
        Engine.Run(0.5f);
        Say($"New Game: the mode choice shown (Normal, Lives), selected: {Selected()}, " +
            $"Lives clickable: {title.lives.GetComponent<UnityEngine.UI.Button>().interactable}");

        title.PressedNormal();
        Engine.Run(3f);
        Say($"Normal: the screen fades to green ({title.greenScreen.triggers[0]}), birds and song fade out (volume {title.birdAudio.volume:0.00})");
        while (Application.loadedLevel == 0) Engine.Frame();
        Engine.Frame();
        Say($"level {Application.loadedLevel} loaded: the intro; pausing blocked: {CanvasHandler.canHan.paused}");

        while (!Levels.intro.rain.activeSelf) Engine.Frame();
        Say($"god call playing: {Levels.intro.godCall.enabled}, thunder at volume {Levels.intro.thunderstorm.volume:0.00}, rain falls");
        Vector3 start = Levels.boat.position;
        while (Levels.boat.position == start) Engine.Frame();
        Say($"the boat sets off from {start}");
        for (int i = 0; i < 3; i++)
        {
            Engine.Run(2f);
            Say($"the boat moves: {Levels.boat.position}, the camera follows at {Camera.main.transform.position}");
        }
    }
}
