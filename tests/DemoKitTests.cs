/*
 * Exercises the demo-kit scripts: tank track and wheel animations with engine volume, homing and
 * collectable pickups, pickup holders, the movement animator, the singleton lookup, kerning values
 * and the trigger log. Each test makes objects with Make, sets their public fields, and drives the
 * host's input axis, clock, triggers and collisions. It then checks speeds, positions, cloned
 * objects found by name and log lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DemoKitTests : World
{
	[Fact]
	public void D1_VerticalAxisDrivesTracksWheelsAndEngine()
	{
		GameObject tank = Make("tank", typeof(TankControls));
		tank.GetComponent<TankControls>().trackSpeed = 1.5f;
		Animation tracks = Make("tracks", typeof(Animation)).GetComponent<Animation>();
		Animation wheel = Make("wheel", typeof(Animation)).GetComponent<Animation>();
		tracks.transform.parent = wheel.transform.parent = tank.transform;
		wheel.tag = "wheel";
		DemoManager manager = Make("manager", typeof(DemoManager), typeof(AudioSource)).GetComponent<DemoManager>();
		manager.tank2 = tank;
		AudioSource engine = manager.GetComponent<AudioSource>();

		// Expected speed is the axis sign times trackSpeed: 1 gives 1.5, -0.5 gives -1.5 and 0
		// gives 0. Only a moving tank plays both animations and raises the engine volume from 0.6
		// to 1.
		foreach (float axis in new[] { 1, -0.5f, 0 })
		{
			Host.SetAxis("Vertical", axis);
			Host.Frames(1);
			float speed = System.Math.Sign(axis) * 1.5f;
			Assert.Equal(speed, tracks["track_animation"].speed);
			Assert.Equal(speed, wheel["wheel_rotation_animation"].speed);
			Assert.Equal(axis != 0, tracks.isPlaying && wheel.isPlaying);
			Assert.Equal(axis != 0 ? 1 : 0.6f, engine.volume);
		}
	}

	static GameObject Player(string name, float z)
	{
		GameObject g = Make(name);
		g.tag = "Player";
		g.transform.position = new Vector3(0, 0, z);
		return g;
	}

	[Fact]
	public void D2_PickupHomesOnTheClosestPlayerAndLeavesItsWreck()
	{
		// "near" sits 5 units from the origin, inside the homing pickup's 8-unit range, while its
		// given target "far" sits 20 away.
		GameObject far = Player("far", 20), near = Player("near", -5), wreck = Host.Prefab("wreck");
		Pickup homing = Make("homing", typeof(Pickup)).GetComponent<Pickup>();
		homing.target = far;
		homing.autoCollect = true;
		homing.activeDistance = 8;
		homing.lifeTime = 5;
		homing.wreck = wreck;
		Pickup idle = Make("idle", typeof(Pickup)).GetComponent<Pickup>();
		idle.transform.position = new Vector3(10, 0, 0);
		idle.autoCollect = true;
		idle.activeDistance = 20;
		idle.lifeTime = 0;
		idle.wreck = wreck;

		// Nothing moves before about 2 s. By 2.9 s both pickups have retargeted to the closest
		// player and the homing one has reached it, while "idle" stays where it is.
		Host.Seconds(1.9f);
		Assert.True(homing.transform.position == Vector3.zero);
		Host.Seconds(1);
		Assert.Same(near, homing.target);
		Assert.Same(near, idle.target);
		Assert.True(Logged("FIND tank2near"));
		Assert.True(Vector3.Distance(homing.transform.position, near.transform.position) < 0.5f);
		Assert.True(idle.transform.position == new Vector3(10, 0, 0));
		// At 5.1 s the 5-second lifeTime has run out, so the homing pickup is gone and its wreck
		// clone lies where it was caught. Gathering "idle" by hand leaves a second wreck.
		Host.Seconds(2.2f);
		Assert.False(homing);
		Assert.True(Vector3.Distance(GameObject.Find("wreck(Clone)").transform.position, near.transform.position) < 0.5f);
		Host.Press(idle, "GatherPickup");
		Host.Frames(1);
		Assert.False(idle);
		Assert.Equal(2, Host.Live().Count(g => g.name == "wreck(Clone)"));

		Fuel tank = Player("tank", 3).AddComponent<Fuel>();
		Pickup crate = Make("crate", typeof(Pickup)).GetComponent<Pickup>();
		crate.target = tank.gameObject;
		crate.autoCollect = true;
		crate.activeDistance = 8;
		crate.callFunction = "Refuel";
		crate.sendValue = 25;
		crate.wreck = wreck;
		Host.Frames(5);
		// Touching a player other than its target leaves the crate in place. Touching the target
		// calls Refuel with sendValue 25 and leaves a third wreck.
		Host.Trigger(crate.gameObject, near);
		Host.Frames(1);
		Assert.True(crate && tank.got == 0);
		Host.Trigger(crate.gameObject, tank.gameObject);
		Host.Frames(1);
		Assert.False(crate);
		Assert.Equal(25, tank.got);
		Assert.Equal(3, Host.Live().Count(g => g.name == "wreck(Clone)"));

		Pickup orphan = Make("orphan", typeof(Pickup)).GetComponent<Pickup>();
		orphan.target = Player("gone", 3);
		orphan.autoCollect = true;
		orphan.activeDistance = 8;
		Host.Frames(1);
		// Once its target is destroyed, the orphan pickup stops where it was.
		Object.Destroy(orphan.target);
		Host.Frames(1);
		Vector3 left = orphan.transform.position;
		Host.Frames(5);
		Assert.True(orphan.transform.position == left);
	}

	/// <summary>
	/// Refuel is private and is reached only by its name through the crate's callFunction field.
	/// </summary>
	class Fuel : MonoBehaviour
	{
		public float got;
		void Refuel(float value) { got = value; }
	}

	/// <summary>
	/// Each holder emits one pickup per event unless a test turns justOnePerEvent off, and stands
	/// at its own x so At can tell the clones apart.
	/// </summary>
	static PickupHolder Holder(string name, EmittingType when, float x, params GameObject[] pickups)
	{
		PickupHolder h = Make(name, typeof(PickupHolder)).GetComponent<PickupHolder>();
		h.emittingCondition = when;
		h.pickups = pickups;
		h.justOnePerEvent = true;
		h.transform.position = new Vector3(x, 0, 0);
		return h;
	}

	/// <summary>
	/// Lists the clone names at one x position, in the order the host's Live returns them.
	/// </summary>
	static string[] At(float x) { return Host.Live().Where(g => g.name.EndsWith("(Clone)") && g.transform.position.x == x).Select(g => g.name).ToArray(); }

	[Fact]
	public void D3_HoldersEmitByTimerCollisionDestructionAndOpen()
	{
		GameObject ammo = Host.Prefab("ammo", typeof(Pickup)), health = Host.Prefab("health", typeof(Pickup)), tank = Make("tank");
		PickupHolder timed = Holder("timed", EmittingType.byTimer, 10, ammo, health);
		timed.timer = 1;
		timed.target = tank;
		timed.positionShift = new Vector3(0, 2, 0);
		Holder("crate", EmittingType.onCollision, 20, ammo, health).justOnePerEvent = false;
		Holder("barrel", EmittingType.onDestruction, 30, health, ammo).wreck = Host.Prefab("debris");
		PickupHolder chest = Holder("chest", EmittingType.onAction, 40, ammo, health);
		chest.locked = true;
		chest.randomEmittingOrder = true;

		// The first tick at 1.1 s places ammo at the holder plus positionShift and aims it at the
		// tank. Three more seconds still leave only the two clones.
		Host.Seconds(1.1f);
		GameObject first = GameObject.Find("ammo(Clone)");
		Assert.True(first.transform.position == new Vector3(10, 2, 0));
		Assert.Same(tank, first.GetComponent<Pickup>().target);
		Host.Seconds(3);
		Assert.Equal(new[] { "ammo(Clone)", "health(Clone)" }, At(10));

		// Even with justOnePerEvent off, two collisions yield a single ammo and health pair.
		Host.Collide(GameObject.Find("crate"), tank);
		Host.Collide(GameObject.Find("crate"), tank);
		Assert.Equal(new[] { "ammo(Clone)", "health(Clone)" }, At(20));

		// Destruction emits the first listed pickup, health, along with the debris wreck.
		Object.Destroy(GameObject.Find("barrel"));
		Host.Frames(1);
		Assert.Equal(new[] { "health(Clone)", "debris(Clone)" }, At(30));

		// A locked chest emits nothing.
		Host.Press(chest, "Open");
		Assert.Empty(At(40));
		chest.locked = false;
		// Seeding twice with 5 lets the test precompute six picks. This assumes each Open draws
		// exactly one Random.Range(0, 2).
		Random.InitState(5);
		string[] order = Enumerable.Range(0, 6).Select(i => new[] { "ammo(Clone)", "health(Clone)" }[Random.Range(0, 2)]).ToArray();
		Random.InitState(5);
		for (int i = 0; i < 6; i++) Host.Press(chest, "Open");
		Assert.Equal(order, At(40));
	}

	static Movement[] Moves()
	{
		// A 1 unit/s slide right for 1 s rounds, two rounds, then a 90°/s turn about y for one 0.5
		// s round.
		return new[]
		{
			new Movement { direction = Vector3.right, speed = 1, cycleTime = 1, cycles = 2 },
			new Movement { direction = Vector3.up, speed = 90, cycleTime = 0.5f, cycles = 1, isRotation = true },
		};
	}

	[Fact]
	public void D4_SimpleAnimatorRunsEachMovementItsRoundsInTurn()
	{
		SimpleAnimator once = Make("once", typeof(SimpleAnimator)).GetComponent<SimpleAnimator>();
		once.movements = Moves();
		SimpleAnimator looped = Make("looped", typeof(SimpleAnimator)).GetComponent<SimpleAnimator>();
		looped.movements = Moves();
		looped.cycled = true;

		// The one-shot animator is near x 2.5 at 2.5 s and only turns later. At 5 s it is near x 3
		// and faces about 90° in y.
		Host.Seconds(2.5f);
		Assert.InRange(once.transform.position.x, 2.4f, 2.55f);
		Assert.True(once.transform.rotation == Quaternion.identity);
		Host.Seconds(2.5f);
		Assert.InRange(once.transform.position.x, 2.9f, 3.05f);
		Assert.InRange(once.transform.eulerAngles.y, 86, 90.5f);
		Assert.True(once.transform.position.z == 0);
		// After turning, the looped copy slides along negative z on its next rounds, so its z ends
		// between -1 and -0.5.
		Assert.InRange(looped.transform.position.z, -1, -0.5f);
	}

	[Fact]
	public void X1_SingletonKerningAndTriggerLog()
	{
		// Asking before any trigger exists gives null and logs "Nothingtrigger". Once one is made,
		// the same instance is returned.
		Assert.Null(Singleton<trigger>.GetInstance);
		Assert.True(Logged("Nothingtrigger"));
		trigger t = Make("sensor", typeof(trigger)).GetComponent<trigger>();
		Assert.Same(t, Singleton<trigger>.GetInstance);

		Assert.Equal('V', new PerCharacterKerning("VA", -0.5f).GetChar());
		Assert.Equal(-0.5f, new PerCharacterKerning('V', -0.5f).GetKerningValue());

		GameObject tower = Make("tower"), rock = Make("rock");
		tower.tag = "Battle";
		Host.Log.Clear();
		// A "Battle" tag adds the name line, so tower logs two lines and rock only one.
		Host.Trigger(t.gameObject, tower);
		Host.Trigger(t.gameObject, rock);
		Assert.Equal(new[] { "hitted target tower", "hitted target name istower", "hitted target rock" }, Host.Log);
	}
}
