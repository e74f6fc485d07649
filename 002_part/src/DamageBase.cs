/*
 * Holds inspector-set damage data: effect, hidden owner, damage amount, target tags.
 */
using UnityEngine;

public class DamageBase : MonoBehaviour {

	public GameObject Effect;

	[HideInInspector]
	public GameObject Owner;

	public int Damage = 20;

	public string[] TargetTag = { "Enemy" };
}
