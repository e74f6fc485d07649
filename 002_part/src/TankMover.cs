using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Drives this client's tank; Siege sets sg, and a tank in siege does not move.
/// </summary>
public class TankMover : Photon.MonoBehaviour {
	public float Speed = 10;
	public float TurnSpeed = 60;
	public bool sg = false;
	float speedf;

	void Start () {
		// Scaled as the upgrade screen shows it: speed 3 drives 1.3 times as fast.
		speedf = Speed * (1 + ObscuredPrefs.GetInt("speed") / 10f);
	}

	void Update () {
		if (photonView.isMine && !sg) {
			transform.Translate(Vector3.forward * CFInput.GetAxis("Vertical") * speedf * Time.deltaTime);
			transform.Rotate(Vector3.up * CFInput.GetAxis("Horizontal") * TurnSpeed * Time.deltaTime);
		}
	}
}
