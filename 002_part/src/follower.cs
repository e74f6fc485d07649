/*
 * On start, stores the local Photon player's name in qqname. An object tagged Blue or Gold then
 * sends a buffered RPC to every client, including those who join later, which sets its NJGMapItem
 * type to 7 or 9.
 */
using UnityEngine;

public class follower : MonoBehaviour {
	
	public	string	qqname;

	GameObject player;
	// Use this for initialization

	void Start () {
		qqname = PhotonNetwork.player.name;

		if (gameObject.tag == "Blue") {
						GetComponent<PhotonView> ().RPC ("arrowblue", PhotonTargets.AllBuffered, null); 
				}
		if (gameObject.tag == "Gold") {
			GetComponent<PhotonView> ().RPC ("arrowgold", PhotonTargets.AllBuffered, null); 
				}	

		
	}
	
	// Update is called once per frame
	void Update () {

	}

	[RPC]
	void arrowblue()
	{

		NJGMapItem item = GetComponent<NJGMapItem>();
		item.type = 7;

	}

	[RPC]
	void arrowgold()
	{
		
		NJGMapItem item = GetComponent<NJGMapItem>();
		item.type = 9;
		
	}
	

}
