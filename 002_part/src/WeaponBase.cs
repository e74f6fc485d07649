/*
 * Holds shared weapon settings: hidden owner and target, projectile mode, torque axis and object,
 * target tags.
 */
using UnityEngine;

public class WeaponBase : MonoBehaviour {
	[HideInInspector]
	public GameObject Owner;

	[HideInInspector]
	public GameObject Target;

	public bool RigidbodyProjectile;

	public Vector3 TorqueSpeedAxis;
	public GameObject TorqueObject;

	public string[] TargetTag = { "Enemy" };
}
