/*
 * As an RPC, spawns the "carrier" scene object at (0, 16, 10).
 */
using UnityEngine;

public class carrierspawn: MonoBehaviour {

          
	void Start () {
	 
    
    }
	
	void Update () {
		
	}
 
  [RPC]
   public void carriersp()
        
   {

        PhotonNetwork.InstantiateSceneObject("carrier",new Vector3(0,16,10),Quaternion.identity,0,null);

    }




}
