/*
 * Empty MonoBehaviour: Start and Update do nothing when Unity calls them.
 */
using UnityEngine;

public class looktarget : MonoBehaviour {

	
	void Start () {
	
	}
	

	void Update () {


	}
}
