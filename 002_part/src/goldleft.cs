/*
 * At start, and only if its PhotonView belongs to the local client, the object posts a value of -1
 * and the current room name to a web endpoint, choosing the endpoint and field by colorside.
 */
using UnityEngine;
using System.Collections;

public class goldleft : MonoBehaviour {

	public	string	colorside = "gold";
	// Use this for initialization
	void Start () {
		if (GetComponent<PhotonView> ().isMine) {
				minnum ();
				}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator addnum (int i)
	{
		
		WWWForm fom = new WWWForm();
		string url = "http://www.game-stats.example/addnum.php";
		fom.AddField( "blue", i);
		fom.AddField( "tower", PhotonNetwork.room.name);
		WWW down3 = new WWW(url,fom);
		yield return down3;


	}

	
	IEnumerator addnum2 (int i)
	{
		
		WWWForm fom = new WWWForm();
		string url = "http://www.game-stats.example/addnum2.php";
		fom.AddField( "gold", i);
		fom.AddField( "tower", PhotonNetwork.room.name);
		WWW down3 = new WWW(url,fom);
		yield return down3;
		
		
	}
	public	void minnum()
	{
		Debug.Log ("minnum called$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$444");
		// These are exact string comparisons, so a side other than "blue" or "gold" sends nothing,
		// and the default "gold" goes through addnum2.
		if (colorside == "blue"){
			StartCoroutine (addnum (-1));
		}
		if (colorside == "gold"){
			StartCoroutine (addnum2 (-1));
		}
		
	}
}
