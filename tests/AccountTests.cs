/*
 * Drives the login, register, side-choice and title-screen components through the test host. Each
 * test builds a scene, seeds accounts in Server.Accounts and sets the GAME_SERVER, SIGNIN_ID and
 * SIGNIN_NAME environment settings. It then presses component methods by name, clicks and types at
 * screen points, and advances frames or seconds. Results are read back from ObscuredPrefs,
 * PlayerPrefs, the server's accounts, the loaded level name, the log and the drawn controls. The
 * environment settings are shared by the whole process, so tests that point GAME_SERVER at a
 * closed port put it back before asserting.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CodeStage.AntiCheat.ObscuredTypes;
using GameServer;
using UnityEngine;
using Xunit;

public class AccountTests : World
{
	/// <summary>
	/// Replaced by every call to Scene, so after a second Scene the checks read the newly built
	/// Login, not the first one.
	/// </summary>
	Login login;

	static UILabel Label(string name) { return Make(name, typeof(UILabel)).GetComponent<UILabel>(); }
	static GameObject Panel(string name) { GameObject g = Make(name); g.SetActive(false); return g; }

	/// <summary>
	/// Wires a Login to a Register that points back at it and gives every panel and label field a
	/// fresh object. The panels start inactive, so a test can tell exactly which ones the login
	/// code switches on.
	/// </summary>
	Login Scene()
	{
		login = Make("login", typeof(Login)).GetComponent<Login>();
		login.Reg = Make("register", typeof(Register)).GetComponent<Register>();
		login.Reg.Log = login;
		login.gc = Panel("gc"); login.gc_choose_side = Panel("choose"); login.gc_login = Panel("gclogin");
		login.ask = Panel("ask"); login.nam = Panel("nam"); login.noline = Panel("noline");
		login.pingtest = Label("ping"); login.nameo = Label("name");
		login.debug = Label("debug"); login.debug3 = Label("debug3"); login.debug4 = Label("debug4"); login.debug5 = Label("debug5");
		return login;
	}

	/// <summary>
	/// Binds loopback port 0 so the system picks a free port, reads that number, then stops
	/// listening. Connections to the returned address are refused, which makes WWW requests and
	/// Ping attempts to it fail.
	/// </summary>
	static string ClosedPort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return "http://127.0.0.1:" + port;
	}

	/// <summary>
	/// Every stat is n plus its own offset, so AssertLoaded notices two swapped fields. For
	/// example, n = 3 gives Win 3, Gold 4, Cry 5 and so on up to MBomb 16.
	/// </summary>
	static Account Seed(string user, string password, string nick, int n)
	{
		Account a = new Account { Password = password, Nick = nick, Side = "blue", Win = n, Gold = n + 1, Cry = n + 2, Speed = n + 3, Shield = n + 4, Damage = n + 5,
			Gun = n + 6, MGun = n + 7, Missile = n + 8, MMissile = n + 9, Rocket = n + 10, MRocket = n + 11, Bomb = n + 12, MBomb = n + 13 };
		Server.Accounts[user] = a;
		return a;
	}

	/// <summary>
	/// Compares all sixteen stored values as one array against the account, after checking that
	/// level SEC14 was loaded.
	/// </summary>
	static void AssertLoaded(Account a)
	{
		Assert.Equal("SEC14", Application.loadedLevelName);
		Assert.Equal(new object[] { a.Win, a.Gold, a.Cry, a.Side, a.Speed, a.Shield, a.Damage, a.Gun, a.MGun, a.Missile, a.MMissile, a.Rocket, a.MRocket, a.Bomb, a.MBomb, a.Nick },
			new object[] { ObscuredPrefs.GetInt("win"), ObscuredPrefs.GetInt("gold"), ObscuredPrefs.GetInt("cry"), ObscuredPrefs.GetString("side"),
				ObscuredPrefs.GetInt("speed"), ObscuredPrefs.GetInt("shield"), ObscuredPrefs.GetInt("damage"), ObscuredPrefs.GetInt("gun"),
				ObscuredPrefs.GetInt("mgun"), ObscuredPrefs.GetInt("missle"), ObscuredPrefs.GetInt("mmissle"), ObscuredPrefs.GetInt("rocket"),
				ObscuredPrefs.GetInt("mrocket"), ObscuredPrefs.GetInt("bomb"), ObscuredPrefs.GetInt("mbomb"), ObscuredPrefs.GetString("name") });
	}

	static void ClickRect(float x, float y, float w, float h) { Host.ClickAt(x + w / 2, y + h / 2); }

	/// <summary>
	/// Types into the user and password fields and then clicks the login button. At the stub's
	/// 1024×768 screen the integer divisions give the user field point (342, 291) and the password
	/// field point (342, 391).
	/// </summary>
	void LoginForm(string user, string password)
	{
		Host.TypeAt(Screen.width / 3 + 1, Screen.height / 72 * 29 + 1, user);
		Host.TypeAt(Screen.width / 3 + 1, Screen.height / 72 * 39 + 1, password);
		// The button rectangle is 306, 630, 204 by 76, so the click lands at its centre, (408,
		// 668).
		ClickRect(Screen.width / 54 * 17, Screen.height / 72 * 63, Screen.width / 5, Screen.height / 10);
		Host.Frames(4);
	}

	[Fact]
	public void L1_FirstSignUpChoosesSideRegistersLogsInAndLoadsSEC14()
	{
		Seed("g1", "other", "Gina", 0);
		// The sign-in id names g1, an account that already exists with another password. The
		// game-centre registration below is expected to fail and show the gc panel again.
		Environment.SetEnvironmentVariable("SIGNIN_ID", "g1");
		Scene();
		Host.Frames(1);
		Assert.True(login.gc.activeSelf);

		Host.Press(login, "regwithgamecenter");
		Assert.True(login.gc_choose_side.activeSelf);
		Host.Press(login, "chooseblue");
		Host.Frames(6);
		Assert.Equal(" gclogin fail ", login.debug5.text);
		Assert.True(login.gc.activeSelf);
		Assert.False(login.nam.activeSelf);

		// The unknown-player path instead creates a new account whose id starts with "Un", stores
		// it with side gold, and keeps a password that does not contain the id.
		Host.Press(login, "regwiasunknown");
		Host.Press(login, "choosegold");
		Host.Frames(10);
		string id = ObscuredPrefs.GetString("id");
		Assert.StartsWith("Un", id);
		Assert.Equal("gold", Server.Accounts[id].Side);
		Assert.Equal(new[] { "ok", "true", id }, new[] { ObscuredPrefs.GetString("regi_gc"), ObscuredPrefs.GetString("un"), ObscuredPrefs.GetString("user") });
		Assert.Equal(Server.Accounts[id].Password, ObscuredPrefs.GetString("pass"));
		Assert.DoesNotContain(id, Server.Accounts[id].Password);
		Assert.Equal("ok", PlayerPrefs.GetString("first"));
		AssertLoaded(Server.Accounts[id]);
	}

	[Fact]
	public void L2_ReturningPlayerLogsInWithStoredAccountOrSignIn()
	{
		Account stored = Seed("r1", "pw1", "Rex", 3);
		ObscuredPrefs.SetString("regi_gc", "ok");
		ObscuredPrefs.SetString("un", "true");
		ObscuredPrefs.SetString("user", "Rex");
		ObscuredPrefs.SetString("id", "r1");
		ObscuredPrefs.SetString("pass", "pw1");
		Scene();
		// Eight frames cover the automatic login with the stored id and password, filling the name
		// label and loading SEC14.
		Host.Frames(8);
		Assert.False(login.gc.activeSelf);
		Assert.Equal("Rex", login.nameo.text);
		AssertLoaded(stored);

		Account signedIn = Seed("r2", "r2PASSWORD_SUFFIX", "Ria", 40);
		// Setting "un" to "non" makes the next scene log in through the sign-in id r2 instead. The
		// count of 2 then confirms that both passes loaded the level.
		ObscuredPrefs.SetString("un", "non");
		Environment.SetEnvironmentVariable("SIGNIN_ID", "r2");
		Environment.SetEnvironmentVariable("SIGNIN_NAME", "Ria");
		Scene();
		Host.Frames(8);
		Assert.Equal(2, Host.Log.Count(l => l == "Level loaded: SEC14"));
		Assert.Equal("r2", ObscuredPrefs.GetString("id"));
		AssertLoaded(signedIn);
	}

	[Fact]
	public void L3_LoginFormChecksFieldsShowsRefusalAndLogsIn()
	{
		Account tom = Seed("tom", "pw", "Tom", 7);
		Scene();
		Host.Frames(1);
		Host.Press(login, "regwithoutgamecenter");
		Host.Frames(2);
		Host.Click("BACK");
		Host.Frames(2);
		Assert.NotNull(Host.Find("PasswordField"));

		// An empty user field is refused before any request is sent, and a wrong password draws
		// the server refusal.
		LoginForm("", "pw");
		Assert.True(Drawn("Enter your information \n"));
		LoginForm("tom", "bad");
		Assert.True(Drawn("login-FAILED"));
		LoginForm("tom", "pw");
		Assert.Equal("tom", ObscuredPrefs.GetString("id"));
		AssertLoaded(tom);
	}

	[Fact]
	public void L4_RegisterFormChecksFieldsAndRegisters()
	{
		Scene();
		Host.Frames(1);
		Host.Press(login, "regwithoutgamecenter");
		Host.Frames(2);
		// The rectangle is 379, 352, 102 by 192 at 1024×768, so the click at its centre opens the
		// three-field register form.
		ClickRect(Screen.width / 5 + Screen.width / 40 * 7, Screen.height / 3 + Screen.height / 8, Screen.width / 10, Screen.height / 4);
		Host.Frames(2);
		Assert.Equal(3, Host.Drawn.Count(d => d.Kind == "TextField"));

		Action<string, string, string> form = (user, password, again) =>
		{
			Host.TypeAt(Screen.width / 2 + 1, Screen.height / 72 * 29 + 1, user);
			Host.TypeAt(Screen.width / 2 + 1, Screen.height / 72 * 39 + 1, password);
			Host.TypeAt(Screen.width / 2 + 1, Screen.height / 72 * 49 + 1, again);
			Host.Click("REGISTER");
			Host.Frames(4);
		};
		// Mismatched passwords are checked first, then empty fields; only the third try registers
		// "ann" with the default side blue.
		form("ann", "a1", "b1");
		Assert.True(Drawn("Re-enter password \n"));
		form("", "a1", "a1");
		Assert.True(Drawn("Enter your information \n"));
		form("ann", "a1", "a1");
		Assert.True(Drawn("Register succes"));
		Assert.Equal(new[] { "a1", "blue" }, new[] { Server.Accounts["ann"].Password, Server.Accounts["ann"].Side });
		// The credentials land in ObscuredPrefs under "u" and "p", while the plain PlayerPrefs key
		// "p" stays empty.
		Assert.Equal(new[] { "ann", "a1", "" }, new[] { ObscuredPrefs.GetString("u"), ObscuredPrefs.GetString("p"), PlayerPrefs.GetString("p") });

		// The first BACK closes the register form and the second returns to the login form. The
		// click at x 540 then switches the register flag on again.
		Host.Click("BACK");
		Host.Frames(2);
		Assert.Equal(0, Host.Drawn.Count(d => d.Kind == "TextField"));
		Host.Click("BACK");
		Host.Frames(2);
		Assert.False(login.register);
		Assert.NotNull(Host.Find("PasswordField"));
		ClickRect(Screen.width / 54 * 30, Screen.height / 72 * 63, Screen.width / 5, Screen.height / 10);
		Host.Frames(2);
		Assert.True(login.register);
		Assert.True(Drawn("BACK") && Host.Find("PasswordField") == null);
	}

	[Fact]
	public void L5_NetworkCheckReportsAvailableOrNoNetworkAfter10s()
	{
		Scene();
		Host.Frames(1);
		Assert.Equal("Network available.", login.pingtest.text);
		Assert.True(login.online);

		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", ClosedPort());
		Scene();
		// At 9.9 s the check is still running and at 10.1 s it has given up. GAME_SERVER is
		// restored before the asserts, because a failing assert would otherwise leave the closed
		// port set for later tests.
		Host.Seconds(9.9f);
		string checking = login.pingtest.text;
		Host.Seconds(0.2f);
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		Assert.Equal("Checking network...", checking);
		Assert.Equal("No network.", login.pingtest.text);
		Assert.False(login.online);
	}

	[Fact]
	public void L6_LoginPanelsOfflineRetryResetAndAsk()
	{
		Account rex = Seed("r1", "pw1", "Rex", 3);
		ObscuredPrefs.SetString("regi_gc", "ok");
		ObscuredPrefs.SetString("un", "true");
		ObscuredPrefs.SetString("id", "r1");
		ObscuredPrefs.SetString("pass", "pw1");
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		// With the server unreachable the stored-account login fails within three frames. The
		// setting is restored right away so that the "nam22" retry below can succeed.
		Environment.SetEnvironmentVariable("GAME_SERVER", ClosedPort());
		Scene();
		Host.Frames(3);
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		Assert.Equal(" gclogin fail ", login.debug5.text);
		Host.Press(login, "offline");
		Assert.True(login.noline.activeSelf);
		Assert.False(login.gc.activeSelf || login.gc_choose_side.activeSelf || login.gc_login.activeSelf || login.nam.activeSelf);
		// Any key dismisses the ask panel.
		Host.AnyKey = true;
		Host.Frames(1);
		Assert.False(login.ask.activeSelf);
		Host.Press(login, "nam22");
		Host.Frames(6);
		AssertLoaded(rex);

		Scene();
		// Reset clears the stored registration flags and shows the gc and ask panels again.
		// LoginCntr's regi_name then swaps the ask panel for the register panel.
		Host.Press(login, "reset");
		Host.Frames(1);
		Assert.Equal(new[] { "nok", "non" }, new[] { ObscuredPrefs.GetString("regi_gc"), ObscuredPrefs.GetString("un") });
		Assert.True(login.gc.activeSelf && login.ask.activeSelf);
		LoginCntr cntr = Make("cntr", typeof(LoginCntr)).GetComponent<LoginCntr>();
		cntr.ask = login.ask;
		cntr.regi = Panel("regi");
		Host.Press(cntr, "regi_name");
		Host.Frames(1);
		Assert.True(cntr.regi.activeSelf);
		Assert.False(login.ask.activeSelf);
	}

	[Fact]
	public void L7_TitleScreenChoosesSideThenShowsLogin()
	{
		MenuGUI menu = Make("menu", typeof(MenuGUI)).GetComponent<MenuGUI>();
		menu.logintex = new Texture2D { name = "logintex" };
		// The title screen is expected to release the cursor lock on its first frame.
		Screen.lockCursor = true;
		Host.Frames(1);
		Assert.Equal("Label", Host.Drawn[0].Kind);
		Assert.NotEmpty(Host.Drawn[0].Text);
		Assert.True(Drawn("Choose your side") && Drawn("RED") && Drawn("BLUE"));
		Assert.False(Screen.lockCursor);
		Host.Click("RED");
		Host.Frames(2);
		Assert.True(menu.red && menu.login);
		Assert.True(Drawn("logintex"));
		// After RED is chosen only the login texture is drawn, with no button.
		Assert.Null(Host.Find("Button"));
	}
}
