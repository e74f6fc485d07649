/*
 * Only on the owning client, at start, posts a -1 change to a web endpoint, keyed by the Photon
 * room name. colorside picks which coroutine, endpoint and form field are used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class blueleft : MonoBehaviour {

		public string colorside = "blue";
		// Use this for initialization

		

		
		void Start () {
				

				if(GetComponent<PhotonView>().isMine){
						minnum();

				}

		}
		
		// Update is called once per frame
		void Update () {

		}
	IEnumerator addnum(int i){

				
				WWWForm fom = new WWWForm();
				string url = "http://www.game-server.example/addnum.php";
				
				fom.AddField("blue",i);
				// The room name identifies the record the server changes, so this runs only while
				// in a room.
				fom.AddField("tower",PhotonNetwork.room.name);
				
				WWW down3 = new WWW(url,fom);
				// Waits for the request to finish; the response is never read.
				yield return down3;


		}

		IEnumerator addnum2(int i){
				
				
				WWWForm fom = new WWWForm();
				string url = "http://www.game-server.example/addnum2.php";
				
				fom.AddField("gold",i);
				fom.AddField("tower",PhotonNetwork.room.name);
				
				WWW down3 = new WWW(url,fom);
				yield return down3;
				
				
		}
	public void minnum(){

		Debug.Log("minnum called$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$444");
		// A colorside other than "blue" or "gold" sends no request.
		if (colorside == "blue") {
			StartCoroutine (addnum(-1));
				}
		if (colorside == "gold") {
			StartCoroutine (addnum2(-1));
		}

		
	}
}
