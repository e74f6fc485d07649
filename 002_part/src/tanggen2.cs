using UnityEngine;

public class tanggen2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Master client only, so the room gets one artillery piece rather than one per player.
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.InstantiateSceneObject("artillery",transform.position, transform.rotation, 0, null);
			
			
		}
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
		
	}
	
	
}
