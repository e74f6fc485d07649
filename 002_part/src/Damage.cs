using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A projectile's hit: damages what carries a DamageManager or DamageManager1 off the shooter's side.
/// </summary>
public class Damage : DamageBase {
	public string shootername;
	public string sidecolor;

	public void rigidon () {
		Debug.Log("rigid on " + shootername);
		GetComponent<Rigidbody>().isKinematic = false;
	}

	// Sent by WeaponLauncher for shells fired out of siege: the main camera follows this shell.
	void maincamera () {
		Camera.main.GetComponent<CameraFollower>().Target = gameObject;
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.GetComponent<DamageManager>() || collision.gameObject.GetComponent<DamageManager1>()) {
			if ((sidecolor == "blue" && collision.gameObject.tag == "Blue") || (sidecolor == "gold" && collision.gameObject.tag == "Gold")) {
				return;
			}
			Debug.Log(shootername + " hit " + collision.gameObject.name);
			PhotonView view = GetComponent<PhotonView>();
			// Only the shell's owner reports the hit; the player's own networked shells hit as the
			// upgrade screen shows the damage (damage 5 hits 1.5 times as hard, siege adds 10).
			if (view.instantiationId == 0 || view.isMine) {
				int hit = view.instantiationId == 0 ? this.Damage : (int)(this.Damage * (1 + ObscuredPrefs.GetInt("damage") / 10f));
				collision.gameObject.GetComponent<PhotonView>().RPC("ApplyDamage", PhotonTargets.All, hit);
			}
			if (Effect) {
				Instantiate(Effect, transform.position, transform.rotation);
			}
			// Removed as Supply.destro removes a crate: locally, or by the owner over the network.
			if (view.instantiationId == 0) {
				Destroy(gameObject);
			}
			else if (view.isMine) {
				PhotonNetwork.Destroy(gameObject);
			}
		}
	}
}
