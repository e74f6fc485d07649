/*
 * Toggles the panel `my`. Start takes the parent of the Player-tagged object. escok calls that
 * parent's DamageManager.escesc, while escnok sets the static DamageManager.escno instead.
 */
using UnityEngine;

public class escbool : MonoBehaviour {

	public GameObject my;
	public GameObject tankf;
	public GameObject tank;
	
	void Start () {
		tankf = GameObject.FindGameObjectWithTag("Player");
		tank = tankf.transform.parent.gameObject;
	}
	

	void Update () {
	
	}
	public void escon(){
		my.SetActive(true);
	}
	public void escok(){
        tank.GetComponent<DamageManager>().escesc();
		my.SetActive(false);
	}
	public void escnok(){
		DamageManager.escno = true;
		my.SetActive(false);
	}
}
