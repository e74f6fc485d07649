using UnityEngine;

public class tanggen : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Master client only, so the room gets one tower rather than one per player.
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.InstantiateSceneObject("artillery_tower",transform.position, transform.rotation, 0, null);


				}



	}
	
	// Update is called once per frame
	void Update () {




	}


}
