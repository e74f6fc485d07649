/*
 * Tests the in-match components: supply crates, rank tokens, the escape panel, side, name and rank
 * setup on spawn, AI spawning and firing, leaver team counts and small physics helpers. The static
 * builders make prefabs and register them as resources, so that Spawn and Drop can create them by
 * name in an offline room. Ready runs Hud, Tank and Room before it spawns, so the HUD labels, the
 * registered tank prefab and the room all exist when the tank appears. Each test first seeds
 * ObscuredPrefs, and sometimes Server. It then moves time on with Host.Frames or Host.Seconds and
 * asserts on labels, prefs, tags and live objects.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class FieldTests : World
{
	/// <summary>
	/// Creates a named child of parent and adds each listed component type. The hierarchies built
	/// this way are what Transform.Find paths such as "HeadPart/GunBase" later resolve.
	/// </summary>
	static GameObject Part(GameObject parent, string name, params Type[] scripts)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		foreach (Type t in scripts) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Created inactive and without a parent, so the object stays hidden until code under test
	/// activates it. Field uses it for the spawner's t1 to t7 slots, and B12 checks that t1 becomes
	/// active.
	/// </summary>
	static GameObject Inactive(string name, params Type[] scripts)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		foreach (Type t in scripts) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Takes alternating key and value arguments. An int value goes through SetInt and any other
	/// value is cast to string, so a value of another type throws InvalidCastException, and an odd
	/// argument count throws on the last key. Example: Prefs("id", "u1", "win", 5) stores the
	/// string "u1" and the int 5.
	/// </summary>
	static void Prefs(params object[] kv)
	{
		for (int i = 0; i < kv.Length; i += 2)
		{
			if (kv[i + 1] is int) ObscuredPrefs.SetInt((string)kv[i], (int)kv[i + 1]);
			else ObscuredPrefs.SetString((string)kv[i], (string)kv[i + 1]);
		}
	}

	static void Room(string name)
	{
		// Offline mode lets CreateRoom complete locally, with no server connection.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom(name);
	}

	static GameObject Resource(string name, params Type[] scripts)
	{
		// RegisterResource makes the template loadable under the same name, which
		// PhotonNetwork.Instantiate in Spawn and InstantiateSceneObject in Drop look up.
		GameObject p = Host.Prefab(name, scripts);
		Host.RegisterResource(name, p);
		return p;
	}

	static GameObject Spawn(string name) { return PhotonNetwork.Instantiate(name, Vector3.zero, Quaternion.identity, 0); }

	static void Hud()
	{
		// The HUD objects are created under the exact names that Label looks up with
		// GameObject.Find.
		foreach (string n in new[] { "Label_rocket", "Label_missle", "Label_gun", "Label_bomb" }) Make(n, typeof(UILabel));
		Make("Sprite_rocket_fill", typeof(UISprite));
		Make("Sprite_bomb_fill", typeof(UISprite));
	}

	/// <summary>
	/// GameObject.Find returns null when nothing has that name, so this throws
	/// NullReferenceException if Hud was not called first.
	/// </summary>
	static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	static WeaponLauncher Launcher(GameObject parent, string name, string missile)
	{
		// Each launcher gets a fresh prefab named after its bullet as its Missile.
		WeaponLauncher l = Part(parent, name, typeof(WeaponLauncher)).GetComponent<WeaponLauncher>();
		l.Missile = Host.Prefab(missile);
		return l;
	}

	/// <summary>The tank prefab: launchers rocket, missile, gun, bomb under HeadPart/GunBase.</summary>
	static GameObject Tank()
	{
		// The PhotonView and DamageManager sit on the root. The head carries the Player tag, and
		// WeaponLists holds the four launchers in rocket, missile, gun, cannon order.
		GameObject t = Resource("tank", typeof(PhotonView), typeof(DamageManager));
		GameObject head = Part(t, "HeadPart");
		head.tag = "Player";
		GameObject gb = Part(head, "GunBase", typeof(WeaponController));
		gb.GetComponent<WeaponController>().WeaponLists = new[] { Launcher(gb, "weapon_rocket", "bullet_rocket"),
			Launcher(gb, "weapon_missile", "bullet_minirocket"), Launcher(gb, "weapon_minigun", "bullet_normal"), Launcher(gb, "weapon_cannon", "bullet_cannon") };
		return t;
	}

	static GameObject Ready(string side)
	{
		Hud();
		Tank();
		Room("500");
		GameObject tank = Spawn("tank");
		// The side tag is set after spawning, so it replaces whatever tag the spawn left on the
		// tank.
		tank.tag = side;
		return tank;
	}

	static GameObject Drop(string name, string side, GameObject effect = null)
	{
		// Each crate prefab carries a Supply with the given tag, and all four p slots hold the
		// same effect, or null when none is passed. It is spawned as a scene object rather than
		// one owned by the local player.
		Supply s = Resource(name, typeof(PhotonView), typeof(Supply)).GetComponent<Supply>();
		s.tag = side;
		s.p1 = s.p2 = s.p3 = s.p4 = effect;
		return PhotonNetwork.InstantiateSceneObject(name, Vector3.zero, Quaternion.identity, 0, null);
	}

	[Fact]
	public void B8_CratesRefillUpToTheRack()
	{
		// Keys without an m prefix hold current counts and keys with it hold maximums. The
		// expected results show each crate raising its count toward its maximum but never past it:
		// gun 50 to 60 of 100, bomb 10 to 12 of 12, missile 10 to 17 of 20, rocket 9 to 10 of 10.
		Prefs("gun", 50, "mgun", 100, "bomb", 10, "mbomb", 12, "missle", 10, "mmissle", 20, "rocket", 9, "mrocket", 10);
		GameObject tank = Ready("Blue");
		GameObject flash = Host.Prefab("flash");
		GameObject[] crates = new[] { "box", "box_b", "box_m", "box_r" }.Select(n => Drop(n, "supply", flash)).ToArray();
		// One frame lets the spawned tank and crates start before the collisions are sent.
		Host.Frames(1);

		foreach (GameObject c in crates) Host.Collide(c, tank);
		Host.Frames(1);

		Assert.Equal(new[] { "60/100", "12/12", "17/20", "10/10" }, new[] { Label("Label_gun"), Label("Label_bomb"), Label("Label_missle"), Label("Label_rocket") });
		Assert.Equal(new[] { 60, 12, 17, 10 }, new[] { "gun", "bomb", "missle", "rocket" }.Select(k => ObscuredPrefs.GetInt(k)));
		// Each of the four crates is expected to leave one flash clone and to destroy itself.
		// Unity's overloaded == reports a destroyed object as null.
		Assert.Equal(4, Host.Live().Count(g => g.name == "flash(Clone)"));
		Assert.All(crates, c => Assert.True(c == null));
	}

	[Fact]
	public void B9_RankTokenPaysAnEnemyTank()
	{
		// The local pref and the Server account both start at 5 wins. A Gold token picked up by a
		// Blue tank is expected to raise both to 8 and to spawn a particle3 clone.
		Server.Accounts["u1"] = new GameServer.Account { Win = 5 };
		Prefs("id", "u1", "win", 5);
		GameObject tank = Ready("Blue");
		Resource("particle3");
		GameObject token = Drop("Gold Rank 3", "Gold");
		Host.Frames(1);

		Host.Collide(token, tank);
		Host.Frames(1);

		Assert.Equal(8, ObscuredPrefs.GetInt("win"));
		Assert.Equal(8, Server.Accounts["u1"].Win);
		Assert.NotNull(GameObject.Find("particle3(Clone)"));
		Assert.True(token == null);
	}

	[Fact]
	public void B9_RankTokenIgnoresItsOwnSideAndPaysOnlyTheOwnTank()
	{
		// First pass: a Gold tank touching a Gold token changes nothing, and the token survives.
		Prefs("win", 5);
		GameObject tank = Ready("Gold");
		Resource("particle1");
		GameObject token = Drop("Gold Rank 1", "Gold");
		Host.Frames(1);
		Host.Collide(token, tank);
		Host.Frames(1);
		Assert.True(token != null);

		// Second pass: the tank is now Blue but owned by player 2. The token is consumed, yet the
		// local "win" stays at 5, because only the local player's own tank gets paid.
		PhotonHost.AddPlayer(2, "rival");
		tank.tag = "Blue";
		tank.GetComponent<PhotonView>().ownerId = 2;
		Host.Collide(token, tank);
		Host.Frames(1);

		Assert.Equal(5, ObscuredPrefs.GetInt("win"));
		Assert.True(token == null);
	}

	[Fact]
	public void B10_EscapeSavesCountsLeavesAndLoadsTheMenu()
	{
		// The counts are seeded, one frame runs, and then the counts are zeroed. Escape later
		// writes back 40, 4, 6 and 7, so the saved values must come from what was read during that
		// first frame, not from the prefs at press time.
		Prefs("gun", 40, "mgun", 50, "rocket", 4, "mrocket", 5, "missle", 6, "mmissle", 9, "bomb", 7, "mbomb", 8);
		Ready("Blue");
		GameObject panel = Make("escpanel");
		panel.SetActive(false);
		escbool esc = Make("esc", typeof(escbool)).GetComponent<escbool>();
		esc.my = panel;
		Host.Frames(1);
		Prefs("gun", 0, "rocket", 0, "missle", 0, "bomb", 0);

		// escon shows the panel and escnok hides it again and sets DamageManager.escno. A second
		// escon followed by escok saves the counts, stores "run" under runaway, leaves the room
		// and loads the menu scene.
		Host.Press(esc, "escon");
		Assert.True(panel.activeSelf);
		Host.Press(esc, "escnok");
		Assert.False(panel.activeSelf);
		Assert.True(DamageManager.escno);
		Host.Press(esc, "escon");
		Host.Press(esc, "escok");
		Host.Frames(1);

		Assert.Equal(new[] { 40, 4, 6, 7 }, new[] { "gun", "rocket", "missle", "bomb" }.Select(k => ObscuredPrefs.GetInt(k)));
		Assert.Equal("run", ObscuredPrefs.GetString("runaway"));
		Assert.Null(PhotonNetwork.room);
		Assert.Equal(WorkerMenu.SceneNameMenu, Application.loadedLevelName);
	}

	[Fact]
	public void B11_SidesNamesAndRanks()
	{
		// The side, name, shield and win prefs go to ObscuredPrefs, but "tower color" goes to
		// plain PlayerPrefs. The local tank is expected to reach HP 150, while the other player's
		// tank keeps 100.
		Prefs("side", "blue", "name", "ace", "shield", 5, "win", 3);
		PlayerPrefs.SetInt("tower color", 2);
		PhotonNetwork.playerName = "ace";
		GameObject t = Tank();
		setname sn = t.AddComponent<setname>();
		sn.f = Part(t, "front", typeof(Renderer));
		sn.b = Part(t, "back", typeof(Renderer));
		GameObject gb = t.transform.Find("HeadPart/GunBase").gameObject;
		gb.AddComponent<PhotonView>();
		gb.AddComponent<Renderer>();
		Setmaterialcolor smc = gb.AddComponent<Setmaterialcolor>();
		// Reflection fills every public GameObject field of Setmaterialcolor with a Renderer child
		// named after that field. A GameObject field added to that class later is therefore
		// covered too.
		foreach (FieldInfo f in typeof(Setmaterialcolor).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			f.SetValue(smc, Part(gb, f.Name, typeof(Renderer)));
		// A second Setmaterialcolor on GunBase2; on the other player's tank this child is asserted
		// not to turn blue.
		Part(gb, "GunBase2", typeof(Renderer), typeof(Setmaterialcolor));
		Resource("Blue Rank 1", typeof(PhotonView), typeof(NJGMapItem), typeof(follower)).tag = "Blue";
		Resource("Gold Rank 1", typeof(PhotonView), typeof(NJGMapItem), typeof(follower)).tag = "Gold";
		GameObject harvester = Make("harvester", typeof(Renderer), typeof(Setcolor1));
		Hud();
		Room("500");
		GameObject tank = Spawn("tank"), theirs = Spawn("tank");
		// Every PhotonView in the second tank gets owner 2, making it a remote tank. It stays
		// Untagged and keeps base HP until the setgold RPC reaches it.
		foreach (PhotonView v in theirs.GetComponentsInChildren<PhotonView>()) v.ownerId = 2;
		GameObject blue = Spawn("Blue Rank 1"), gold = Spawn("Gold Rank 1");
		Host.Frames(1);
		Assert.Equal("Untagged", theirs.tag);
		Assert.Equal(100, theirs.GetComponent<DamageManager>().HP);
		// The RPC on that tank's GunBase view is expected to set its tag to Gold and its
		// setname.name2 to "rival".
		theirs.transform.Find("HeadPart/GunBase").GetComponent<PhotonView>().RPC("setgold", PhotonTargets.All, "rival");
		Assert.Equal(new[] { "Gold", "rival" }, new[] { theirs.tag, theirs.GetComponent<setname>().name2 });
		Assert.NotEqual(Color.blue, theirs.transform.Find("HeadPart/GunBase/GunBase2").renderer.material.color);

		Transform gun = tank.transform.Find("HeadPart/GunBase");
		Assert.Equal("Blue", tank.tag);
		Assert.Equal("Blueplayer", gun.tag);
		Assert.All(gun.GetComponentsInChildren<Renderer>(), r => Assert.Equal(Color.blue, r.material.color));
		Assert.Equal("ace", tank.GetComponent<setname>().name2);
		Assert.Equal("3", tank.transform.Find("front").renderer.material.mainTexture.name);
		Assert.Equal(150, tank.GetComponent<DamageManager>().HP);
		Assert.Equal(3, ObscuredPrefs.GetInt("startrank"));
		Assert.Equal("fought", ObscuredPrefs.GetString("check_fight"));
		Assert.Equal(new[] { 7, 9 }, new[] { blue, gold }.Select(g => g.GetComponent<NJGMapItem>().type));
		Assert.Equal(2, harvester.GetComponent<Setcolor1>().winnum);
		Assert.Equal(Color.yellow, harvester.renderer.material.color);
	}

	/// <summary>
	/// Adds a single infinite-ammo launcher under a "guns" child that has its own WeaponController.
	/// The launcher is returned so callers can set more fields on it.
	/// </summary>
	static WeaponLauncher Arm(GameObject unit, string missile)
	{
		GameObject g = Part(unit, "guns", typeof(WeaponController));
		WeaponLauncher l = Launcher(g, "gun", missile);
		l.InfinityAmmo = true;
		g.GetComponent<WeaponController>().WeaponLists = new[] { l };
		return l;
	}

	/// <summary>The battle scene's AI part: harvester of side 1, a spawner with its turrets, chopper and bullet prefabs.</summary>
	static Spawner Field(int radius)
	{
		PlayerPrefs.SetInt("tower color", 1);
		Make("harvester", typeof(Renderer), typeof(Setcolor1));
		Hud();
		GameObject chopper = Resource("chopperin", typeof(PhotonView), typeof(AudioSource), typeof(Firong));
		chopper.GetComponent<Firong>().distance = 330;
		chopper.GetComponent<Firong>().colorcop = Part(chopper, "body", typeof(Renderer));
		Arm(chopper, "bullet_normal");
		// The bullet template has MoverBullet disabled. Unity clones keep a component's enabled
		// state, so spawned bullets stay where they appear and can be counted.
		Resource("bullet_normal", typeof(PhotonView), typeof(Rigidbody), typeof(MoverBullet), typeof(Damage)).GetComponent<MoverBullet>().enabled = false;
		Resource("aeroin", typeof(PhotonView));
		Spawner sp = Make("spawner", typeof(Spawner)).GetComponent<Spawner>();
		sp.ObjectSpawn = chopper;
		sp.Radiun = radius;
		// Reflection sets Spawner's public fields t1 to t7. If one of those fields did not exist,
		// GetField would return null and SetValue would throw NullReferenceException.
		for (int i = 1; i <= 7; i++) typeof(Spawner).GetField("t" + i).SetValue(sp, Inactive("t" + i));
		return sp;
	}

	static GameObject[] Live(string name) { return Host.Live().Where(g => g.name == name).ToArray(); }

	[Fact]
	public void B12_AiSpawnsTakesSidesChasesAndFires()
	{
		// The name "ace" is expected to appear as shootername on the chopper's bullets.
		Prefs("name", "ace");
		Spawner sp = Field(10);
		Make("rival").tag = "Gold";
		GameObject ally = Make("ally");
		ally.tag = "Blue";
		ally.transform.position = new Vector3(5, 0, 0);
		sp.t1.AddComponent<AudioSource>();
		Firong turret = sp.t1.AddComponent<Firong>();
		turret.distance = 1000;
		turret.colour = Part(Make("700"), "colour", typeof(setcolor));
		turret.colour.GetComponent<setcolor>().winnum = 2;
		// The cannon launcher's bullet_cannon is a separate "shell" prefab, and its clones are
		// counted at the end.
		Arm(sp.t1, "bullet_cannon").bullet_cannon = Host.Prefab("shell");
		foreach (string n in new[] { "artillery_tower", "artillery", "carrier" }) Resource(n, typeof(PhotonView));
		Make("tower point", typeof(tanggen));
		Make("artillery point", typeof(tanggen2));
		Make("carrier point", typeof(PhotonView), typeof(csp));
		GameObject cs = Make("carrier point 2", typeof(PhotonView), typeof(carrierspawn));
		Room("500");
		// After one second, turret t1 (range 1000) is expected to be active and aiming at the Blue
		// ally at x 5. The tower and artillery points each spawn one unit, and the carrier appears
		// at (0, 16, 10). A carriersp RPC to the master adds a second carrier, and no chopper
		// exists yet.
		Host.Seconds(1);

		Assert.True(sp.t1.activeSelf);
		Assert.Same(ally, turret.go);
		Assert.Single(Live("artillery_tower(Clone)"));
		Assert.Single(Live("artillery(Clone)"));
		Assert.Equal(new Vector3(0, 16, 10), Live("carrier(Clone)").Single().transform.position);
		cs.GetComponent<PhotonView>().RPC("carriersp", PhotonTargets.MasterClient);
		Assert.Equal(2, Live("carrier(Clone)").Length);
		Assert.Empty(Live("chopperin(Clone)"));

		// The first chopper appears by 11.1 s, owned by the scene (owner 0). A frame later it is
		// Blue, its body is blue and it targets the Gold rival. Six seconds after that it is
		// expected at height 18 to 18.2.
		Host.Seconds(11.1f);
		GameObject heli = Live("chopperin(Clone)").Single();
		Assert.Equal(0, heli.GetComponent<PhotonView>().ownerId);
		Host.Frames(1);
		Assert.Equal("Blue", heli.tag);
		Assert.Equal(Color.blue, heli.transform.Find("body").renderer.material.color);
		Assert.Same(GameObject.Find("rival"), heli.GetComponent<Firong>().go);
		Host.Seconds(6);

		Assert.InRange(heli.transform.position.y, 18f, 18.2f);
		Assert.Contains(Live("bullet_normal(Clone)"), b => b.GetComponent<Damage>().shootername == "ace");
		// One shot a re-arm of 0 to 7 s in 18 s, not one every few frames.
		Assert.InRange(Live("shell(Clone)").Length, 1, 10);
	}

	[Fact]
	public void B12_DefendedSideGetsNoAircraftUntilTheDefenderGoes()
	{
		// A Blueplayer-tagged GunBase keeps choppers away for 19 s. Within 1.1 s of its
		// destruction exactly one chopper appears.
		Field(10);
		GameObject defender = Make("GunBase");
		defender.tag = "Blueplayer";
		Room("500");
		Host.Seconds(19);
		Assert.Empty(Live("chopperin(Clone)"));

		UnityEngine.Object.Destroy(defender);
		Host.Seconds(1.1f);
		Assert.Single(Live("chopperin(Clone)"));
	}

	[Fact]
	public void B12_QuickBattleRoomsBringPlanesToo()
	{
		Spawner sp = Field(10);
		// With LockY the plane stays at y 0. Room "10000" is expected to bring an aeroin plane
		// within 12.1 s, with x scale between 5 and 19.
		sp.LockY = true;
		Make("GunBase").tag = "Blueplayer";
		Room("10000");
		Host.Seconds(12.1f);

		GameObject plane = Live("aeroin(Clone)").Single();
		Assert.Equal(0, plane.transform.position.y);
		Assert.InRange(plane.transform.localScale.x, 5, 19);
	}

	[Fact]
	public void B12_OnlyTheMasterSpawns()
	{
		// The room already holds one player, so joining it makes this client a non-master. After
		// 13 s no clone of any spawnable exists.
		PhotonHost.AddRoom("500", 1, 6);
		PhotonNetwork.ConnectUsingSettings("1");
		Host.Frames(1);
		PhotonNetwork.JoinRoom("500");
		Host.Frames(1);
		Field(10);
		Resource("artillery", typeof(PhotonView));
		Resource("carrier", typeof(PhotonView));
		Make("artillery point", typeof(tanggen2));
		Make("carrier point", typeof(PhotonView), typeof(csp));
		Host.Seconds(13);

		Assert.False(PhotonNetwork.isMasterClient);
		Assert.Empty(Host.Live().Where(g => g.name.EndsWith("(Clone)")));
	}

	[Fact]
	public void B13_LeaversPostMinusOneForTheirSideFromTheOwner()
	{
		// Team counts start at 3 and 2. Each local leaver posts minus one for its own side, while
		// the goldleft owned by player 2 posts nothing, giving 2 and 1.
		Server.Teams["500"] = new[] { 3, 2 };
		Room("500");
		Make("blue", typeof(PhotonView), typeof(blueleft));
		Make("gold", typeof(PhotonView), typeof(goldleft));
		Make("other", typeof(PhotonView), typeof(goldleft)).GetComponent<PhotonView>().ownerId = 2;
		Host.Frames(2);

		Assert.Equal(new[] { 2, 1 }, Server.Teams["500"]);
	}

	[Fact]
	public void B14_PhysicsHelpers()
	{
		// pop is expected to give an upward velocity. push clears isKinematic within 0.1 s, and
		// rigidoff starts kinematic until rigidon is pressed.
		Rigidbody up = Make("pop", typeof(Rigidbody), typeof(pop)).rigidbody;
		Rigidbody pushed = Make("push", typeof(Rigidbody), typeof(push)).rigidbody;
		pushed.isKinematic = true;
		rigidoff held = Make("held", typeof(Rigidbody), typeof(rigidoff)).GetComponent<rigidoff>();
		Assert.True(held.rb.isKinematic);
		GameObject bullet = new GameObject("bullet");
		bullet.AddComponent<MoverBullet>().enabled = false;
		bullet.AddComponent<NoPhoton>();
		cfbutton cf = Make("controls", typeof(cfbutton)).GetComponent<cfbutton>();
		cf.shootg = Make("shoot", typeof(PlayMakerFSM));
		cf.siegeg = Make("siege", typeof(PlayMakerFSM));
		cf.reloadg = Make("reload", typeof(PlayMakerFSM));
		// Fire11 and Siege are held for two frames, then reload for one more. The expected "next"
		// event counts are 3, 4 and 1.
		Host.SetButton("Fire11", true);
		Host.SetButton("Siege", true);
		Host.Frames(2);
		Host.SetButton("reload", true);
		Host.Frames(1);

		Assert.True(up.velocity.y > 0);
		Assert.Equal(new[] { 3, 4, 1 }, new[] { cf.shoot, cf.siege, cf.reload }.Select(f => f.Fsm.Events.Count(e => e == "next")));
		Host.Seconds(0.1f);
		Assert.False(pushed.isKinematic);
		Host.Press(held, "rigidon");
		Assert.False(held.rb.isKinematic);
		// NoPhoton is expected to move a bullet with MoverBullet disabled forward along z and to
		// destroy it within 5 s.
		Assert.True(bullet.transform.position.z > 0);
		Host.Seconds(5);
		Assert.True(bullet == null);
	}
}
