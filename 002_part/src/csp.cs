using UnityEngine;

 /// <summary>
 /// Asks the master client to spawn the carrier once this object starts.
 /// </summary>
 public class csp: MonoBehaviour {
   
	void Start () {
	      GetComponent <PhotonView> ().RPC ("carriersp", PhotonTargets.MasterClient, null);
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
