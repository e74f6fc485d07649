/*
 * Moves a missile forward every frame, turning it gradually toward Target whenever Target is set,
 * and removes it once LifeTime seconds have passed since Start.
 */
using UnityEngine;

/// <summary>
/// Flies like MoverBullet and turns toward Target when the launcher's seeker gave one.
/// </summary>
public class MoverMissile : WeaponBase {
	public float Speed = 60;
	public float Damping = 3;
	public float LifeTime = 5;
	float timetodie;

	void Start () {
		timetodie = Time.time + LifeTime;
	}

	void Update () {
		if (Target) {
			Quaternion rotation = Quaternion.LookRotation(Target.transform.position - transform.position);
			// Each frame the missile covers Time.deltaTime * Damping of the remaining turn. For
			// example, Damping 3 at 60 frames per second covers about 5 percent.
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * Damping);
		}
		transform.Translate(Vector3.forward * Speed * Time.deltaTime);
		if (Time.time > timetodie) {
			// An instantiationId of 0 marks a local instance, which is destroyed here; a networked
			// missile is removed only by its owner.
			if (GetComponent<PhotonView>().instantiationId == 0) {
				Destroy(gameObject);
			}
			else if (GetComponent<PhotonView>().isMine) {
				PhotonNetwork.Destroy(gameObject);
			}
		}
	}
}
