using UnityEngine;

public class rigidoff : MonoBehaviour {

	public Rigidbody rb;
	// Use this for initialization
	void Awake () {
		rb = GetComponent<Rigidbody> ();

		// Held kinematic from Awake until rigidon is called, so physics cannot move it before
		// then.
		rb.isKinematic = true;
		Debug.Log ("kinematic kinematickinematickinematickinematic");
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void rigidon()
	{
		Debug.Log ("rigid on  rigid onrigid onrigid onrigid onrigid on");
		rb = GetComponent<Rigidbody> ();		
		rb.isKinematic = false;		
		}
}
