/*
 * Exercises the shop, upgrade, ad, rank-result and achievement scripts against a player seeded
 * both in the in-process server's Accounts and in ObscuredPrefs. Each script is built with New,
 * its null public fields are filled by Wire, and a Host frame lets it run before messages are sent
 * with Host.Press. The assertions then compare labels and panels, the prefs and the server Account
 * row, which the scripts are expected to keep in step.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using GameServer;
using UnityEngine;
using Xunit;

public class ShopTests : World
{
	// A registered player's row, and the prefs that login leaves from it.
	static Account Player(int win, int gold, int cry)
	{
		Account a = new Account { Password = "pw", Nick = "Ace", Side = "blue", Win = win, Gold = gold, Cry = cry, Speed = 2, Shield = 9 };
		Server.Accounts["g7"] = a;
		ObscuredPrefs.SetString("id", "g7");
		ObscuredPrefs.SetString("name", a.Nick);
		ObscuredPrefs.SetString("side", a.Side);
		// Keys and values pair by index, so a stat added to one array must be added at the same
		// position in the other.
		string[] keys = { "win", "gold", "cry", "speed", "shield", "damage", "gun", "mgun", "missle", "mmissle", "rocket", "mrocket", "bomb", "mbomb" };
		int[] values = { win, gold, cry, a.Speed, a.Shield, a.Damage, a.Gun, a.MGun, a.Missile, a.MMissile, a.Rocket, a.MRocket, a.Bomb, a.MBomb };
		for (int i = 0; i < keys.Length; i++) ObscuredPrefs.SetInt(keys[i], values[i]);
		return a;
	}

	// The scene objects the script's unset fields name; panels hidden unless listed as shown.
	static T Wire<T>(T script, params string[] shown) where T : MonoBehaviour
	{
		// Only public fields that are still null are filled, so fields the test set beforehand are
		// kept. A GameObject field gets a new object named after the field, active only when its
		// name is in shown. A MonoBehaviour-typed field gets a new object carrying that component.
		// Fields of any other type stay null.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.GetValue(script) == null))
		{
			if (f.FieldType == typeof(GameObject)) { GameObject g = Make(f.Name); g.SetActive(shown.Contains(f.Name)); f.SetValue(script, g); }
			else if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType)) f.SetValue(script, Make(f.Name, f.FieldType).GetComponent(f.FieldType));
		}
		return script;
	}

	static T New<T>() where T : MonoBehaviour { return Make(typeof(T).Name, typeof(T)).GetComponent<T>(); }

	static Setgold Shop()
	{
		Setgold s = Wire(New<Setgold>());
		// The frame runs after wiring, so the script's first update sees the prefs and the wired
		// labels.
		Host.Frames(1);
		return s;
	}

	static UIwin Upgrades(params string[] shown)
	{
		UIwin u = Wire(New<UIwin>(), shown);
		// f gets a Renderer so that S3 can read back the rank texture set on it through
		// renderer.material.
		u.f.AddComponent<Renderer>();
		return u;
	}

	static int[] Prefs(params string[] keys) { return keys.Select(k => ObscuredPrefs.GetInt(k)).ToArray(); }

	[Fact]
	public void S1_ShopBuysAmmoWithGoldAndRacksWithCrystals()
	{
		Account a = Player(3, 19, 22);
		PlayerPrefs.SetString("first", "ok");
		Setgold s = Shop();
		Assert.Equal(new[] { "19", "22", "5/5", "10/10", "3", "3" }, new[] { s.gold_l.text, s.cry_l.text, s.rocket_l.text, s.missle_l.text, s.name3.text, s.rank3.spriteName });
		Assert.Equal("no", PlayerPrefs.GetString("first"));

		// Starting from 19 gold and 22 crystals, the racks raise the maxima: rocket 5 to 6,
		// missile and bomb 10 to 11, and gun 10 to 12 over two presses. Each buy then adds one
		// round. Together these spend both balances to exactly 0 without showing a shortage panel.
		foreach (string m in new[] { "rocket_rack", "missle_rack", "bomb_rack", "gun_rack", "gun_rack", "buy_rocket", "buy_missle", "buy_bomb", "buy_gun" }) Host.Press(s, m);
		Assert.False(s.shortgold.activeSelf || s.shortcry.activeSelf);
		Assert.Equal(new[] { "0", "0", "6/6", "11/11", "11/11", "11/12" }, new[] { s.gold_l.text, s.cry_l.text, s.rocket_l.text, s.missle_l.text, s.bomb_l.text, s.gun_l.text });
		Assert.Equal(new[] { 0, 0 }, new[] { a.Gold, a.Cry });

		// With nothing left, a buy and a rack show both shortage panels and change neither the gun
		// label nor the prefs.
		Host.Press(s, "buy_gun");
		Host.Press(s, "gun_rack");
		Assert.True(s.shortgold.activeSelf && s.shortcry.activeSelf);
		Assert.Equal("11/12", s.gun_l.text);
		Assert.Equal(new[] { 11, 12, 0, 0 }, Prefs("gun", "mgun", "gold", "cry"));

		// With check_fight set, reopening the shop is expected to carry the weapon prefs into the
		// server account.
		ObscuredPrefs.SetString("check_fight", "fought");
		Shop();
		Assert.Equal(new[] { 11, 12, 6, 6, 11, 11 }, new[] { a.Gun, a.MGun, a.Rocket, a.MRocket, a.Bomb, a.MBomb });

		// setG(5) refills gold, and one gun round then costs 1, written to the prefs and the
		// account alike.
		s.setG(5);
		Host.Press(s, "buy_gun");
		Assert.Equal(new[] { 4, 4 }, new[] { ObscuredPrefs.GetInt("gold"), a.Gold });
	}

	[Fact]
	public void S2_RunAwayPostsTheShotsAndDedTakesTheRanksDeduction()
	{
		Account a = Player(20, 0, 0);
		ObscuredPrefs.SetInt("gun", 4);
		ObscuredPrefs.SetInt("mgun", 12);
		// runaway makes the opening shop show its panel and post the gun prefs 4 and 12 to the
		// account.
		ObscuredPrefs.SetString("runaway", "run");
		Setgold s = Shop();
		Assert.True(s.runaway.activeSelf);
		Assert.Equal(new[] { 4, 12 }, new[] { a.Gun, a.MGun });

		// At 20 wins, ded takes 2, leaving 18 and rank sprite 6.
		Host.Press(s, "ded");
		Assert.Equal(new[] { "18", "6" }, new[] { s.name3.text, s.rank3.spriteName });
		Assert.Equal(18, a.Win);

		// Once the local player's own tank has had a buffered Sethp, a newly opened shop hides the
		// runaway panel.
		GameObject tank = Make("tank", typeof(PhotonView), typeof(DamageManager));
		tank.GetComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
		tank.GetComponent<PhotonView>().RPC("Sethp", PhotonTargets.AllBuffered, 0, 18);
		Assert.False(Shop().runaway.activeSelf);
	}

	[Fact]
	public void S2_PenaltyDownToABandsLowestWinShowsThatBand()
	{
		Account a = Player(2, 0, 0);
		Setgold s = Shop();
		// From 2 wins each ded takes one: 2 to 1 keeps sprite 2, and 1 to 0 drops to sprite 1.
		Host.Press(s, "ded");
		Assert.Equal(new[] { "1", "2" }, new[] { s.name3.text, s.rank3.spriteName });
		Host.Press(s, "ded");
		Assert.Equal(new[] { "0", "1" }, new[] { s.name3.text, s.rank3.spriteName });
		Assert.Equal(0, a.Win);
	}

	[Fact]
	public void S3_UpgradesCost100CrystalsUpTo10AndAreSavedAndPosted()
	{
		Account a = Player(100, 0, 250);
		UIwin u = Upgrades("upgrade", "cube");
		// Levels speed 2, shield 9 and damage 0 show as 10000 + 1000 × level and as sliders at
		// level / 10. 100 wins give rank 8.
		Host.Frames(1);
		Assert.Equal(new[] { "12000", "19000", "10000", "Sergeant Major(8)", "8" }, new[] { u.speed.text, u.shield.text, u.damage.text, u.lbscore.text, u.f.renderer.material.mainTexture.name });
		Assert.Equal(new[] { 0.2f, 0.9f, 0f }, new[] { u.speedu.value, u.shieldu.value, u.damageu.value });
		Assert.Equal(8, ObscuredPrefs.GetInt("rank"));

		// From 250 crystals, shield 9 to 10 costs 100 (150 left), and the second add_shield stops
		// at the cap of 10. Damage 0 to 1 costs 100 (50 left), add_speed cannot be afforded, and
		// sub_speed takes speed 2 to 1 and returns 100, ending at 150.
		foreach (string m in new[] { "add_shield", "add_shield", "add_damage", "add_speed", "sub_speed" }) Host.Press(u, m);
		Assert.Equal(new[] { "11000", "20000", "11000", "150" }, new[] { u.speed.text, u.shield.text, u.damage.text, u.crys.text });

		// Leaving the panel saves the levels to prefs, posts them to the account, hides upgrade
		// and cube, and shows light3.
		Host.Press(u, "upgrade_exit");
		Assert.Equal(new[] { 1, 10, 1, 150 }, Prefs("speed", "shield", "damage", "cry"));
		Assert.Equal(new[] { 1, 10, 1, 150 }, new[] { a.Speed, a.Shield, a.Damage, a.Cry });
		Assert.True(!u.upgrade.activeSelf && !u.cube.activeSelf && u.light3.activeSelf);

		Host.Press(u, "settrue");
		Assert.True(u.store.activeSelf);
		Host.Press(u, "setfalse");
		Assert.False(u.store.activeSelf);
		// showdam writes its argument straight into the damage label.
		u.showdam(12.5f);
		Assert.Equal("12.5", u.damage.text);
	}

	[Fact]
	public void S4_AdResultChoosesThePanelAndAddcryGives10Crystals()
	{
		Account a = Player(0, 0, 30);
		// The WorkerMenu is the one object that both u.pp and ad.tt point at.
		WorkerMenu menu = New<WorkerMenu>();
		menu.nmsg = New<UILabel>();
		UIwin u = Upgrades("adget");
		u.pp = menu.gameObject;
		adad ad = New<adad>();
		ad.tt = menu.gameObject;
		ad.cube = u.cube;
		// Wire runs after tt and cube are set, so those are kept and only the remaining null
		// fields get new objects.
		Wire(ad);
		// Host.AdReady decides whether the ad button or the cooldown panel is shown on the next
		// frame.
		Host.AdReady = false;
		Host.Frames(1);
		Assert.True(!ad.adb.activeSelf && ad.cool.activeSelf);
		Host.AdReady = true;
		Host.Frames(1);
		Assert.True(ad.adb.activeSelf && !ad.cool.activeSelf);

		// AD_RESULT picks the outcome the ad reports: Skipped shows skipped, hides plyed, cube and
		// adb, and sets nopause to no.
		Environment.SetEnvironmentVariable("AD_RESULT", "Skipped");
		Host.Press(ad, "adplay");
		Assert.True(ad.skipped.activeSelf && !ad.plyed.activeSelf && !ad.cube.activeSelf && !ad.adb.activeSelf);
		Assert.Equal("no", PlayerPrefs.GetString("nopause"));
		Environment.SetEnvironmentVariable("AD_RESULT", "Finished");
		Host.Press(ad, "adplay");
		Assert.True(ad.plyed.activeSelf && ad.cube.activeSelf);

		// addcry adds 10 to the 30 crystals and posts 40 with speed and shield unchanged. It also
		// hides cube and adget and sets nopause to yes.
		Host.Press(u, "addcry");
		Assert.Equal("40", u.crys.text);
		Assert.Equal(40, ObscuredPrefs.GetInt("cry"));
		Assert.Equal(new[] { 40, 2, 9 }, new[] { a.Cry, a.Speed, a.Shield });
		Assert.False(u.cube.activeSelf || u.adget.activeSelf);
		Assert.Equal("yes", PlayerPrefs.GetString("nopause"));
	}

	static bridgescreen Bridge(int wins)
	{
		// The win pref is set before the script is built and the frame runs, so the screen reads
		// these wins.
		ObscuredPrefs.SetInt("win", wins);
		bridgescreen b = Wire(New<bridgescreen>());
		Host.Frames(1);
		return b;
	}

	[Fact]
	public void S5_RankResultAgainstTheRankTheTankStartedWith()
	{
		Player(7, 0, 0);
		GameObject tank = Make("tank", typeof(PhotonView), typeof(DamageManager));
		tank.GetComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
		// Sethp hands the tank its starting 7 wins, against which each Bridge result is compared.
		tank.GetComponent<PhotonView>().RPC("Sethp", PhotonTargets.AllBuffered, 0, 7);

		bridgescreen b = Bridge(9);
		// 9 wins beats 7, so the screen shows promoted at rank 5 Corporal, and checkstart shows
		// the starting rank 4 Specialist. 5 wins is below 7 and counts as demoted, and 7 counts as
		// no change.
		Assert.Equal(new[] { "5", "Corporal", "5", "You've been PROMOTED!" }, new[] { b.rankb.spriteName, b.llbscore_b.text, b.multiple.text, b.prodemo.text });
		Host.Press(b, "checkstart");
		Assert.Equal(new[] { "4", "Specialist" }, new[] { b.ranka.spriteName, b.lbscore.text });
		Assert.Equal("You've been DEMOTED!", Bridge(5).prodemo.text);
		Assert.Equal("No Change!", Bridge(7).prodemo.text);
	}

	[Fact]
	public void S6_AchievementsReportedForASignedInUserOnly()
	{
		Type[] unlocks = { typeof(GameCenterAch1Unlock), typeof(GameCenterAch2Unlock), typeof(GameCenterAch3Unlock), typeof(GameCenterAch4Unlock), typeof(GameCenterAch5Unlock) };
		// Without SIGNIN_ID no user is signed in, so each of the five unlock scripts logs a
		// failure and reports nothing.
		Social.localUser.Authenticate(ok => { });
		Make("achievements", unlocks);
		Host.Frames(1);
		Assert.Equal(5, Host.Log.Count(l => l == "achievement report fail"));
		Assert.Empty(Host.Achievements);

		// With an id set, each script reports its own exampleach1 to exampleach5 at 100.
		Environment.SetEnvironmentVariable("SIGNIN_ID", "g7");
		Social.localUser.Authenticate(ok => { });
		Make("achievements", unlocks);
		Host.Frames(1);
		Assert.Equal(5, Host.Log.Count(l => l == "achievement report success"));
		Assert.Equal(Enumerable.Range(1, 5).Select(i => "exampleach" + i), Host.Achievements.Keys);
		Assert.All(Host.Achievements.Values, p => Assert.Equal(100.0, p));
	}
}
