/*
 * Shows an ad button when Unity Ads has an ad ready, or the "cool" object otherwise, and checks
 * this every frame. Playing an ad first disables WorkerMenu's focus reboot, then the result
 * callback shows the played or skipped object and enables cube when the ad finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class adad: MonoBehaviour {
public GameObject adb;
public UILabel adbutton;
public GameObject plyed;
public GameObject skipped; 
public GameObject cube;
public GameObject obj1;
public GameObject obj2;
public GameObject cool;
public string itemkey;
public UILabel debug;
public GameObject tt;
public GameObject cr;
void Start () {
adb.SetActive (false);
	 plyed.SetActive (false);
	 skipped.SetActive (false);
         if(Advertisement.isSupported) {
                         // Initialize our advertising project ID
                         Advertisement.Initialize ("YOUR_GAME_ID", false);
         }             
         }
 
         void Update () {
      debug.text=Advertisement.isReady().ToString();
if(Advertisement.isReady()){

       // cr is optional and is toggled only when assigned.
       if(adb){
         adb.SetActive(true);
       if(cr){cr.SetActive (true);}
      cool.SetActive(false);
         
       }
        }

else{

   adb.SetActive(false);
   if(cr){cr.SetActive (false);}
cool.SetActive(true);
}



 }
   public void adplay () {
  // This must run before Show, because returning focus after the ad would otherwise reload the
  // "reboot" scene.
  tt.GetComponent<WorkerMenu>().pauseno();
   adb.SetActive (false);
      obj2.SetActive (false);
         obj1.SetActive (false);
      var options = new ShowOptions ();     
      options.pause = true;
      options.resultCallback = result => {

      switch (result) {
      case ShowResult.Finished:
         plyed.SetActive (true);

       
         cube.SetActive (true);
         break;
      // A failed ad leaves obj1, obj2 and the button hidden, and shows no result object.
      case ShowResult.Failed:
         break;
      case ShowResult.Skipped:

         skipped.SetActive (true);
         break;
      }
      };
      // A null placement asks for the default ad.
      Advertisement.Show (null, options);

   }




// give a reward. 
public void UnityAdsVideoCompleted (string rewardKey, bool skipped) {
Debug.Log("ad completed reward on");
     cube.SetActive (true);
         plyed.SetActive (true);
}
}
