using UnityEngine;

public class push : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The body stays as it is for 0.1 seconds before physics takes over.
		Invoke ("push2",0.1f);
	}

	void push2()
	{
		rigidbody.isKinematic = false;
		}
	
}
