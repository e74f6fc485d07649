using UnityEngine;

/// <summary>
/// Flies its projectile forward while enabled and removes it after LifeTime.
/// </summary>
public class MoverBullet : MonoBehaviour {
	public float Speed = 80;
	public float LifeTime = 5;
	public bool photon = true;
	float timetodie;

	void Start () {
		timetodie = Time.time + LifeTime;
	}

	public void called () {
		enabled = true;
	}

	void Update () {
		transform.Translate(Vector3.forward * Speed * Time.deltaTime);
		if (Time.time > timetodie) {
			// Networked shells are removed by their owner only; NoPhoton shells locally.
			if (photon) {
				if (GetComponent<PhotonView>().isMine) {
					PhotonNetwork.Destroy(gameObject);
				}
			}
			else {
				Destroy(gameObject);
			}
		}
	}
}
