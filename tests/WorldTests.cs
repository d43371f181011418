/*
 * Builds small level-2 scenes in the test host and checks world behaviours over simulated seconds:
 * platform spawners, waypoint movers, orbits, catchers that switch enemies on, sound triggers, a
 * light switch and sprite effects. Objects are placed on the x axis, with an optional z, and
 * vectors are compared within 0.1. Platform clones are found by the "Plat" tag and a name ending
 * in ")", which leaves out the template named "Platform".
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlatformType = PlatformMoving.PlatformType;
using SwitchCol = PlaySound.SwitchCol;
using Direction = OrbitCircles.Direction;
using Switch = LightSwitch.Switch;

public class WorldTests
{
	static T Add<T>(string n, float x = 0, string tag = "Untagged") where T : Component, new() => Host.Make<T>(n, At(x), tag);
	static Vector3 At(float x, float z = 0) => new Vector3(x, 0, z);
	/// <summary>
	/// Each point is a separate object named "Platform B Point"; the spawner takes the one parented
	/// to it as its end point.
	/// </summary>
	static Transform Point(float x, float z = 0) => Host.Make<Animator>("Platform B Point", At(x, z)).transform;
	static void Run(float s) => Engine.Run(s);
	static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < .1f, $"{e} {a}");
	static GameObject[] Clones => GameObject.FindGameObjectsWithTag("Plat").Where(o => o.name.EndsWith(")")).ToArray();

	/// <summary>
	/// The spawner sits at the origin with its end point at x 4, the template waits at x −9, and
	/// one platform is made per second.
	/// </summary>
	static void BootPlatforms(PlatformType type, float time) => Host.Boot(2, () =>
	{
		var spawner = Add<PlatformMoving>("Spawner");
		spawner.platformType = type; spawner.movementTime = time; spawner.creationRate = 1;
		Point(4).parent = spawner.transform;
		spawner.platform = Add<PlatformDirection>("Platform", -9, "Plat").transform;
	});

	[Fact]
	public void PlatformBackAndForth()
	{
		// With a movement time of 2, the clone is at x 2 heading +0.04 after 1 s, and back at x 2
		// heading −0.04 after 3 s.
		BootPlatforms(PlatformType.backAndForth, 2);
		var clone = Clones.Single().GetComponent<PlatformDirection>();
		foreach (float step in new[] { .04f, -.04f })
		{
			Run(step > 0 ? 1 : 2);
			Near(At(2), clone.transform.position);
			Near(At(step), clone.direction);
		}
		// Back-and-forth never makes a second clone.
		Assert.Single(Clones);
	}

	[Fact]
	public void PlatformsOneDirection()
	{
		BootPlatforms(PlatformType.oneDirection, 1.5f);
		// With 1.5 s trips and one spawn per second, there are 2 clones at 1.2 s (made at 0 and
		// 1), 1 at 1.7 s once the first has finished, and 2 again at 2.2 s.
		Assert.Equal(new[] { 2, 1, 2 }, new[] { 1.2f, .5f, .5f }.Select(t => { Run(t); return Clones.Length; }));
	}

	static WaypointSystem BootPath(bool loop = false, bool onStart = true)
	{
		WaypointSystem path = null;
		Host.Boot(2, () =>
		{
			path = Add<WaypointSystem>("Mover", 9);
			// A mover that does not start on its own also keeps its rotation, which the by-hand
			// test relies on to face forward.
			path.loop = loop; path.moveOnStart = onStart; path.dontRotate = !onStart;
			// The path runs (0,0), (2,0), (2,−2), and the mover starts away from it at x 9.
			foreach (Transform point in new[] { Point(0), Point(2), Point(2, -2) }) path.waypoints.Add(new Waypoint(point, 1));
		});
		return path;
	}

	[Theory]
	[InlineData(false, 2, -2)]
	[InlineData(true, 1.1f, 0)]
	public void WaypointPath(bool loop, float x, float z)
	{
		var mover = BootPath(loop).transform;
		// After 1.6 s the mover is on the second leg at (2, −1.1), facing −z. Two seconds later a
		// non-looping mover has stopped at the last point, while a looping one is heading back, at
		// (1.1, 0).
		Run(1.6f);
		Near(At(2, -1.1f), mover.position);
		Near(At(0, -1), mover.forward);
		Run(2);
		Near(At(x, z), mover.position);
	}

	[Fact]
	public void WaypointsByHandStopAndStartOver()
	{
		var path = BootPath(false, false);
		var mover = path.transform;
		// Each round: the idle mover waits at the first point. The first round moves for 0.5 s,
		// reaching x 1.04, and later rounds reach the end. Disabling the path freezes it, facing
		// +z throughout, and re-enabling it starts again from the origin.
		for (int i = 0; i < 3; i++)
		{
			Run(1);
			Near(At(0), mover.position);
			path.StartMoving();
			Run(i > 0 ? 3 : .5f);
			path.enabled = false;
			Run(1);
			Near(i > 0 ? At(2, -2) : At(1.04f), mover.position);
			Near(Vector3.forward, mover.forward);
			path.enabled = true;
		}
	}

	[Theory]
	[InlineData(Direction.clockwise, 1)]
	[InlineData(Direction.counterClock, -1)]
	public void Orbits(Direction direction, float y)
	{
		OrbitCircles centre = null;
		Orbit moon = null;
		Host.Boot(2, () =>
		{
			(centre = Add<OrbitCircles>("Centre", 5)).curDir = direction;
			moon = Add<Orbit>("Moon", 6);
			// The moon starts 1 unit from the centre and turns at 90 per second, so in about a
			// second it makes a quarter turn to (5, 0, −y).
			moon.orbitAround = centre.gameObject; moon.speed = 90; moon.dir = Vector3.up * y;
		});
		Run(.98f);
		Assert.Equal(Vector3.up * y, centre.curDirValue);
		Near(At(5, -y), moon.transform.position);
	}

	[Theory]
	[InlineData("ArrowStick")]
	[InlineData("BowBeam")]
	[InlineData("Enemy")]
	[InlineData("BowCircles")]
	[InlineData("Cross")]
	public void Catcher(string tag)
	{
		BoxCollider box = null;
		GameObject crate = null, cross = null;
		TurnOn turnOn = null;
		Host.Boot(2, () =>
		{
			Add<EnemyRespawn>("Respawn");
			(box = Add<BoxCollider>("Catcher")).size = new Vector3(4, 4, 4);
			box.gameObject.AddComponent<TurnOnCatcher>();
			crate = Add<BoxCollider>("Crate", 30, "ArrowStick").gameObject;
			var thing = Add<BoxCollider>("Thing", 1, tag).gameObject;
			turnOn = thing.AddComponent<TurnOn>();
			turnOn.beam = thing.AddComponent<EnemyBeam>();
			turnOn.circles = thing.AddComponent<CircleGenerator>();
			turnOn.waypoint = thing.AddComponent<WaypointSystem>();
			turnOn.waypoint.moveOnStart = turnOn.beam.enabled = turnOn.circles.enabled = turnOn.waypoint.enabled = false;
			turnOn.waypoint.waypoints.Add(new Waypoint(thing.transform, 0));
			(cross = new GameObject("Cross")).SetActive(false);
			turnOn.crosses = new[] { cross };
		});
		bool[] Switched() => new[] { turnOn.beam.enabled, turnOn.circles.enabled, turnOn.waypoint.enabled, cross.activeSelf, EnemyRespawn.e.bowCrates.Contains(cross), EnemyRespawn.e.bowCrates.Contains(crate) };
		bool on = tag != "Cross";
		// Nothing switches within 0.4 s, but all of it has by 0.6 s. A Cross-tagged thing
		// activates and registers the cross instead of turning on the components, and the crate is
		// registered either way.
		Run(.4f);
		Assert.Equal(new bool[6], Switched());
		Run(.2f);
		Assert.Equal(new[] { on, on, on, !on, !on, true }, Switched());
		// Moving the catcher away turns everything off again, but the entries in bowCrates remain.
		box.transform.position = At(50);
		Engine.Frame();
		Assert.Equal(new[] { false, false, false, false, !on, true }, Switched());
	}

	[Theory]
	[InlineData(SwitchCol.Cam, "WaypointMove", false, true)]
	[InlineData(SwitchCol.Cam, "Player", false, false)]
	[InlineData(SwitchCol.Player, "Player", false, true)]
	[InlineData(SwitchCol.Player, "PlayerCollider", true, true)]
	[InlineData(SwitchCol.Player, "WaypointMove", true, false)]
	public void SoundTrigger(SwitchCol mode, string tag, bool fade, bool hit)
	{
		AudioSource music = null;
		Transform mover = null;
		Host.Boot(2, () =>
		{
			(music = Add<AudioSource>("Music")).enabled = false;
			var sound = Levels.Make<BoxCollider>("Trigger", music.gameObject).gameObject.AddComponent<PlaySound>();
			sound.switchCollider = mode; sound.fade = fade; sound.fadeLength = 1; sound.endVol = .2f;
			mover = Add<BoxCollider>("Mover", 5, tag).transform;
			// The crate sits at the origin inside the trigger from the start.
			Add<BoxCollider>("Crate"); // enters first, and spends nothing
			// the game's player: its own collider and its follower's at one place
			if (tag == "Player") Add<BoxCollider>("Follower", 5, "PlayerCollider").transform.parent = mover;
		});
		// The mover enters at x 0 and stays 0.5 s, is checked then moved to x 5 for 0.5 s, and
		// returns. A fade from 1 to 0.2 over 1 s reads 0.6 at the halfway check.
		foreach (float x in new[] { 0, 5, 0 })
		{
			if (x > 0) Assert.Equal(hit && fade ? .6f : 1, music.volume, 2);
			mover.position = At(x);
			Run(.5f);
		}
		// A hit without a fade enables the music, while a fading hit only lowers the volume.
		Assert.Equal(hit && !fade, music.enabled);
		Assert.Equal(hit && fade ? .2f : 1, music.volume, 2);
	}

	[Theory]
	[InlineData(Switch.startOn, true)]
	[InlineData(Switch.startOff, false)]
	public void Light(Switch start, bool on)
	{
		LightSwitch light = null;
		Host.Boot(2, () =>
		{
			(light = Add<LightSwitch>("Light")).lightSwitch = start;
			// Emission starts opposite to the expected value, so the start-up has to apply the
			// switch itself; SwitchRenderingStatus then flips it.
			light.gameObject.AddComponent<ParticleSystem>().enableEmission = !on;
		});
		var particles = light.GetComponent<ParticleSystem>();
		Assert.Equal(on, particles.enableEmission);
		light.SwitchRenderingStatus();
		Assert.Equal(!on, particles.enableEmission);
	}

	// flags bits: opacity flat, fade, ping-pong; move ping-pong
	[Theory]
	[InlineData(1, .2f, 2.76f)]
	[InlineData(2, .8f, 2.76f)]
	[InlineData(4, .53f, 2.76f)]
	[InlineData(6, .8f, 2)]
	[InlineData(8, 1, 2.73f)]
	public void Effects(int flags, float alpha, float x)
	{
		Host.Boot(2, () => { });
		// The effect is added after one second of play, at x 2.
		Run(1); // made a second into the game, away from the origin
		var effects = Add<SpriteRenderer>("Glow", 2).gameObject.AddComponent<XYZVisualEffects>();
		effects.opacityFlat = (flags & 1) > 0; effects.opacityFade = (flags & 2) > 0; effects.opacityPingPong = (flags & 4) > 0; effects.movePingPong = flags > 7;
		effects.move = true; effects.opacityStart = 20; effects.opacityEnd = 100; effects.opacityDuration = effects.speed = .5f; effects.moveX = 1;
		// The expected values after 1.52 s are: x 2.76 for plain movement, 2.73 with move
		// ping-pong, and 2 when fade and opacity ping-pong are combined.
		Run(1.52f);
		Assert.Equal(alpha, effects.GetComponent<Renderer>().material.color.a, 2);
		Near(At(x), effects.transform.position);
	}
}
