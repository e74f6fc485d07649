/*
 * Drives the tank's weapons, HUD, siege mode, movement and damage through simulated input and
 * time. Battle builds a tank prefab with HeadPart, GunBase and four launchers, spawns it through
 * Photon in offline room 1500, and caches its controller, HUD and siege scripts. Tests press
 * buttons and axes with Host.SetButton and Host.SetAxis and step Host.Frames or Host.Seconds. They
 * then read ammo prefs, HUD labels, spawned shells, GUI text in Host.Drawn and Photon traffic in
 * PhotonHost.Sent. Battle must run before Fire, Shot or the cached fields are used, since all of
 * them rely on what it spawns.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class WeaponTests : World
{
	/// <summary>
	/// The three arrays line up by launcher index: index i holds launcher i's shell prefab, its
	/// ammo pref key and its HUD pick message, so Fire(1) picks mini and spends missle.
	/// </summary>
	static readonly string[] Shots = { "bullet_rocket", "bullet_minirocket", "bullet_normal", "bullet_cannon" };
	static readonly string[] Keys = { "rocket", "missle", "gun", "bomb" };
	static readonly string[] Picks = { "rocket", "mini", "gun", "mortar" };
	/// <summary>
	/// Set by Battle.
	/// </summary>
	GameObject tank, cam;
	WeaponController wc;
	TankHUD hud;
	Siege siege;

	static GameObject Part(GameObject parent, string name, params Type[] scripts)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		foreach (Type t in scripts) g.AddComponent(t);
		return g;
	}

	static GameObject Shell(string name, Type mover)
	{
		// The prefab starts kinematic and, for bullets, with MoverBullet off, although B1 expects
		// fired shells to be non-kinematic. It is registered so it can be loaded by name.
		GameObject p = Host.Prefab(name, typeof(PhotonView), typeof(Rigidbody), typeof(Damage), mover);
		p.rigidbody.isKinematic = true;
		if (mover == typeof(MoverBullet)) p.GetComponent<MoverBullet>().enabled = false;
		Host.RegisterResource(name, p);
		return p;
	}

	static T Comp<T>() where T : Component { return Make(typeof(T).Name, typeof(T)).GetComponent<T>(); }
	static Texture2D Tex(string name) { return new Texture2D(32, 32) { name = name }; }

	// The own blue tank in room 1500, its four launchers (0 rocket, 1 missile, 2 gun, 3 bomb) and the HUD's NGUI parts.
	void Battle(int ammo)
	{
		foreach (string n in Keys) Make("Label_" + n, typeof(UILabel));
		foreach (string n in "rocket_fill bomb_fill rocket missle gun bomb".Split(' ')) Make("Sprite_" + n, typeof(UISprite));
		// Each launcher gets ammo rounds and a maximum of 10, which the HUD shows as ammo/10.
		foreach (string k in Keys) { ObscuredPrefs.SetInt(k, ammo); ObscuredPrefs.SetInt("m" + k, 10); }
		ObscuredPrefs.SetString("name", "ace");
		ObscuredPrefs.SetString("side", "blue");
		// Offline mode lets CreateRoom and Instantiate run without a connection. The room name
		// 1500 is the key that B7 later reads in Server.Towers.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("1500");
		cam = Make("Main Camera", typeof(Camera), typeof(CameraFollower));
		// The tag lets Camera.main find this camera.
		cam.tag = "MainCamera";
		GameObject t = Host.Prefab("tank", typeof(PhotonView), typeof(DamageManager), typeof(GunHanddle), typeof(TankMover), typeof(Netmove));
		// Netmove is observed so that its stream reaches PhotonHost.Sent, which B6 reads.
		t.GetComponent<PhotonView>().observed = t.GetComponent<Netmove>();
		GameObject gunBase = Part(Part(t, "HeadPart"), "GunBase", typeof(WeaponController), typeof(TankHUD), typeof(Siege));
		gunBase.GetComponent<TankHUD>().pa = t;
		Siege s = gunBase.GetComponent<Siege>();
		s.ma = t;
		s.siegefoot = Part(t, "siegefoot");
		s.siegefoot.SetActive(false);
		WeaponController c = gunBase.GetComponent<WeaponController>();
		c.WeaponLists = new WeaponLauncher[4];
		string[] names = { "weapon_rocket", "weapon_missile", "weapon_minigun", "weapon_cannon" };
		for (int i = 0; i < 4; i++)
		{
			GameObject w = Part(gunBase, names[i], typeof(WeaponLauncher));
			w.tag = "tank";
			WeaponLauncher l = c.WeaponLists[i] = w.GetComponent<WeaponLauncher>();
			// Launchers 0 and 1 fire missiles moved by MoverMissile, and launchers 2 and 3 fire
			// bullets moved by MoverBullet.
			l.Missile = Shell(Shots[i], i < 2 ? typeof(MoverMissile) : typeof(MoverBullet));
			l.hud = gunBase;
			l.parent = t;
			l.SG = gunBase;
			// Shots from one launcher need 0.5 s between them, which is why Shot waits 0.6 s.
			l.FireRate = 0.5f;
			// Only Gold objects, the side opposite this blue tank, are locked onto.
			l.TargetTag = new[] { "Gold" };
			l.CrosshairTexture = Tex("crosshair");
			l.TargetLockOnTexture = Tex("lockon");
			l.TargetLockedTexture = Tex("locked");
		}
		Host.RegisterResource("tank", t);
		// The tag is set on the spawned copy, not on the prefab.
		tank = PhotonNetwork.Instantiate("tank", Vector3.zero, Quaternion.identity, 0);
		tank.tag = "Blue";
		wc = tank.GetComponentInChildren<WeaponController>();
		hud = wc.GetComponent<TankHUD>();
		siege = wc.GetComponent<Siege>();
	}

	static void Hold(string button)
	{
		// The button stays down for exactly one frame, so scripts see one press.
		Host.SetButton(button, true);
		Host.Frames(1);
		Host.SetButton(button, false);
	}

	void Fire(int weapon)
	{
		Host.Press(hud, Picks[weapon]);
		Hold("Fire1");
	}

	/// <summary>
	/// Reads launcher i's HUD ammo label, named after its Keys entry.
	/// </summary>
	static UILabel Label(int i) { return GameObject.Find("Label_" + Keys[i]).GetComponent<UILabel>(); }

	[Fact]
	public void B1_FireSpendsEachKindsAmmoThenCoolsDown()
	{
		Battle(5);
		Host.Frames(1);
		for (int i = 0; i < 4; i++) Fire(i);
		Host.Frames(2);

		// Each kind spends one of 5 rounds, leaving 4/10. Each shell carries the shooter's name
		// and side, belongs to this client with a Photon instantiation id, and has moved past z 1.
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(4, ObscuredPrefs.GetInt(Keys[i]));
			Assert.Equal("4/10", Label(i).text);
			Damage d = GameObject.Find(Shots[i] + "(Clone)").GetComponent<Damage>();
			Assert.Equal("ace", d.shootername);
			Assert.Equal("blue", d.sidecolor);
			Assert.False(d.rigidbody.isKinematic);
			Assert.True(d.GetComponent<PhotonView>().isMine && d.GetComponent<PhotonView>().instantiationId > 0);
			Assert.True(d.transform.position.z > 1);
		}
		UISprite fill = GameObject.Find("Sprite_rocket_fill").GetComponent<UISprite>();
		// With rocket fire held, nothing is spent at 0.3 s and rocket_fill is partly filled. By
		// 0.6 s one rocket is spent, 4 to 3.
		Host.Press(hud, "rocket");
		Host.SetButton("Fire1", true);
		Host.Seconds(0.3f);
		Assert.Equal("4/10", Label(0).text);
		Assert.InRange(fill.fillAmount, 0.5f, 0.99f);
		Host.Seconds(0.3f);
		Host.SetButton("Fire1", false);
		Assert.Equal("3/10", Label(0).text);
		Assert.Equal(3, ObscuredPrefs.GetInt("rocket"));
		// Five seconds later every shell is gone.
		Host.Seconds(5);
		Assert.Empty(Host.Live().Where(g => g.name.StartsWith("bullet_")));
	}

	[Fact]
	public void B1_EmptyLauncherSaysNoBulletUnlessInfinite()
	{
		Battle(0);
		Host.Frames(1);
		// With 0 ammo the gun logs no bullet and spawns nothing.
		Fire(2);
		Assert.True(Logged("no bullet"));
		Assert.Null(GameObject.Find("bullet_normal(Clone)"));

		// InfinityAmmo fires anyway and leaves the count at 0/10.
		wc.WeaponLists[2].InfinityAmmo = true;
		Fire(2);
		Assert.NotNull(GameObject.Find("bullet_normal(Clone)"));
		Assert.Equal("0/10", Label(2).text);
	}

	[Fact]
	public void B2_LocalFireGivesOwnerTargetAndTags()
	{
		GameObject rocket = Shell("bullet_minirocket", typeof(MoverMissile));
		// This turret is not built by Battle, and its shell is created locally, so its
		// instantiationId stays 0.
		GameObject unit = Make("turret", typeof(WeaponController));
		WeaponLauncher l = Part(unit, "gun", typeof(WeaponLauncher)).GetComponent<WeaponLauncher>();
		l.Missile = l.bullet_minirocket = rocket;
		l.InfinityAmmo = l.Seeker = true;
		l.rparent = unit;
		l.TargetTag = new[] { "Blue" };
		unit.GetComponent<WeaponController>().WeaponLists = new[] { l };
		GameObject foe = Make("foe");
		foe.tag = "Blue";
		foe.transform.position = new Vector3(20, 0, 50);
		Host.Seconds(2.1f);

		// After 2.1 s the shot must carry unit as Owner, the Blue foe at (20, 0, 50) as Target,
		// and the launcher's tags.
		unit.GetComponent<WeaponController>().LaunchWeapon3();
		GameObject shot = GameObject.Find("bullet_minirocket(Clone)");
		Assert.Equal(0, shot.GetComponent<PhotonView>().instantiationId);
		Assert.Equal(unit, shot.GetComponent<Damage>().Owner);
		Assert.Equal(new[] { "Blue" }, shot.GetComponent<Damage>().TargetTag);
		MoverMissile m = shot.GetComponent<MoverMissile>();
		Assert.Equal(unit, m.Owner);
		Assert.Equal(foe, m.Target);
		Assert.Equal(new[] { "Blue" }, m.TargetTag);
		// One second later it has moved toward the foe's positive x. 4.1 s after that it is
		// destroyed, which Unity's object-to-bool test reports as false.
		Host.Seconds(1);
		Assert.True(shot.transform.position.x > 1);
		Host.Seconds(4.1f);
		Assert.False(shot);
	}

	[Fact]
	public void B3_SwitchWeaponsAndBlinkTheCurrentIcon()
	{
		Battle(5);
		Host.Frames(1);
		GameObject gunIcon = GameObject.Find("Sprite_gun"), missileIcon = GameObject.Find("Sprite_missle");
		// Fire2 steps 0 to 1. Two frames of scroll down step 1 to 0 to 3, wrapping back. One frame
		// of scroll up wraps 3 to 0. reload and changeco each step one forward.
		Hold("Fire2");
		Assert.Equal(1, wc.CurrentWeapon);
		Host.SetAxis("Mouse ScrollWheel", -1);
		Host.Frames(2);
		Assert.Equal(3, wc.CurrentWeapon);
		Host.SetAxis("Mouse ScrollWheel", 1);
		Host.Frames(1);
		Host.SetAxis("Mouse ScrollWheel", 0);
		Assert.Equal(0, wc.CurrentWeapon);
		Hold("reload");
		Assert.Equal(1, wc.CurrentWeapon);
		hud.changeco();
		Host.Frames(1);
		Assert.Equal(2, wc.CurrentWeapon);
		for (int i = 0; i < 4; i++)
		{
			Host.Press(hud, Picks[i]);
			Assert.Equal(i, wc.CurrentWeapon);
		}

		// Over 50 frames the selected gun icon is seen both on and off, while the missile icon
		// stays on.
		Host.Press(hud, "gun");
		bool[] seen = new bool[2];
		for (int f = 0; f < 50; f++)
		{
			Host.Frames(1);
			seen[gunIcon.activeSelf ? 1 : 0] = true;
			Assert.True(missileIcon.activeSelf);
		}
		Assert.True(seen[0] && seen[1]);
	}

	[Fact]
	public void B4_SeekerLocksAfterTimeToLockAndDropsOutsideCone()
	{
		Battle(5);
		// Player 2 is named rival. The foe, named tank(Clone), is owned by that player and stands
		// 50 units ahead.
		PhotonHost.AddPlayer(2, "rival");
		GameObject foe = Make("tank(Clone)", typeof(PhotonView), typeof(DamageManager));
		foe.tag = "Gold";
		foe.GetComponent<PhotonView>().ownerId = 2;
		foe.transform.position = new Vector3(0, 0, 50);
		WeaponLauncher missile = wc.WeaponLists[1];
		missile.Seeker = true;
		Host.Frames(1);
		Host.Press(hud, "mini");
		// After 1 s one crosshair is drawn, the aim point lies 10000 ahead, and the target shows
		// lockon but not yet locked.
		Host.Seconds(1);
		Assert.Equal(1, Host.Drawn.Count(d => d.Text == "crosshair"));
		Assert.Equal(10000, missile.AimPoint.z, 1);
		Assert.True(Drawn("lockon"));
		Assert.False(Drawn("locked"));

		// At 2.1 s in total the lock holds, and the label shows the owner's name, the 50 m
		// distance and HP 100.
		Host.Seconds(1.1f);
		Assert.True(Drawn("locked") && Drawn("rival 50m.") && Drawn("HP: 100"));

		// Moving the foe 90 degrees aside drops both markers within a frame. Back in front, the
		// lock time starts over: not locked at 1.5 s, locked by 2.1 s.
		foe.transform.position = new Vector3(50, 0, 0);
		Host.Frames(1);
		Assert.False(Drawn("locked") || Drawn("lockon"));
		foe.transform.position = new Vector3(0, 0, 50);
		Host.Seconds(1.5f);
		Assert.False(Drawn("locked"));
		Host.Seconds(0.6f);
		Assert.True(Drawn("locked"));
	}

	[Fact]
	public void B5_SiegeRaisesDamageHoldsTankAndCameraFollowsShell()
	{
		ObscuredPrefs.SetInt("damage", 5);
		Battle(5);
		// Siege finds this board by its milabel tag and rewrites its labels.
		GameObject board = Make("board", typeof(UIwin));
		board.tag = "milabel";
		UIwin ui = board.GetComponent<UIwin>();
		ui.speed = Comp<UILabel>();
		ui.shield = Comp<UILabel>();
		ui.damage = Comp<UILabel>();
		ui.speedu = Comp<UISlider>();
		ui.shieldu = Comp<UISlider>();
		ui.damageu = Comp<UISlider>();
		CameraFollower follow = cam.GetComponent<CameraFollower>();
		TankMover mover = tank.GetComponent<TankMover>();
		GameObject foe = Make("foe", typeof(PhotonView), typeof(DamageManager));
		foe.tag = "Gold";
		DamageManager hp = foe.GetComponent<DamageManager>();
		hp.HP = 1000;
		Host.Frames(1);

		// Siege adds 10 damage, 5 to 15, so the label shows 10000 + 1000 × 15 = 25000. It also
		// shows the foot and sets mover.sg, so Vertical input leaves the tank at z 0.
		Hold("Siege");
		Assert.True(siege.siegefoot.activeSelf);
		Assert.Equal(15, ObscuredPrefs.GetInt("damage"));
		Assert.Equal("25000", ui.damage.text);
		Assert.True(mover.sg);
		Host.SetAxis("Vertical", 1);
		Host.Frames(5);
		Assert.Equal(0, tank.transform.position.z);
		Fire(3);
		// In siege the cannon shell becomes the camera's target and hits for 50, taking HP from
		// 1000 to 950.
		Assert.Equal(GameObject.Find("bullet_cannon(Clone)"), follow.Target);
		Host.Collide(GameObject.Find("bullet_cannon(Clone)"), foe);
		Assert.Equal(1000 - 50, hp.HP);

		// Leaving siege restores damage 5, with a label of 15000, and lets the tank move again.
		Host.Press(siege, "siegeco");
		Host.Frames(1);
		Assert.False(siege.siegefoot.activeSelf);
		Assert.Equal(5, ObscuredPrefs.GetInt("damage"));
		Assert.Equal("15000", ui.damage.text);
		Assert.False(mover.sg);
		Host.Frames(5);
		Assert.True(tank.transform.position.z > 0);
		// Outside siege the camera keeps following the tank, and the cannon hits for 30, 950 to
		// 920. A shell instantiated straight from Resources rather than through a launcher hits
		// for 20, 920 to 900.
		follow.Target = tank;
		Host.Seconds(0.6f);
		Fire(3);
		Assert.Equal(tank, follow.Target);
		Host.Collide(GameObject.Find("bullet_cannon(Clone)"), foe);
		Assert.Equal(950 - 30, hp.HP);
		Host.Collide((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("bullet_cannon")), foe);
		Assert.Equal(920 - 20, hp.HP);

		// Loading the menu scene while in siege must leave the saved damage at 5, not 15.
		Hold("Siege");
		Application.LoadLevel(WorkerMenu.SceneNameMenu);
		Host.Frames(1);
		Assert.Equal(5, ObscuredPrefs.GetInt("damage"));
	}

	[Fact]
	public void B6_DriveLookFollowAndInterpolate()
	{
		ObscuredPrefs.SetInt("speed", 5);
		Battle(5);
		CameraFollower follow = cam.GetComponent<CameraFollower>();
		follow.Target = tank;
		follow.Offset = new Vector3(0, 9, -36);
		GameObject rig = Make("rig"), eye = Part(rig, "eye");
		MouseLook look = rig.AddComponent<MouseLook>();
		look.cc = eye;
		GameObject other = Make("tank(Clone)", typeof(PhotonView), typeof(TankMover), typeof(Netmove));
		PhotonView remote = other.GetComponent<PhotonView>();
		remote.ownerId = 2;
		remote.observed = other.GetComponent<Netmove>();

		// With speed 5, one second of full Vertical ends at z 15. Half a second of full Horizontal
		// turns the tank 30 degrees.
		Host.SetAxis("Vertical", 1);
		Host.Seconds(1);
		Assert.Equal(15, tank.transform.position.z, 1);
		Host.SetAxis("Vertical", 0);
		Host.SetAxis("Horizontal", 1);
		Host.Seconds(0.5f);
		Host.SetAxis("Horizontal", 0);
		Assert.Equal(30, tank.transform.eulerAngles.y, 1);
		// The remote tank does not move with local input.
		Assert.Equal(Vector3.zero, other.transform.position);

		// After 5 frames the own view has sent its stream with position first. The remote view,
		// not owned here, has sent nothing.
		Host.Frames(5);
		object[] sent = PhotonHost.Sent[tank.GetComponent<PhotonView>().viewID];
		Assert.Equal(tank.transform.position, (Vector3)sent[0]);
		Assert.False(PhotonHost.Sent.ContainsKey(remote.viewID));
		// Once the stream is received, the remote copy converges within 2 s to the tank's position
		// and yaw, and the camera sits at the tank plus Offset.
		PhotonHost.Receive(remote, sent);
		Host.Seconds(2);
		Assert.True(Vector3.Distance(other.transform.position, tank.transform.position) < 0.01f);
		Assert.Equal(30, other.transform.eulerAngles.y, 1);
		Assert.True(Vector3.Distance(cam.transform.position, tank.transform.position + follow.Offset) < 0.1f);

		// Five frames of full mouse input lock the cursor, bring rotationY to 60 and yaw to 75,
		// and move the eye from -36 to -36 + 36 × 60 / 55, about 3.27.
		Host.SetAxis("Mouse X", 1);
		Host.SetAxis("Mouse Y", 1);
		Host.Frames(5);
		Assert.True(Screen.lockCursor);
		Assert.Equal(60, look.rotationY);
		Assert.Equal(75, rig.transform.localEulerAngles.y, 1);
		Assert.Equal(-36 + 36 * 60 / 55f, eye.transform.localPosition.z, 2);
	}

	GameObject Shot()
	{
		// The 0.6 s wait clears the 0.5 s fire rate. Find returns the first gun shell it meets, so
		// earlier shells must be gone.
		Host.Seconds(0.6f);
		Fire(2);
		return GameObject.Find("bullet_normal(Clone)");
	}

	[Fact]
	public void B7_HitsFromTheEnemySideKillAndTheHarvesterGivesTheTowerAway()
	{
		PlayerPrefs.SetInt("tower color", 2);
		Battle(5);
		GameObject fx = Host.Prefab("explosion"), box = Host.Prefab("Box");
		Host.RegisterResource("Box", box);
		GameObject friend = Make("friend", typeof(PhotonView), typeof(DamageManager)), foe = Make("foe", typeof(PhotonView), typeof(DamageManager));
		friend.tag = "Blue";
		foe.tag = "Gold";
		foe.GetComponent<DamageManager>().HP = 30;
		foe.GetComponent<DamageManager>().Effect = fx;
		GameObject harvester = Make("harvester", typeof(PhotonView), typeof(MeshRenderer), typeof(DamageManager1), typeof(Setcolor1));
		DamageManager1 h = harvester.GetComponent<DamageManager1>();
		h.HP = 20;
		h.Box = box;
		GameObject chopper = Make("chopper", typeof(PhotonView), typeof(DamageManager1));
		chopper.GetComponent<DamageManager1>().Effect = fx;
		Host.Frames(1);

		GameObject shell = Shot();
		// A hit on the blue friend does nothing, while the Gold foe loses 20 of its 30 HP. The
		// shell is destroyed the next frame.
		Host.Collide(shell, friend);
		Assert.Equal(100, friend.GetComponent<DamageManager>().HP);
		Host.Collide(shell, foe);
		Assert.Equal(10, foe.GetComponent<DamageManager>().HP);
		Host.Frames(1);
		Assert.False(shell);
		GameObject theirs = Shot();
		// A shell whose view belongs to player 2 deals no damage. It is then destroyed so the next
		// Shot finds the new shell.
		theirs.GetComponent<PhotonView>().ownerId = 2;
		Host.Collide(theirs, foe);
		Assert.Equal(10, foe.GetComponent<DamageManager>().HP);
		UnityEngine.Object.Destroy(theirs);
		// The third hit takes the last 10 HP, destroying the foe and spawning its explosion.
		Host.Collide(Shot(), foe);
		Host.Frames(1);
		Assert.False(foe);
		Assert.NotNull(GameObject.Find("explosion(Clone)"));

		// Killing the harvester, which has 20 HP, spawns a Box and sets tower 1500 to 1.
		Host.Collide(Shot(), harvester);
		Host.Frames(2);
		Assert.False(harvester);
		Assert.NotNull(GameObject.Find("Box(Clone)"));
		Assert.Equal(1, Server.Towers["1500"]);
		// A harvester owned by player 2 that dies through the Dead RPC leaves no second Box.
		GameObject held = Make("harvester", typeof(PhotonView), typeof(MeshRenderer), typeof(DamageManager1), typeof(Setcolor1));
		held.GetComponent<PhotonView>().ownerId = 2;
		held.GetComponent<DamageManager1>().Box = box;
		Host.Frames(1);
		held.GetComponent<PhotonView>().RPC("Dead", PhotonTargets.All);
		Host.Frames(2);
		Assert.Equal(1, Host.Live().Count(g => g.name == "Box(Clone)"));

		// The chopper dies from ApplyDamage2 with its own explosion, the second one live, and
		// leaves the tower value at 1.
		chopper.SendMessage("ApplyDamage2", 100);
		Host.Frames(1);
		Assert.False(chopper);
		Assert.Equal(2, Host.Live().Count(g => g.name == "explosion(Clone)"));
		Assert.Equal(1, Server.Towers["1500"]);
	}
}
