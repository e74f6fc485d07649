/*
 * Finds a WeaponController on this object or its children at start. Each frame it fires while
 * Fire1 is held and switches weapon while Fire2 is held.
 */
using UnityEngine;

public class GunHanddle : MonoBehaviour {

    public WeaponController weapon;

    void Start () {
        weapon = transform.GetComponentInChildren(typeof(WeaponController)).GetComponent<WeaponController>();
    }
    
    void Update () {
        if (Input.GetButton("Fire1") && weapon) {
            weapon.LaunchWeapon();                   
        }
        if (Input.GetButton("Fire2") && weapon) {
            weapon.SwitchWeapon();
        }
    }
}
