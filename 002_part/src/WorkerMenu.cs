/*
 * Drives a Photon lobby scene in which towers stand for rooms. Awake connects and sets the player
 * name, then starts check(), which every 15 seconds animates each tower by how full its room is.
 * Entering a "Battle" trigger stores that tower's numeric name in roomName, and wait() asks a web
 * endpoint for the team counts to pick which panel to show. createorjoin, randomjoin and tutorial
 * start room creation or joining, and the Photon callbacks either retry, fall back to an offline
 * room for the player's side, or load the next scene. The shared fields side, roomName and tutor
 * link these steps.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class WorkerMenu : MonoBehaviour {
/// <summary>
/// Set by OnFailedToConnectToPhoton and cleared by reload and reboot; while disconnected, OnGUI
/// reads it to send the player to the "lost" scene.
/// </summary>
private bool connectFailed = false;
public GameObject teamq;
public GameObject fullroom;
public GUIStyle mystyle;
public Texture tex;
private string errorDialog;
private double timeToClearDialog;
// New properties:
public GameObject fire1;
public GameObject fire2;
public GameObject DOME;
public GameObject entertower;
public GameObject fulltower;
public GameObject tantank;
public GameObject reloadbtn;
public GameObject command;
public UILabel towernumber;

public string name;
/// <summary>
/// Holds the literal "null" until OnTriggerEnter copies a tower name into it; wait and createorjoin
/// int.Parse it, so a non-numeric value makes them throw FormatException.
/// </summary>
string roomName = "null";


public string[] split;
public string bluenum;
public string goldnum;
public int bluei;
public int goldi;
/// <summary>
/// Becomes true only in tutorial(); OnCreatedRoom reads it to choose a tutorial scene over the game
/// scene.
/// </summary>
public bool tutor;
/// <summary>
/// Only "blue" and "gold" have any effect; any other value skips every side-specific branch in this
/// class.
/// </summary>
public string side;
Vector2 scrollPos = Vector2.zero;
public static readonly string SceneNameMenu = "SEC14";
public static readonly string SceneNameGame = "Demo1";
public UILabel numplayer;
public UILabel numproom;
public UILabel bluen;
public UILabel nmsg;
public UILabel nmsg2;
public UILabel goldn;
public UILabel difflevel;

public int count;
/// <summary>
/// A non-empty value sets the clear time 4 seconds ahead, so a value set at Time.time 10.0 gets
/// 14.0; null or empty leaves the old clear time.
/// </summary>
public string ErrorDialog
    {
        get { return this.errorDialog; }
        private set
        {
            this.errorDialog = value;
            if (!String.IsNullOrEmpty(value))
            {
                this.timeToClearDialog = Time.time + 4.0f;
            }
        }
    }

 public void Start(){
	side = ObscuredPrefs.GetString("side"); 
 
     Debug.Log("side+++*****************************************************************++++++++++++++"+side);
 
    }

public GameObject lost;
    public void usernum()
    {

        numplayer.text = PhotonNetwork.countOfPlayers.ToString();
        numproom.text = PhotonNetwork.countOfRooms.ToString();

    }
public bool once1=true;
public bool once2=true;
/// <summary>
/// Together with the "nopause" pref this controls the focus reboot; pauseno clears both before an
/// ad plays.
/// </summary>
public	bool pausepause=true;
public void pauseno(){
    pausepause=false;
    PlayerPrefs.SetString("nopause","no");
 
    Debug.Log("paused&dsfsfsfsdfsdfs&"+pausepause);

    }

public void pauseyes(){
    PlayerPrefs.SetString("nopause","yes");
    pausepause=true;
    

    }

/// <summary>
/// Regaining focus reloads the "reboot" scene only when neither the field nor the stored "nopause"
/// value disables it. The field starts as true in each new instance, while the pref keeps its value
/// across scenes.
/// </summary>
void OnApplicationFocus(bool focus)
{
 string noPause = PlayerPrefs.GetString("nopause");
   if(focus&&pausepause&&noPause!="no")
   {
Debug.Log("paused&&&&&&&"+pausepause);
          GameObject ui= GameObject.FindGameObjectWithTag("uiui");
            Destroy (ui);

    PhotonNetwork.LoadLevel("reboot");
 
   }


}

public void Awake(){
// Lets a LoadLevel call on the master client move the other clients to the same scene.
PhotonNetwork.automaticallySyncScene = true;
// make sure we are connected
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
		{
			PhotonNetwork.ConnectUsingSettings("tank 0.9");
		}

// use the stored name for this player, if none is assigned yet
		if (String.IsNullOrEmpty(PhotonNetwork.playerName))
		{   
       
             name=ObscuredPrefs.GetString("name");
				PhotonNetwork.playerName =name;
		}
check();
}
/// <summary>
/// Every listed room is matched to a scene object with the same name. A full room plays "nnn" and
/// spawns fire2, any other room plays "idle" and spawns fire1, and the player count goes to that
/// tower's SNum. With an empty list nothing happens, but the 15-second reschedule below still runs,
/// so the poll repeats while this object is alive.
/// </summary>
public void check(){
   if(PhotonNetwork.GetRoomList().Length!=0){

   foreach (RoomInfo a in PhotonNetwork.GetRoomList()){

        if(a.playerCount==a.maxPlayers){
        fullroom=GameObject.Find(a.name);
          Debug.Log("fullroom *************************stop idel **********************"+a.name);

    fullroom.animation.Play("nnn",PlayMode.StopAll);
   Instantiate (fire2,fullroom.transform.position, Quaternion.identity) ;
  


     
    }

        if(a.playerCount!=a.maxPlayers){
          fullroom=GameObject.Find(a.name);
          Debug.Log("fullroom *************************start idel **********************"+a.name);
       fullroom.animation.Play("idle",PlayMode.StopAll);
 
  Instantiate (fire1,fullroom.transform.position, Quaternion.identity) ;
    }

var tower = GameObject.Find(a.name) ;
	SNum countLabel= tower.GetComponent<SNum>();
	countLabel.numreport (a.playerCount);
	
	
   
   }
   }
 // Invoke re-arms the loop by method name; each pass schedules exactly one more.
 Invoke("check",15);

}
/// <summary>
/// OnGUI can run more than once per frame, and each run only rewrites nmsg. While disconnected with
/// connectFailed set, it destroys the "uiui" object and loads "lost" again.
/// </summary>
public void OnGUI ()
{
  if(PhotonNetwork.connected){

     nmsg.text="Connected to Server.";

  }

  if (!PhotonNetwork.connected)
  {
   // Being in the connecting state without being connected is reported as a lost connection.
   if(PhotonNetwork.connecting){
                nmsg.text ="Lost Server connection. Can't Send the command";
         
       } else {
   
                nmsg.text ="Not connected. Check console output. Detailed connection state: " + PhotonNetwork.connectionStateDetailed + " Server: " + PhotonNetwork.ServerAddress;
    
             }
   

		if (connectFailed)
		{
			nmsg.text ="Connection failed. Check setup and use Setup Wizard to fix configuration. do awake again";
		     GameObject ui= GameObject.FindGameObjectWithTag("uiui");
               Destroy (ui);
 PhotonNetwork.LoadLevel ("lost");
		}

		return;
  }
}




/// <summary>
/// After a join, this reports one more player of the local side for the current room.
/// </summary>
void OnJoinedRoom()
	{
	if(side=="blue"){
		StartCoroutine(addnum());}
	if(side=="gold"){
		StartCoroutine(addnum2());}
	}


	 /// <summary>
	 /// Posts blue=1 and the Photon room name; the yield only waits for the request, and the
	 /// response is never read.
	 /// </summary>
	 IEnumerator addnum()
    {   WWWForm fom=new WWWForm();
        string url = "http://www.gameserver.example/addnum.php";
fom.AddField("blue",1);
fom.AddField("tower",PhotonNetwork.room.name);
        
        



WWW down3 = new WWW(url,fom);     

        
      yield return down3;
   

         
    
  } 
     IEnumerator addnum2()
    {   WWWForm fom=new WWWForm();
        string url = "http://www.gameserver.example/addnum2.php";
fom.AddField("gold",1);
fom.AddField("tower",PhotonNetwork.room.name);
        
        



WWW down3 = new WWW(url,fom);     

        
      yield return down3;
   

         
    
  } 
	
/// <summary>
/// A failed random join goes to OnPhotonRandomJoinFailed, which falls back to an offline room.
/// </summary>
public void randomjoin(){
 
 teamq.SetActive(false);
  PhotonNetwork.JoinRandomRoom();
  
}

public void OnPhotonCreateRoomFailed()
    {
        Debug.Log("create failed");
        PhotonNetwork.JoinRoom(roomName);
    }


public void joinjoin(){
   
 

  
}



    /// <summary>
    /// Each failure retries the same roomName and increments count. Starting from 0 that gives ten
    /// retries, and the next failure, at count 10, falls back to offline play.
    /// </summary>
    public void OnPhotonJoinRoomFailed()
    {
     if(count < 10){
        Debug.Log("join failed");
    PhotonNetwork.JoinRoom(roomName);
         ErrorDialog = "Error: Can't join room (full or unknown room name).";
         count = count+1;
     }
     
     else{
    OnPhotonRandomJoinFailed();
      }
        
    }

    /// <summary>
    /// Disconnects, switches to offline mode and creates a fixed room name for each side;
    /// OnCreatedRoom then loads the scene.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {

 PhotonNetwork.Disconnect ();
		        PhotonNetwork.offlineMode = true;
    if(side=="blue"){
         PhotonNetwork.CreateRoom("10000");}
    if(side=="gold"){
         PhotonNetwork.CreateRoom("10001");}
		
    }

    /// <summary>
    /// Sends the roomName field, which holds the last tower entered, not the Photon room name.
    /// </summary>
    IEnumerator cleanroom()
    {
      Debug.Log("clean room called"+roomName);
   WWWForm fom=new WWWForm();
        string url = "http://www.gameserver.example/setnum.php";
 fom.AddField("tower",roomName);
      

WWW down3 = new WWW(url,fom);     

        
      yield return down3;
 
      
  Debug.Log("clean room"+roomName);
  }  


	
	/// <summary>
	/// Starts the count-reset request, then loads a tutorial scene by side when tutor is set, or
	/// the game scene otherwise.
	/// </summary>
	public void OnCreatedRoom()
	{
       
StartCoroutine(cleanroom());
        Debug.Log("side99999999999999999999999999999   "+side);
         Debug.Log("turtor creat99999999999999999999   "+tutor);
		if (tutor)
		{       if(side=="blue"){
				PhotonNetwork.LoadLevel("tutor2");
            }
                if(side=="gold"){
                PhotonNetwork.LoadLevel("tutor1");}
			
		}
		else
		{
			PhotonNetwork.LoadLevel(SceneNameGame);
		}
	}


public void OnDisconnectedFromPhoton ()
    {
    GameObject ui= GameObject.FindGameObjectWithTag("uiui");
            Destroy (ui);
    PhotonNetwork.LoadLevel("lost");

    }
  

	// to react on connection failures, we store that state and display an error
	public void OnFailedToConnectToPhoton(object parameters)
	{
		connectFailed = true;
	}

	/// <summary>
	/// Only objects tagged "Battle" are used. Their name becomes roomName, and a setcolor winnum
	/// found on a child named "colour" is saved under "tower color" before wait() runs.
	/// </summary>
	void OnTriggerEnter(Collider collision){
       if(collision.gameObject.tag=="Battle"){
         Debug.Log("  target room name is"+collision.gameObject.name);
         roomName=collision.gameObject.name;
         GameObject col =collision.gameObject.transform.FindChild("colour").gameObject; 
         if(col!=null){
         int towerColor=col.GetComponent<setcolor>().winnum;
         PlayerPrefs.SetInt("tower color",towerColor);
         }

         
         

      StartCoroutine(wait());
     




       }
	

	}
     /// <summary>
     /// Sets a difficulty label from roomName in bands of 1000, so 1500 gives level 2, while 4000
     /// or more leaves the label unchanged. For the matching room, the web reply "blue/gold" is
     /// split on '/', so "2/3" gives bluei 2 and goldi 3. The local side counts as full at 3 or
     /// more.
     /// </summary>
     IEnumerator wait(){
      bool noroom=true;
      bool bluefull=false;
      bool goldfull=false;
   
     Debug.Log("wait called"+roomName);
      var roomNumber=int.Parse(roomName);
     if(roomNumber<1000){difflevel.text="A.I. Diffense Level 1";}
 if(roomNumber<2000&&roomNumber>=1000){difflevel.text="A.I. Diffense Level 2";}
   if(roomNumber<3000&&roomNumber>=2000){difflevel.text="A.I. Diffense Level 3";}
      if(roomNumber<4000&&roomNumber>=3000){difflevel.text="A.I. Diffense Level 4";}
     foreach (RoomInfo game in PhotonNetwork.GetRoomList()){

     noroom=false;
    Debug.Log("foreach"+game.name);
      if(game.name==roomName){
    
   
    WWWForm fom=new WWWForm();
        string url = "http://www.gameserver.example/getnum.php";
 fom.AddField("tower",roomName);
      

WWW down = new WWW(url,fom);     

        
      yield return down;

    // On a request error the counts and labels stay as they were and neither flag is set.
    if (down.error == null ){
      
      
        char[] splitChar = {'/'};
        split =down.text.Split(splitChar);
        bluenum =split[0];
        goldnum = split[1];
        bluei=int.Parse(bluenum);
        goldi=int.Parse(goldnum);
          bluen.text=bluenum;
          goldn.text=goldnum;
        Debug.Log("blue num"+bluei);
        Debug.Log("gold num"+goldi);
        if(side=="blue"&&bluei>=3){
        bluefull=true;
    }
          if(side=="gold"&&goldi>=3){
        goldfull=true;
    }
         

    }
    // The break sits inside the match branch, so rooms listed before the match have already set
    // the labels to "empty".
    break;

}
else{

 Debug.Log("new"+roomName);
         bluen.text=("empty");
         goldn.text=("empty");


}

        

         
 }
      // noroom stays true only when the room list is empty.
      if(noroom){
         bluen.text=("empty");
         goldn.text=("empty");
      
      
      
      }

yield return new WaitForSeconds (1);
       if(side=="blue"&&bluefull){
    
     fulltower.SetActive(true);
       DOME.SetActive(true);
       }

       if(side=="gold"&&goldfull){
      fulltower.SetActive(true);
        DOME.SetActive(true);
       }
       // The flags are only set for the local side, so only that side's count can block entry.
       if(!bluefull&&!goldfull){
        entertower.SetActive(true);
        DOME.SetActive(true);
         towernumber.text =roomName;
       }
      
     
    
   
    }
	

	/// <summary>
	/// Reads side again, sets tutor and goes offline with a fixed room name per side, so that
	/// OnCreatedRoom loads a tutorial scene.
	/// </summary>
	public void tutorial()
    {    side = ObscuredPrefs.GetString("side"); 
      Debug.Log("turtor"+tutor);
       PhotonNetwork.Disconnect ();
		tutor = true;
        Debug.Log("turtor%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%"+tutor);
        
		PhotonNetwork.offlineMode = true;
            if(side=="blue"){
         PhotonNetwork.CreateRoom("9998");}
    if(side=="gold"){
         PhotonNetwork.CreateRoom("9999");}
    
         Debug.Log("side %%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%"+side);
      
             

    }
	/// <summary>
	/// Clears the failure flag, reconnects and shows the reload button.
	/// </summary>
	public void reload()
	{
        connectFailed = false;
        PhotonNetwork.ConnectUsingSettings("tank 0.9");
		reloadbtn.SetActive(true);
		
	}

    public void reboot()
	{

      connectFailed = false;
        PhotonNetwork.ConnectUsingSettings("tank 0.9");
		
		
	}


	/// <summary>
	/// A room number of 10000 or more is created offline. A lower number creates an online room for
	/// up to 6 players, and if creation fails OnPhotonCreateRoomFailed joins the room instead. Both
	/// paths then hide the entry panels.
	/// </summary>
	public void createorjoin(){
    Debug.Log("create called###############################");
     int roomNumber = int.Parse(roomName);

       if(roomNumber>=10000){
		        PhotonNetwork.Disconnect ();
		        PhotonNetwork.offlineMode = true;
		        PhotonNetwork.CreateRoom(roomName);

       

       }
                else{
    Debug.Log("create room"+roomName);
  PhotonNetwork.CreateRoom(roomName,new RoomOptions(){ maxPlayers = 6 }, null);}
       
        entertower.SetActive(false);
            DOME.SetActive(false);
       



	}

	
	/// <summary>
	/// Moves this object to (0, -200, 300) and hides every lobby panel.
	/// </summary>
	public void no(){
	this.transform.position = new Vector3(0, -200, 300);
    
     entertower.SetActive(false);
       fulltower.SetActive(false);
     teamq.SetActive(false);
            DOME.SetActive(false);
    
	}
}
