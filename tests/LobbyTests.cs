/*
 * Tests WorkerMenu's lobby flow: connecting, the tower board, the tower trigger dialog, creating
 * or joining rooms, quick battle and the tutorial. It also covers the tower map, tower colouring
 * and the flag. Tower builds a Battle-tagged tower with an SNum count label and a "colour"
 * setcolor child plus six part renderers. Menu sets every WorkerMenu field while its object is
 * inactive and activates it only afterwards, so the component's Awake runs with its fields already
 * set. Enter and Join chain these with waits to reach the enter dialog or a joined room. Tests
 * then assert on labels, active states, the loaded level and Server.Teams.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class LobbyTests : World
{
	/// <summary>
	/// Each call makes a new label, so every WorkerMenu label field gets its own object.
	/// </summary>
	static UILabel L() { return Make("label", typeof(UILabel)).GetComponent<UILabel>(); }
	static GameObject Off(string name) { GameObject g = Make(name); g.SetActive(false); return g; }
	/// <summary>
	/// Every part has its own Renderer, so a tower has seven renderers: the colour child plus b1 to
	/// b6. M8 counts all seven.
	/// </summary>
	static GameObject Part(GameObject t) { GameObject p = Make("part", typeof(Renderer)); p.transform.parent = t.transform; return p; }
	static int Count(string name) { return Host.Live().Count(g => g.name == name); }

	static GameObject Tower(string name, int winnum = 1)
	{
		GameObject t = Make(name, typeof(Animation), typeof(SNum));
		t.tag = "Battle";
		t.GetComponent<SNum>().num = L();
		setcolor s = Part(t).AddComponent<setcolor>();
		// Setting a component's name renames its GameObject, which lets transform.Find("colour")
		// reach it in M7.
		s.name = "colour";
		s.winnum = winnum;
		s.b1 = Part(t); s.b2 = Part(t); s.b3 = Part(t); s.b4 = Part(t); s.b5 = Part(t); s.b6 = Part(t);
		return t;
	}

	static WorkerMenu Menu(string side = "blue")
	{
		ObscuredPrefs.SetString("side", side);
		GameObject g = Off("selector");
		WorkerMenu m = g.AddComponent<WorkerMenu>();
		m.fire1 = Host.Prefab("fire1"); m.fire2 = Host.Prefab("fire2");
		m.teamq = Make("teamq"); m.DOME = Off("DOME"); m.entertower = Off("enter"); m.fulltower = Off("full"); m.reloadbtn = Off("reload");
		m.numplayer = L(); m.numproom = L(); m.bluen = L(); m.goldn = L(); m.nmsg = L(); m.difflevel = L(); m.towernumber = L();
		g.SetActive(true);
		return m;
	}

	/// <summary>Connected, then on a tower's trigger with its dialog up.</summary>
	static WorkerMenu Enter(string tower, string side = "blue")
	{
		GameObject t = Tower(tower);
		WorkerMenu m = Menu(side);
		// Three frames let the menu connect. After the trigger, 1.1 s covers the one-second delay
		// before the dialog shows, as M3 checks.
		Host.Frames(3);
		Host.Trigger(m.gameObject, t);
		Host.Seconds(1.1f);
		return m;
	}

	/// <summary>From a fresh world, a player of that side joins the tower that others hold and play in.</summary>
	static void Join(string tower, string side)
	{
		// Each Join starts from a fresh world in which the room already has two players and the
		// Demo1 level.
		Host.Reset();
		PhotonHost.AddRoom(tower, 2, 6, "Demo1");
		Host.Press(Enter(tower, side), "createorjoin");
		Host.Frames(3);
	}

	[Fact]
	public void M1_ConnectsWithStoredNameAndDisconnectLoadsLost()
	{
		ObscuredPrefs.SetString("name", "Ann");
		PhotonHost.AddRoom("500", 2, 6);
		Tower("500");
		GameObject ui = Make("ui");
		ui.tag = "uiui";
		Object.DontDestroyOnLoad(ui);
		WorkerMenu m = Menu();
		// Menu is expected to take the player name from the stored "name" pref and to turn on
		// scene sync before any frame runs.
		Assert.Equal("Ann", PhotonNetwork.playerName);
		Assert.True(PhotonNetwork.automaticallySyncScene);
		Host.Frames(3);
		Assert.Equal("Connected to Server.", m.nmsg.text);
		// With one room of two players seeded, usernum is expected to report 3 players in 1 room.
		m.usernum();
		Assert.Equal("3", m.numplayer.text);
		Assert.Equal("1", m.numproom.text);
		PhotonHost.Disconnect();
		Host.Frames(2);
		Assert.Equal("lost", Application.loadedLevelName);
		// The uiui object survived loads through DontDestroyOnLoad, yet it is expected to be
		// destroyed on disconnect. Assert.False uses UnityEngine.Object's bool conversion, which
		// is false once the object is destroyed.
		Assert.False(ui);
	}

	[Fact]
	public void M1_RefusedConnectionLoadsLostWhereReloadReconnects()
	{
		PhotonHost.RefuseConnection = true;
		WorkerMenu lost = null;
		// The hook builds a new menu whenever "lost" loads. The later asserts use that instance,
		// not the first one.
		Host.OnLevel("lost", () => lost = Menu());
		Menu();
		Host.Frames(3);
		Assert.Equal("lost", Application.loadedLevelName);
		Host.Frames(1);
		Assert.StartsWith("Not connected.", lost.nmsg.text);
		PhotonHost.RefuseConnection = false;
		Host.Press(lost, "reload");
		Host.Frames(3);
		Assert.True(lost.reloadbtn.activeSelf);
		Assert.Equal("Connected to Server.", lost.nmsg.text);
		Assert.Equal("lost", Application.loadedLevelName);
		Assert.Equal("tank 0.9", PhotonNetwork.gameVersion);
	}

	[Fact]
	public void M1_RegainedFocusLoadsRebootUnlessPauseno()
	{
		WorkerMenu m = Menu();
		Host.Frames(3);
		// After pauseno, regaining focus loads nothing, so loadedLevelName stays empty. pauseyes
		// turns that back on, and the next focus loads "reboot".
		Host.Press(m, "pauseno");
		Host.Focus(true);
		Host.Frames(1);
		Assert.Equal("", Application.loadedLevelName);
		Host.Press(m, "pauseyes");
		Host.Focus(true);
		Host.Frames(1);
		Assert.Equal("reboot", Application.loadedLevelName);
	}

	[Fact]
	public void M2_BoardShowsFullAndOpenRoomsAndCountsEvery15s()
	{
		PhotonHost.AddRoom("500", 6, 6);
		PhotonHost.AddRoom("1500", 2, 6);
		GameObject full = Tower("500"), open = Tower("1500"), late = Tower("2500");
		open.transform.position = new Vector3(10, 0, 0);
		Menu();
		// The full room (6 of 6) plays "nnn" and the open one plays "idle". fire1 marks the open
		// tower's position and fire2 the full one.
		Assert.Equal("nnn", full.animation.playing);
		Assert.Equal("idle", open.animation.playing);
		Assert.Equal("6", full.GetComponent<SNum>().num.text);
		Assert.Equal("2", open.GetComponent<SNum>().num.text);
		Assert.Equal(new Vector3(10, 0, 0), Host.Live().Single(g => g.name == "fire1(Clone)").transform.position);
		Assert.Equal(1, Count("fire2(Clone)"));
		PhotonHost.AddRoom("2500", 3, 6);
		// The 15 s recount reaches "2500" and adds new effects without clearing the old ones.
		// fire1 goes from 1 to 3 (open and late) and fire2 from 1 to 2.
		Host.Seconds(15.1f);
		Assert.Equal("3", late.GetComponent<SNum>().num.text);
		Assert.Equal(3, Count("fire1(Clone)"));
		Assert.Equal(2, Count("fire2(Clone)"));
	}

	[Fact]
	public void M3_BattleTriggerShowsCountsThenEnterDialog()
	{
		PhotonHost.AddRoom("500", 4, 6);
		PhotonHost.AddRoom("1500", 1, 6);
		Server.Teams["500"] = new[] { 3, 1 };
		GameObject t = Tower("500", 2);
		Tower("1500");
		WorkerMenu m = Menu("gold");
		Host.Frames(1);
		Host.Trigger(m.gameObject, t);
		// The tower's winnum 2 is copied into PlayerPrefs "tower color" as soon as the trigger
		// fires, before any frame.
		Assert.Equal(2, PlayerPrefs.GetInt("tower color"));
		Assert.Equal("A.I. Diffense Level 1", m.difflevel.text);
		Host.Frames(3);
		Assert.Equal("3", m.bluen.text);
		Assert.Equal("1", m.goldn.text);
		// The dialog and DOME stay hidden until a second has passed. "no" then hides the dialog,
		// DOME and teamq.
		Assert.False(m.DOME.activeSelf);
		Host.Seconds(1);
		Assert.True(m.entertower.activeSelf && m.DOME.activeSelf);
		Assert.False(m.fulltower.activeSelf);
		Assert.Equal("500", m.towernumber.text);
		Host.Press(m, "no");
		Assert.False(m.entertower.activeSelf || m.DOME.activeSelf || m.teamq.activeSelf);
	}

	[Fact]
	public void M3_OwnSideFullShowsFullDialogAndUnlistedTowerShowsEmpty()
	{
		// Three gold joins fill the gold side, so the trigger on that tower afterwards shows the
		// full dialog instead of the enter one.
		for (int i = 0; i < 3; i++) Join("3500", "gold");
		Host.Reset();
		PhotonHost.AddRoom("3500", 3, 6);
		GameObject listed = Tower("3500"), unlisted = Tower("1500");
		WorkerMenu m = Menu("gold");
		Host.Frames(1);
		Host.Trigger(m.gameObject, listed);
		Host.Seconds(1.1f);
		Assert.Equal("A.I. Diffense Level 4", m.difflevel.text);
		Assert.True(m.fulltower.activeSelf && m.DOME.activeSelf);
		Assert.False(m.entertower.activeSelf);
		Host.Press(m, "no");
		Host.Trigger(m.gameObject, unlisted);
		Host.Seconds(1.1f);
		Assert.Equal("A.I. Diffense Level 2", m.difflevel.text);
		// A tower with no room shows "empty" for both sides and still offers the enter dialog.
		Assert.Equal("empty", m.bluen.text);
		Assert.Equal("empty", m.goldn.text);
		Assert.True(m.entertower.activeSelf && !m.fulltower.activeSelf);
	}

	[Fact]
	public void M4_CreatesOnlineRoomPostsSetnumAndLoadsDemo1()
	{
		// Creating the room as blue is expected to post counts that replace the stored 2 and 2
		// with 1 and 0.
		Server.Teams["1500"] = new[] { 2, 2 };
		WorkerMenu m = Enter("1500");
		Host.Press(m, "createorjoin");
		Assert.False(m.entertower.activeSelf || m.DOME.activeSelf);
		Host.Frames(3);
		Assert.Equal("Demo1", Application.loadedLevelName);
		Assert.Equal("1500", PhotonNetwork.room.name);
		Assert.Equal(6, PhotonNetwork.room.maxPlayers);
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(new[] { 1, 0 }, Server.Teams["1500"]);
	}

	[Fact]
	public void M4_TakenNameJoinsTheRoomAndItsLevel()
	{
		Join("500", "blue");
		// In each Join, creating "500" fails because the name is taken, so the client joins
		// instead. The seeded two players plus this client make a player count of 3, and it is not
		// master.
		Join("500", "gold");
		Assert.Equal(new[] { 1, 1 }, Server.Teams["500"]);
		Assert.True(Logged("create failed"));
		Assert.Equal("Demo1", Application.loadedLevelName);
		Assert.Equal("500", PhotonNetwork.room.name);
		Assert.Equal(3, PhotonNetwork.room.playerCount);
		Assert.False(PhotonNetwork.isMasterClient);
	}

	[Fact]
	public void M4_FullRoomRetried10TimesThenOfflineRoomOfSide()
	{
		PhotonHost.AddRoom("500", 6, 6);
		WorkerMenu m = Enter("500", "gold");
		Host.Press(m, "createorjoin");
		// In 16 frames the full room is tried 10 times. After that a gold player gets offline room
		// "10001".
		Host.Frames(16);
		Assert.Equal(10, Host.Log.Count(l => l == "join failed"));
		Assert.Equal("Demo1", Application.loadedLevelName);
		Assert.Equal("10001", PhotonNetwork.room.name);
	}

	[Fact]
	public void M4_TowerOf10000OrMoreOpensOfflineRoom()
	{
		WorkerMenu m = Enter("10000");
		Host.Press(m, "createorjoin");
		Host.Frames(3);
		Assert.Equal("Demo1", Application.loadedLevelName);
		Assert.True(PhotonNetwork.offlineMode);
		Assert.Equal("10000", PhotonNetwork.room.name);
	}

	[Theory]
	[InlineData("blue", "10000")]
	[InlineData("gold", "10001")]
	public void M5_QuickBattleWithNoRoomOpensOfflineRoom(string side, string room)
	{
		WorkerMenu m = Menu(side);
		Host.Frames(3);
		Host.Press(m, "randomjoin");
		Assert.False(m.teamq.activeSelf);
		Host.Frames(3);
		Assert.Equal("Demo1", Application.loadedLevelName);
		Assert.True(PhotonNetwork.offlineMode);
		Assert.Equal(room, PhotonNetwork.room.name);
	}

	[Theory]
	[InlineData("blue", "9998", "tutor2")]
	[InlineData("gold", "9999", "tutor1")]
	public void M6_TutorialOpensOfflineRoomAndTutorLevel(string side, string room, string level)
	{
		WorkerMenu m = Menu(side);
		Host.Frames(3);
		Host.Press(m, "tutorial");
		Host.Frames(3);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(room, PhotonNetwork.room.name);
	}

	[Fact]
	public void M7_TowerMapSharesColoursAndMarkers()
	{
		ObscuredPrefs.SetString("side", "blue");
		// The stored 200/3 is shown as "66%", so the label truncates rather than rounds. Each
		// later change appears only after the next roughly 30 s refresh.
		Server.Towers.Remove("3500");
		GameObject blue = Tower("500", 0), gold = Tower("1500", 0);
		GameObject g = Off("map");
		Gettowerinfo info = g.AddComponent<Gettowerinfo>();
		info.stat1 = Make("s1"); info.stat2 = Make("s2"); info.stat3 = Make("s3"); info.stat4 = Make("s4"); info.stat5 = Make("s5");
		info.Guitarget = Make("gui", typeof(GUIMgr));
		UILabel percent = info.Guitarget.GetComponent<GUIMgr>().percent = L();
		g.SetActive(true);
		Assert.False(info.stat1.activeSelf);
		Host.Frames(2);
		Host.Seconds(1.1f);
		Assert.Equal("66%", percent.text);
		Assert.Equal(200f / 3, ObscuredPrefs.GetFloat("occu"), 3);
		Host.Press(info, "bluedraw");
		Host.Press(info, "golddraw");
		Assert.Equal(Color.blue, blue.transform.Find("colour").renderer.material.color);
		Assert.Equal(Color.yellow, gold.transform.Find("colour").renderer.material.color);
		// With Server.Stat at 3, checkstat then setstat activates stat1 to stat3 and leaves stat4
		// and stat5 off.
		Server.Stat = 3;
		Host.Press(info, "checkstat");
		Host.Frames(2);
		Host.Press(info, "setstat");
		Assert.True(info.stat1.activeSelf && info.stat2.activeSelf && info.stat3.activeSelf);
		Assert.False(info.stat4.activeSelf || info.stat5.activeSelf);
		Server.Towers["3500"] = 1;
		Host.Seconds(31);
		Assert.Equal("75%", percent.text);
		Server.Towers["1500"] = 1;
		Host.Seconds(30);
		Assert.Equal("100%", percent.text);
		// With GAME_SERVER cleared, the refresh keeps "100%". The original value is restored
		// before the assert so later steps reach the server again.
		string server = System.Environment.GetEnvironmentVariable("GAME_SERVER");
		System.Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Host.Seconds(30);
		System.Environment.SetEnvironmentVariable("GAME_SERVER", server);
		Assert.Equal("100%", percent.text);
		Server.Towers["1500"] = 2;
		Host.Seconds(30);
		Assert.Equal("75%", percent.text);
	}

	[Fact]
	public void M8_SetcolorfColoursTowerAndPartsBySide()
	{
		GameObject t = Tower("500", 2);
		setcolor s = t.GetComponentInChildren<setcolor>();
		// winnum 2 colours all seven renderers yellow and stores "yellow" as towercolor. winnum 3
		// turns all seven red but leaves towercolor at "yellow".
		Host.Press(s, "setcolorf");
		Assert.All(t.GetComponentsInChildren<Renderer>(), r => Assert.Equal(Color.yellow, r.material.color));
		Assert.Equal("yellow", ObscuredPrefs.GetString("towercolor"));
		s.winnum = 3;
		Host.Press(s, "setcolorf");
		Assert.Equal(7, t.GetComponentsInChildren<Renderer>().Count(r => r.material.color == Color.red));
		Assert.Equal("yellow", ObscuredPrefs.GetString("towercolor"));
	}

	[Fact]
	public void M9_FlagShowsHarvesterSideASecondAfterOff()
	{
		PlayerPrefs.SetInt("tower color", 1);
		GameObject h = Make("harvester", typeof(Renderer), typeof(Setcolor1));
		GUIInterface gi = Make("gui", typeof(GUIInterface)).GetComponent<GUIInterface>();
		gi.tower = h;
		gi.bflag = Off("bflag");
		gi.gflag = Make("gflag");
		Host.Frames(1);
		// off clears isTextSet at once. The flag and harvester colour change only after about one
		// second: still off at 0.9 s, on by 1.1 s.
		Host.Press(gi, "off");
		Assert.False(gi.isTextSet);
		Host.Seconds(0.9f);
		Assert.False(gi.bflag.activeSelf);
		Host.Seconds(0.2f);
		Assert.True(gi.isTextSet && gi.bflag.activeSelf);
		Assert.False(gi.gflag.activeSelf);
		Assert.Equal(Color.blue, h.renderer.material.color);
	}
}
