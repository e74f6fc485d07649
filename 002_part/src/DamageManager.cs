using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The tank's health, supplies, rank awards and escape.
/// </summary>
public class DamageManager : MonoBehaviour
{
	public int HP = 100;
	public GameObject Effect;
	public static bool escno;

	[RPC]
	public void ApplyDamage(int damage)
	{
		HP -= damage;
		if (HP <= 0)
		{
			GetComponent<PhotonView>().RPC("Dead", PhotonTargets.All, null);
		}
	}

	[RPC]
	public void Dead()
	{
		if (Effect)
		{
			Instantiate(Effect, transform.position, transform.rotation);
		}
		if (GetComponent<PhotonView>().instantiationId == 0)
		{
			Destroy(gameObject);
		}
		else if (GetComponent<PhotonView>().isMine)
		{
			PhotonNetwork.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Health scaled as the upgrade screen shows the shield: shield 5 gives 1.5 times. The own tank
	/// also keeps the wins it started the battle with, and its next battle ends a run-away.
	/// </summary>
	[RPC]
	public void Sethp(int shield, int wins)
	{
		HP = (int)(HP * (1 + shield / 10f));
		Debug.Log("hp" + HP);
		if (GetComponent<PhotonView>().isMine)
		{
			ObscuredPrefs.SetInt("startrank", wins);
			ObscuredPrefs.SetString("check_fight", "fought");
			ObscuredPrefs.DeleteKey("runaway");
		}
	}

	public void Applysupply()
	{
		Debug.Log("apply supply");
		transform.Find("HeadPart/GunBase/weapon_minigun").GetComponent<WeaponLauncher>().Applysupply2();
	}
	public void Applysupply_b()
	{
		launcher("bullet_cannon").Applysupplyb();
	}
	public void Applysupply_m()
	{
		launcher("bullet_minirocket").Applysupplym();
	}
	public void Applysupply_r()
	{
		launcher("bullet_rocket").Applysupplyr();
	}

	WeaponLauncher[] launchers()
	{
		return GetComponentInChildren<WeaponController>().WeaponLists;
	}
	WeaponLauncher launcher(string missile)
	{
		foreach (WeaponLauncher wl in launchers())
		{
			if (wl.Missile.transform.name == missile)
			{
				return wl;
			}
		}
		return null;
	}

	/// <summary>
	/// A rank token's award, for this client's own tank only.
	/// </summary>
	public void Applywin(int n)
	{
		if (GetComponent<PhotonView>().isMine)
		{
			int win = ObscuredPrefs.GetInt("win") + n;
			ObscuredPrefs.SetInt("win", win);
			Debug.Log("win" + win);
			StartCoroutine(setwin(ObscuredPrefs.GetString("id"), win));
		}
	}
	IEnumerator setwin(string n, int m)
	{
		WWWForm fom3 = new WWWForm();
		string url3 = "https://www.game-server.example/setwin.php";
		fom3.AddField("user", n);
		fom3.AddField("destroy", m);
		WWW down3 = new WWW(url3, fom3);
		yield return down3;
	}

	/// <summary>
	/// Leaving by escape: the launchers save their counts, the run-away is marked for Login and
	/// Setgold, and the menu loads.
	/// </summary>
	public void escesc()
	{
		foreach (WeaponLauncher wl in launchers())
		{
			wl.leaveroom();
		}
		ObscuredPrefs.SetString("runaway", "run");
		Debug.Log("run away");
		PhotonNetwork.LeaveRoom();
		Application.LoadLevel(WorkerMenu.SceneNameMenu);
	}
}
