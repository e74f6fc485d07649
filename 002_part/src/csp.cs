using UnityEngine;

 /// <summary>
 /// On the master client only, asks for the carrier once this object starts, so one carrier comes
 /// however many clients start it.
 /// </summary>
 public class csp: MonoBehaviour {
   
	void Start () {
	      if (PhotonNetwork.isMasterClient) {
	      GetComponent <PhotonView> ().RPC ("carriersp", PhotonTargets.MasterClient, null);
	      }
	}
	void Update () {
	}
  
  [RPC]
  public void carriersp()
        
   {

        // A scene object belongs to the room rather than the caller, so only the master client can
        // create it.
        PhotonNetwork.InstantiateSceneObject("carrier",new Vector3(0,16,10),Quaternion.identity,0,null);

    }






}
