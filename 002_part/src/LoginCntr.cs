using UnityEngine;

public class LoginCntr : MonoBehaviour {

	public GameObject ask;
	public GameObject regi;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.anyKey)
		{

		}


	}


	/// <summary>
	/// Replaces the prompt panel with the registration panel.
	/// </summary>
	public void regi_name() {

		regi.SetActive (true); 
		ask.SetActive (false); 

	}
}
