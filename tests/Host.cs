// What the tests start from: the example's levels, a save folder of the test's own, and a level
// with the game's player in it, built as the game's scenes hold them.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Host
{
    // Boots level, with build registered for it when given, and runs its first frame.
    public static void Boot(int level, Action build = null)
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("test").FullName;
        Levels.Register();
        if (build != null) Engine.levels[level] = build;
        Engine.Boot(level);
        Engine.Frame();
    }

    public static void Tap(string button)
    {
        Input.Press(button);
        Engine.Frame();
        Input.Release(button);
        Engine.Frame();
    }

    public static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    public static T Make<T>(string name, Vector3 position = default, string tag = "Untagged") where T : Component, new()
    {
        T c = Levels.Make<T>(name);
        c.transform.position = position;
        c.tag = tag;
        return c;
    }

    // The game's player at the spawn point of door 0 (the origin), with its follower and the main
    // camera holding the SceneManager.
    public static void PlayerLevel()
    {
        if (!GameManager.manager) Levels.Make<GameManager>("GameManager");
        Levels.Make<EventSystem>("EventSystem");
        SceneManager scene = Make<Camera>("Main Camera", new Vector3(0, 10, -10), "MainCamera").gameObject.AddComponent<SceneManager>();
        scene.spawnPoints = new[] { new GameObject("Door 0").transform };

        GameObject player = Make<PlayerMovement>("Player", new Vector3(0, 0, -50), "Player").gameObject;
        player.AddComponent<PlayerState>();
        player.AddComponent<TrailRenderer>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerSound>();
        GameObject effects = Levels.Make<Animator>("Effects", player).gameObject;
        effects.AddComponent<PlayerEffects>();
        GameObject thistle = Levels.Make<SpriteRenderer>("Thistle", player).gameObject;
        thistle.AddComponent<Animator>();
        thistle.AddComponent<PlayerAnimator>();
        PlayerDash dash = player.AddComponent<PlayerDash>();
        dash.effects = effects;
        dash.thistleSprite = thistle;
        dash.soundFX = Levels.Make<AudioSource>("Dash Sound", player);
        PlayerBow bow = player.AddComponent<PlayerBow>();
        bow.effects = effects;
        bow.arrow = Make<BoxCollider>("Arrow", new Vector3(0, -100, 0), "Arrow").gameObject;
        bow.arrowSerrated = Make<BoxCollider>("Serrated Arrow", new Vector3(0, -100, 0), "Arrow").gameObject;
        bow.soundFX = Levels.Make<AudioSource>("Bow Sound", player);
        bow.serratedSoundFX = Levels.Make<AudioSource>("Serrated Sound", player);
        player.AddComponent<PlayerSword>();
        Make<PlayerFollower>("Player Follower", default, "PlayerCollider").gameObject.AddComponent<BoxCollider>();
    }
}
