using System.Linq;
using UnityEngine;
using Xunit;
using PT = PlatformMoving.PlatformType;
using SC = PlaySound.SwitchCol;
using OD = OrbitCircles.Direction;
using LS = LightSwitch.Switch;

public class WorldTests
{
	static T M<T>(string n, float x = 0, string tag = "Untagged") where T : Component, new() => Host.Make<T>(n, V(x), tag);
	static Vector3 V(float x, float z = 0) => new Vector3(x, 0, z);
	static Transform P(float x, float z = 0) => Host.Make<Animator>("Platform B Point", V(x, z)).transform;
	static void R(float s) => Engine.Run(s);
	static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < .1f, $"{e} {a}");
	static GameObject[] Clones => GameObject.FindGameObjectsWithTag("Plat").Where(o => o.name.EndsWith(")")).ToArray();

	static void Plat(PT t, float time) => Host.Boot(2, () =>
	{
		var s = M<PlatformMoving>("Spawner");
		s.platformType = t; s.movementTime = time; s.creationRate = 1;
		P(4).parent = s.transform;
		s.platform = M<PlatformDirection>("Platform", -9, "Plat").transform;
	});

	[Fact]
	public void PlatformBackAndForth()
	{
		Plat(PT.backAndForth, 2);
		var c = Clones.Single().GetComponent<PlatformDirection>();
		foreach (float d in new[] { .04f, -.04f })
		{
			R(d > 0 ? 1 : 2);
			Near(V(2), c.transform.position);
			Near(V(d), c.direction);
		}
		Assert.Single(Clones);
	}

	[Fact]
	public void PlatformsOneDirection()
	{
		Plat(PT.oneDirection, 1.5f);
		Assert.Equal(new[] { 2, 1, 2 }, new[] { 1.2f, .5f, .5f }.Select(t => { R(t); return Clones.Length; }));
	}

	static WaypointSystem Way(bool loop = false, bool onStart = true)
	{
		WaypointSystem w = null;
		Host.Boot(2, () =>
		{
			w = M<WaypointSystem>("Mover", 9);
			w.loop = loop; w.moveOnStart = onStart; w.dontRotate = !onStart;
			foreach (Transform p in new[] { P(0), P(2), P(2, -2) }) w.waypoints.Add(new Waypoint(p, 1));
		});
		return w;
	}

	[Theory]
	[InlineData(false, 2, -2)]
	[InlineData(true, 1.1f, 0)]
	public void WaypointPath(bool loop, float x, float z)
	{
		var w = Way(loop).transform;
		R(1.6f);
		Near(V(2, -1.1f), w.position);
		Near(V(0, -1), w.forward);
		R(2);
		Near(V(x, z), w.position);
	}

	[Fact]
	public void WaypointsByHandStopAndStartOver()
	{
		var w = Way(false, false);
		var t = w.transform;
		for (int i = 0; i < 3; i++)
		{
			R(1);
			Near(V(0), t.position);
			w.StartMoving();
			R(i > 0 ? 3 : .5f);
			w.enabled = false;
			R(1);
			Near(i > 0 ? V(2, -2) : V(1.04f), t.position);
			Near(Vector3.forward, t.forward);
			w.enabled = true;
		}
	}

	[Theory]
	[InlineData(OD.clockwise, 1)]
	[InlineData(OD.counterClock, -1)]
	public void Orbits(OD d, float y)
	{
		OrbitCircles c = null;
		Orbit o = null;
		Host.Boot(2, () =>
		{
			(c = M<OrbitCircles>("Centre", 5)).curDir = d;
			o = M<Orbit>("Moon", 6);
			o.orbitAround = c.gameObject; o.speed = 90; o.dir = Vector3.up * y;
		});
		R(.98f);
		Assert.Equal(Vector3.up * y, c.curDirValue);
		Near(V(5, -y), o.transform.position);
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
		TurnOn t = null;
		Host.Boot(2, () =>
		{
			M<EnemyRespawn>("Respawn");
			(box = M<BoxCollider>("Catcher")).size = new Vector3(4, 4, 4);
			box.gameObject.AddComponent<TurnOnCatcher>();
			crate = M<BoxCollider>("Crate", 30, "ArrowStick").gameObject;
			var o = M<BoxCollider>("Thing", 1, tag).gameObject;
			t = o.AddComponent<TurnOn>();
			t.beam = o.AddComponent<EnemyBeam>();
			t.circles = o.AddComponent<CircleGenerator>();
			t.waypoint = o.AddComponent<WaypointSystem>();
			t.waypoint.moveOnStart = t.beam.enabled = t.circles.enabled = t.waypoint.enabled = false;
			t.waypoint.waypoints.Add(new Waypoint(o.transform, 0));
			(cross = new GameObject("Cross")).SetActive(false);
			t.crosses = new[] { cross };
		});
		bool[] S() => new[] { t.beam.enabled, t.circles.enabled, t.waypoint.enabled, cross.activeSelf, EnemyRespawn.e.bowCrates.Contains(cross), EnemyRespawn.e.bowCrates.Contains(crate) };
		bool on = tag != "Cross";
		R(.4f);
		Assert.Equal(new bool[6], S());
		R(.2f);
		Assert.Equal(new[] { on, on, on, !on, !on, true }, S());
		box.transform.position = V(50);
		Engine.Frame();
		Assert.Equal(new[] { false, false, false, false, !on, true }, S());
	}

	[Theory]
	[InlineData(SC.Cam, "WaypointMove", false, true)]
	[InlineData(SC.Cam, "Player", false, false)]
	[InlineData(SC.Player, "Player", false, true)]
	[InlineData(SC.Player, "PlayerCollider", true, true)]
	[InlineData(SC.Player, "WaypointMove", true, false)]
	public void SoundTrigger(SC mode, string tag, bool fade, bool hit)
	{
		AudioSource a = null;
		Transform m = null;
		Host.Boot(2, () =>
		{
			(a = M<AudioSource>("Music")).enabled = false;
			var s = Levels.Make<BoxCollider>("Trigger", a.gameObject).gameObject.AddComponent<PlaySound>();
			s.switchCollider = mode; s.fade = fade; s.fadeLength = 1; s.endVol = .2f;
			m = M<BoxCollider>("Mover", 5, tag).transform;
		});
		foreach (float x in new[] { 0, 5, 0 })
		{
			if (x > 0) Assert.Equal(hit && fade ? .6f : 1, a.volume, 2);
			m.position = V(x);
			R(.5f);
		}
		Assert.Equal(hit && !fade, a.enabled);
		Assert.Equal(hit && fade ? .2f : 1, a.volume, 2);
	}

	[Theory]
	[InlineData(LS.startOn, true)]
	[InlineData(LS.startOff, false)]
	public void Light(LS s, bool on)
	{
		LightSwitch l = null;
		Host.Boot(2, () =>
		{
			(l = M<LightSwitch>("Light")).lightSwitch = s;
			l.gameObject.AddComponent<ParticleSystem>().enableEmission = !on;
		});
		var p = l.GetComponent<ParticleSystem>();
		Assert.Equal(on, p.enableEmission);
		l.SwitchRenderingStatus();
		Assert.Equal(!on, p.enableEmission);
	}

	// f bits: opacity flat, fade, ping-pong; move ping-pong
	[Theory]
	[InlineData(1, .2f, 1.5f)]
	[InlineData(2, .8f, 1.5f)]
	[InlineData(4, .75f, 1.5f)]
	[InlineData(6, .8f, 0)]
	[InlineData(8, 1, .5f)]
	public void Effects(int f, float alpha, float x)
	{
		XYZVisualEffects e = null;
		Host.Boot(2, () =>
		{
			e = M<SpriteRenderer>("Glow").gameObject.AddComponent<XYZVisualEffects>();
			e.opacityFlat = (f & 1) > 0; e.opacityFade = (f & 2) > 0; e.opacityPingPong = (f & 4) > 0; e.movePingPong = f > 7;
			e.move = true; e.opacityStart = 20; e.opacityEnd = 100; e.opacityDuration = .5f; e.moveX = e.speed = 1;
		});
		R(1.48f);
		Assert.Equal(alpha, e.GetComponent<Renderer>().material.color.a, 2);
		Near(V(x), e.transform.position);
	}
}
