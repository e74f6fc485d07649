/*
 * Runs the sign-in flow when the scene starts. Start reads the saved flags regi_gc and un from
 * ObscuredPrefs, then either reuses stored anonymous credentials or authenticates through the
 * activated Play Games social platform. Both routes end in gclogin, which posts id, nick and
 * password to a login endpoint. On an exact "login-SUCCESS" reply, login and GetUserwinData fetch
 * a slash-separated stats record, save its fields to ObscuredPrefs and load scene "SEC14".
 * Registration runs choosegold/chooseblue → auth, which then re-enters gclogin, and the un and
 * regi_gc strings steer every branch along the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
	
public class Login : MonoBehaviour {
 
	public UserDB LocalDB;
	public Register Reg;
	public string LevelName = "scev3";
	public string side;
	public string[] split;
	public string id;
	public string win;
	public string golds;
	public string crys;
	public bool register;
	int winq;
	int goldq;
	int cryq;
	public string speed;
	public string shield; 
	public string damage;
	int speedq;
	int shieldq; 
	int damageq;
	public string gun;
	public string mgun;
	public string missile;
	public string mmisille;
	public string rocket;
	public string mrocket;
	public string bomb;
	public string mbomb;
	public string nick;
	public int gunq;
	public int mgunq;
	public int missileq;
	public int mmisilleq;
	public int rocketq;
	public int mrocketq;
	public int bombq;
	public int mbombq;
	public Texture2D logo;
	public GUISkin skin;
	public GUIStyle mystyle;
	public GUIStyle smallstyle;
	public GUIStyle redstyle;
	public GUIStyle bluestyle;
	string idname;
	string pass;
	// add a password field
	string password = "password";
	// add a message label
	string message = string.Empty;
	/// <summary>
	/// Together with register, this gates the manual username/password form in OnGUI, which is
	/// drawn only while both are false; regwithoutgamecenter clears it.
	/// </summary>
	bool gamecenterregi = true;
	public GameObject gc;
	public GameObject gc_regi_q;
	public GameObject gc_choose_side;
	public GameObject gc_welcome;
	public GameObject gc_login;
	public GameObject ask;
	public GameObject nam;
	public GameObject nam2;
	public GameObject noline;
	public string regi_gc;
	public int rnd1;
	public int rnd2;
	/// <summary>
	/// One-shot latch, so Update opens the ask panel only on the first key press and never again.
	/// </summary>
	public bool deact = true;
	public UILabel pingtest;
	public bool and = false;
	public string internetAvailableText;
	public UILabel nameo;
	/// <summary>
	/// "true" marks an anonymous account with a random id; any other value means the
	/// social-platform account. It is loaded in Start and set in memory by regwiasunknown.
	/// </summary>
	public string un = "not true";
	public bool online = false;
	public bool firstregi = false;
	public UILabel debug;
	public UILabel debug3;
	public UILabel debug4;
	public UILabel debug5;
	public string url00;
	public static string user ="userid";

	/// <summary>
	/// Writes values that are neither "ok" nor "true", so the next Start takes the first-time
	/// branch: it authenticates and shows the registration choice.
	/// </summary>
	public void reset() {
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("regi_gc", "nok");
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("un", "non");
	}

	void Start (){
		and = true;
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Activate();
		 // Runs alongside the authentication below and does not hold it up; online and pingtest
		 // are filled in later.
		 StartCoroutine(CheckConnection());
		regi_gc = ObscuredPrefs.GetString("regi_gc");
		un = ObscuredPrefs.GetString ("un");
		Debug.Log ("regiok" + regi_gc );
		Debug.Log ("un is" + un);
		debug.text = regi_gc;

		// A stored "ok" skips the registration choice panel. Social accounts re-authenticate and
		// derive their password again, while anonymous accounts reuse the credentials gclogin
		// saved.
		if (regi_gc == "ok") {

			gc.SetActive (false);	

			if(un != "true") {
				
				Social.localUser.Authenticate(ProcessAuthentication2);
			}
			else {
				debug.text = "un = true";
				user = ObscuredPrefs.GetString("user");
				id = ObscuredPrefs.GetString("id");
				pass = ObscuredPrefs.GetString("pass");
				StartCoroutine (gclogin());
			
			}
		} else {
			// Not yet registered: ProcessAuthentication only collects credentials and shows the gc
			// panel, so no login request is sent from this branch.
			Social.localUser.Authenticate(ProcessAuthentication);
		}
		
		// These detectors are started after the authentication calls are issued, and their
		// callbacks below only write to the log.
		CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(new Action(OnObscuredTypeCheatingDetected));
		CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(new Action(OnSpeedHackDetected));
		CodeStage.AntiCheat.Detectors.InjectionDetector.StartDetection(new Action(OnInjectionDetected));
		if(ObscuredPrefs.GetString("u") != string.Empty ){
		  
		}
		
	}
	
	 /// <summary>
	 /// The success flag is not checked. The local user's name and id are copied either way, and
	 /// the password is the id followed by a constant suffix, so the same account always yields the
	 /// same password without storing it.
	 /// </summary>
	 public void ProcessAuthentication(bool success) {
		debug.text = "proc authentification called";
					user = Social.localUser.userName;
					id = Social.localUser.id;
					pass = string.Format("{0}{1}", id, "PASSWORD_SUFFIX");
			debug.text = id; 
			gc.SetActive (true);  
		
	}
	
	 /// <summary>
	 /// Same credential derivation as ProcessAuthentication, but it goes straight to gclogin
	 /// instead of showing the choice panel. The first line shows the id from before this
	 /// authentication.
	 /// </summary>
	 public void ProcessAuthentication2(bool success) {
		debug.text = id;
					user = Social.localUser.userName;
					id = Social.localUser.id;
					pass = string.Format("{0}{1}",id,"PASSWORD_SUFFIX");
				StartCoroutine (gclogin());
			
	}
	
	
	/// <summary>
	/// Builds an anonymous identity, used for both user and id, from "Un" plus two random numbers
	/// without padding; for example, rnd1=42 and rnd2=7 give "Un427". The password is a fresh GUID
	/// in 32-hex-digit "N" format.
	/// </summary>
	public void procunknown() {
				rnd1 = UnityEngine.Random.Range(0, 100000);
				Debug.Log ("id1" + rnd1);
				rnd2 = UnityEngine.Random.Range(0, 1000000);
				Debug.Log ("id2" + rnd2);
				user = string.Format("{0}{1}{2}", "Un",rnd1.ToString(),rnd2.ToString());
				Debug.Log ("id " + user);
				id = string.Format("{0}{1}{2}", "Un",rnd1.ToString(),rnd2.ToString());
				Debug.Log ("user" + user);
				
				pass = Guid.NewGuid().ToString("N");
				
				StartCoroutine (gclogin());	
		
	}
	
		/// <summary>
		/// Polls once per frame until the ping finishes or more than 10 seconds of level time pass,
		/// then sets online and the pingtest label and stops.
		/// </summary>
		IEnumerator CheckConnection() {
			const float timeout = 10;
			float startTime = Time.timeSinceLevelLoad;
			
			Ping ping = new Ping("8.8.8.8");
			
			while (true) {
				internetAvailableText = "Checking network...";
				pingtest.text = internetAvailableText;
				
				if (ping.isDone) {
					internetAvailableText = "Network available.";
					online = true;
					pingtest.text = internetAvailableText;
					yield break;
				}
				
				if (Time.timeSinceLevelLoad - startTime > timeout) {
					internetAvailableText = "No network.";
					online = false;
					
					pingtest.text = internetAvailableText;
					yield break;
				}

				yield return new WaitForEndOfFrame();
			}
		}
		
		/// <summary>
		/// Hides the sign-in panels and shows the noline panel.
		/// </summary>
		public void offline(){
			gc.SetActive (false);
			gc_choose_side.SetActive (false);
			gc_login.SetActive (false);
			nam.SetActive (false);
			noline.SetActive (true);
			
		}
		
		/// <summary>
		/// The form field "user" carries the id and "nick" carries the display name. The response
		/// body is compared exactly, so any extra whitespace or other text counts as a failure.
		/// </summary>
		IEnumerator gclogin(){ 
		debug.text = "gc login called";
			Debug.Log ("loggin");
				WWWForm form = new WWWForm();
				form.AddField("user",id);
				form.AddField("nick",user);
				form.AddField("password",pass);
				WWW w = new WWW("https://www.game-server.example/login.php",form);
				debug.text = "yield called";
				debug.text = Social.localUser.id;
				yield return w;
                Debug.Log ("meess" + w);
				Debug.Log ("user" + id);
				Debug.Log ("pass" + (string.IsNullOrEmpty(pass) ? " empty" : " set"));
				debug.text = w.text;

				if(w.text == "login-SUCCESS"){
					debug.text = "login sucess";
				// Only anonymous accounts persist their credentials, because their random id and
				// GUID password cannot be derived again, whereas social accounts derive them on
				// every authentication.
				if(un == "true") {
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString ("id", id);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("user", user);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("pass", pass);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString ("un", "true");
				}
				
				gc.SetActive (false);
				nam.SetActive (true);
				gc.SetActive (false);
				nameo.text = user;
				// Hands over the already-completed request. login's yield returns at once,
				// re-checks the same text and then requests the stats.
				StartCoroutine(login(w));
					// firstregi is set only by a successful auth, and this flag is written to
					// plain PlayerPrefs, not ObscuredPrefs.
					if(firstregi) {
						
						PlayerPrefs.SetString("first" , "ok");
					}
				}
				else {
					// On any other reply the gc panel is shown again, so the player can pick a
					// registration route.
					debug5.text = " gclogin fail ";
					nam.SetActive(false);
					gc.SetActive (true);
					
								nam.SetActive(false);
					
				}
	}

		/// <summary>
		/// Retry handler that re-sends the login with the current id, user and pass.
		/// </summary>
		public void nam22() {
			debug.text = "gc again";
			StartCoroutine (gclogin ());
		}
	private void OnSpeedHackDetected() {
				Debug.Log("Gotcha!");
			}
			
	private void OnObscuredTypeCheatingDetected() {
				Debug.Log("Gotcha, nasty cheater!");
			}
	private void OnInjectionDetected() {
				Debug.Log("Gotcha!");
				}	
	/// <summary>
	/// Leaves un as it is, so the side buttons take their social-authentication branch unless un
	/// was already "true".
	/// </summary>
	public void regwithgamecenter() {
	
		Debug.Log ("btn working");
		
		gc_choose_side.SetActive (true);
		gc.SetActive (false);
		
	}
	
		/// <summary>
		/// un is set only in memory here; gclogin writes it to ObscuredPrefs after a successful
		/// login.
		/// </summary>
		public void regwiasunknown() {
		
		un = "true";
		Debug.Log ("btn working");
		gc_choose_side.SetActive (true);
		gc.SetActive (false);
		
	}
	 
	 /// <summary>
	 /// With a social account, the credentials are taken inside the authentication callback and
	 /// auth runs only on success. Otherwise a new anonymous identity is generated right away.
	 /// </summary>
	 public void choosegold() {
		if (un != "true")
	 {
		Social.localUser.Authenticate((bool success) => {
				if (success) 
				{
					debug.text = "yellow success un not true";
					user = Social.localUser.userName;
					id = Social.localUser.id; 
				side = "gold";
				gc_choose_side.SetActive (false);
				pass = string.Format("{0}{1}",id,"PASSWORD_SUFFIX");
				StartCoroutine(auth(user,id, pass,side));
				debug3.text = "auth success";
				Debug.Log ("choose ellow");
				} else {
					Debug.Log ("authentification failed");
				}
				debug.text = "auth failed";
				});
	 }
		else {
			debug.text = "yellow success un not true";
			gc_choose_side.SetActive (false);
			// Both ranges here are 0–99999, unlike procunknown, whose second number goes up to
			// 999999.
			rnd1 = UnityEngine.Random.Range(0, 100000);
			rnd2 = UnityEngine.Random.Range(0, 100000);
			user = string.Format("{0}{1}{2}", "Un",rnd1.ToString(),rnd2.ToString());
			id = string.Format("{0}{1}{2}", "Un",rnd1.ToString(),rnd2.ToString());
			Debug.Log ("user" + user);
			pass = Guid.NewGuid().ToString("N");
			side = "gold";
			StartCoroutine(auth(user,id, pass, side));
		}
}

	/// <summary>
	/// Mirrors choosegold with side "blue".
	/// </summary>
	public void chooseblue() {
		 if (un != "true")
	 {
		Social.localUser.Authenticate((bool success) => {
				if (success) 
				{
					user = Social.localUser.userName;
					id = Social.localUser.id; 
				side = "blue";
				gc_choose_side.SetActive (false);
					Debug.Log ("id" + id);
				pass = string.Format("{0}{1}",id,"PASSWORD_SUFFIX");
				Debug.Log ("ss" + (string.IsNullOrEmpty(pass) ? " empty" : " set"));
				debug.text = "authentification progressed";
				StartCoroutine(auth(user,id, pass,side));
				Debug.Log ("choose ellow");
				} else {
					Debug.Log ("authentification failed");
				}
				debug.text = "authentification failed";
				debug.text = Social.localUser.id;
				});}
	else {
		debug.text = "authentification progressed2";
		gc_choose_side.SetActive (false);
			rnd1 = UnityEngine.Random.Range(0, 100000);
			rnd2 = UnityEngine.Random.Range(0, 100000);
			user = string.Format("{0}{1}{2}", "Un",rnd1.ToString(),rnd2.ToString());
			id = string.Format("{0}{1}{2}", "Un",rnd1.ToString(),rnd2.ToString());
			Debug.Log ("user" + user);
			pass = Guid.NewGuid().ToString("N");
			side = "blue";
			debug.text = "authentification calling";
			StartCoroutine(auth(user,id, pass,side));
	}
}
	/// <summary>
	/// Setting register makes Update enable the Register component; clearing gamecenterregi alone
	/// would also unlock OnGUI's manual form.
	/// </summary>
	public void regwithoutgamecenter() {
				
				register = true;
				gamecenterregi = false;
				gc.SetActive(false);
						
	}


	/// <summary>
	/// Posts nick, user id, password and side. On an exact "Register succes", social accounts
	/// re-authenticate through loglog → ProcessAuthentication2 → gclogin, and anonymous ones call
	/// gclogin directly. Every reply, success or not, stores regi_gc "ok", so the next Start treats
	/// the device as registered.
	/// </summary>
	IEnumerator auth(string u,string i,string p,string s) {
		debug.text = " auth called";
		WWWForm post = new WWWForm();
		post.AddField("nick",u);
		post.AddField("user",i);
		post.AddField("password",p);
		post.AddField("side",s);
		WWW w2 = new WWW("https://www.game-server.example/regigc.php",post);
		yield return w2;
		
		debug.text = w2.text;
		if(w2.text == "Register succes"){
				firstregi = true;
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("regi_gc", "ok");
			Debug.Log ("registering sucess");
			debug4.text = " regigc on";
			
			if(un != "true"){
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("regi_gc", "ok");
				loglog();
				Debug.Log ("authsdfklslfsmn");}
				else
				{
					Debug.Log ("ranarnarnrnannrna");
					StartCoroutine (gclogin ());
				}
	}
		else{
			debug5.text = " regigc fail";
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("regi_gc", "ok");
			StartCoroutine (gclogin ());
			
		}
	}
	
	public void loglog(){
				Social.localUser.Authenticate(ProcessAuthentication2);
				
	}
	
	/// <summary>
	/// Immediate-mode GUI redrawn every frame. Rects use integer screen fractions; for example, on
	/// a 1080-pixel-high screen, 1080/72*29 = 15*29 = 435 for the name field's top.
	/// </summary>
	void OnGUI() {
		if (!register && !gamecenterregi) {
			GUILayout.Label(message);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), logo);
			user = GUI.TextField(new Rect(Screen.width/ 3, Screen.height / 72 * 29, Screen.width/8*3, Screen.height/10), user, smallstyle);
			// "*"[0] is the char '*' used as the mask character.
			password = GUI.PasswordField(new Rect(Screen.width/ 3, Screen.height / 72 * 39, Screen.width/8*3, Screen.height/10), password, "*"[0], smallstyle);
			
		
			if (GUI.Button(new Rect(Screen.width / 54 * 17, Screen.height / 72 * 63, Screen.width / 5, Screen.height/10), string.Empty , mystyle)) {
				message = string.Empty;
				if (user == string.Empty || password == string.Empty) {
					message += "Enter your information \n";
					}
				else {
					// The typed name doubles as the id, because login later requests the stats
					// with id.
					id = user;
					WWWForm form = new WWWForm();
					form.AddField("user",user);
					form.AddField("password",password);
					WWW w = new WWW("https://www.game-server.example/login.php",form);
					StartCoroutine(login(w));
				}
			}
			if (GUI.Button(new Rect(Screen.width / 54 *30, Screen.height / 72 *63 , Screen.width / 5, Screen.height/10), string.Empty , mystyle)){
				register = true;
			}
		}
	}
	/// <summary>
	/// Copies register onto Reg.enabled every frame, so Register's GUI runs only while the flag is
	/// set.
	/// </summary>
	void Update(){
		if(register == true) {
			Reg.enabled = true;
		}
		else {Reg.enabled = false;}
		
				if (regi_gc != "ok" && Input.anyKey == true && deact == true) {
				ask.SetActive(true);	
				deact =false;
				}
	}
	/// <summary>
	/// Waits for the request. Transport errors and non-success bodies are appended to message; on
	/// success, name and id are saved and the stats are requested by id.
	/// </summary>
	IEnumerator login(WWW w) {
		yield return w;
		if(w.error == null) {
			Debug.Log("message is " + w.text );
			if(w.text == "login-SUCCESS"){
				print ("LogedIn");
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("name", user);
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("id", id);
				message += "LogedIn \n";
				WWWForm form = new WWWForm();
				form.AddField("user",id);
				WWW urlData2 = new WWW("https://www.game-server.example/getwin.php",form);
				StartCoroutine(GetUserwinData(urlData2));
			}
			else {
				message += w.text;
			}
		}
		else {
			message += "ERROR: " + w.error + "\n";
		}
	}
	/// <summary>
	/// Treats the whole response body as the side name.
	/// </summary>
	IEnumerator GetUserData(WWW w2) {
		yield return w2;
		
		if(w2.error == null) {
			side = w2.text;
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("side", side);
			Debug.Log ("get side " + side);
			}
		else {
			message += w2.text;
		}
	}
	/// <summary>
	/// Expects at least 16 '/'-separated fields in the order win, gold, cry, side, speed, shield,
	/// damage, gun, mgun, missile, mmissile, rocket, mrocket, bomb, mbomb, nick. For example,
	/// "3/500/20/blue/1/2/1/10/1/5/1/5/1/2/1/Ace". Fewer fields or a non-numeric count throws,
	/// which ends the coroutine before the scene loads.
	/// </summary>
	IEnumerator GetUserwinData(WWW w3) {
		// When this is "run", the gun, missile, rocket and bomb counts are parsed but not saved,
		// so the stored local values stay as they are.
		string runor = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("runaway");
		
		Debug.Log ("eun log$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$" + runor);
		
		yield return w3;
		if(w3.error == null) {
			Debug.Log ("totla " + w3.text);
			
			char[] splitchar = { '/' };
			split = w3.text.Split (splitchar);
			
			win = split[0];
			winq = int.Parse (win);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("win", winq);
			
			golds = split[1];
			goldq = int.Parse (golds);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gold", goldq);
			
			crys = split[2];
			cryq = int.Parse (crys);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("cry", cryq);
			
			 side = split[3];
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("side", side);
			
			 speed = split[4];
			 speedq = int.Parse (speed);
			 CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("speed", speedq);
			
			 shield = split[5];
			 shieldq = int.Parse (shield);
		     CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("shield", shieldq);
			 
			 damage = split[6];
			 damageq = int.Parse (damage);
		     CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("damage", damageq);
			 
			 gun = split[7];
			 gunq = int.Parse (gun);
			if (runor != "run") 
				{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gun", gunq);
				}
			 
			 mgun = split[8];
			mgunq = int.Parse (mgun);
		    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mgun", mgunq);
			
			 missile = split[9];
			 missileq = int.Parse (missile);
			 
			 if (runor != "run") {
			// The keys are spelled "missle" and "mmissle", and readers must use exactly these
			// spellings.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("missle", missileq);
			 }
			
			mmisille = split[10];
			mmisilleq = int.Parse (mmisille);
		    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mmissle", mmisilleq);
			Debug.Log ("mmi string mmissle" + mmisille);
			Debug.Log ("mmissle int mmisslemmisslemmisslemmisslemmisslemmissle" + mmisilleq);
			
			 rocket = split[11];
			 rocketq = int.Parse (rocket);
			 
			if (runor != "run" ) {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rocket", rocketq);
			}
			
			 mrocket = split[12];
			 mrocketq = int.Parse (mrocket);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mrocket", mrocketq);
			Debug.Log ("mmrocketle" + mrocketq);
			
			 bomb = split[13];
			 bombq = int.Parse (bomb);
			 
			 if (runor != "run") {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bomb", bombq);
			 }
			 
			 mbomb = split[14];
			 mbombq = int.Parse (mbomb);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mbomb", mbombq);
			
			 nick = split[15];
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("name", nick);
			
			// Loading the scene ends this one, so the scene loads only after every field above has
			// been saved.
			Application.LoadLevel ("SEC14");
			}
		else {
			message += w3.text;
		}
	}
		/// <summary>
		/// Expects the body to be one integer; int.Parse throws on anything else before the scene
		/// loads.
		/// </summary>
		IEnumerator GetUsergoldData(WWW w4) {
		yield return w4;
		if(w4.error == null) {
			golds = w4.text;
			Debug.Log ("get gold " + golds);
			goldq = int.Parse (golds);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gold", goldq);
			Debug.Log ("get gold " + golds);
			Debug.Log ("get goldq " + goldq);
			
			Application.LoadLevel ("SEC14");
			}
		else {
			message += w4.text;
		}
	}
		/// <summary>
		/// Same pattern as GetUsergoldData, for the cry count.
		/// </summary>
		IEnumerator GetUsercryData(WWW w5) {
		yield return w5;
		if(w5.error == null) {
			crys = w5.text;
			cryq = int.Parse (crys);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("cry", cryq);
			Debug.Log ("get win " + crys);
			
			Application.LoadLevel ("SEC14");
			}
		else {
			message += w5.text;
		}
	}
}
