using UnityEngine;

public class pop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	// Start runs once, so this is a single upward kick at spawn.
	rigidbody.AddForce (Vector3.up*10000F);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
