using UnityEngine;

/// <summary>
/// Holds the launchers (0 rocket, 1 missile, 2 gun, 3 bomb on the tank) and fires the current one.
/// </summary>
public class WeaponController : MonoBehaviour {
	public WeaponLauncher[] WeaponLists;
	public int CurrentWeapon = 0;

	void Update () {
		// Only the current launcher aims, seeks and draws its crosshair.
		for (int i = 0; i < WeaponLists.Length; i++) {
			WeaponLists[i].OnActive = (i == CurrentWeapon);
		}
	}

	public void LaunchWeapon () {
		WeaponLists[CurrentWeapon].Shoot();
	}

	public void LaunchWeapon3 () {
		WeaponLists[CurrentWeapon].Shoot2();
	}

	public void SwitchWeapon () {
		CurrentWeapon += 1;
		if (CurrentWeapon >= WeaponLists.Length) {
			CurrentWeapon = 0;
		}
	}
}
