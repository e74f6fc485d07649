/*
 * On start, reports its achievement as fully complete through Unity's Social API and logs the
 * outcome.
 */
using UnityEngine;

public class GameCenterAch5Unlock : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		Social.ReportProgress("exampleach5", 100.0, (bool result) =>
	    {
			if(result)
			{
				Debug.Log ("achievement report success");
			}	
			else
			{
				Debug.Log ("achievement report fail");
			}	
		});
	}
}
