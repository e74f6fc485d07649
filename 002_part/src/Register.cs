/*
 * Manual registration screen drawn with the immediate-mode GUI. It is enabled by Login through the
 * register flag. It first shows a side picker, then a username and twice-entered password form,
 * which posts user, password and side to a registration endpoint. The reply text is shown in
 * message.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Register : MonoBehaviour {
	/// <summary>
	/// Copied from Log.register every Update; the form is drawn only while this and regon are both
	/// true.
	/// </summary>
	bool  register;
	public UserDB LocalDB;
	public Login Log;
	
	public GUIStyle mystyle;
	public bool regon;
	public string side;
		public Texture2D choosetex;
	public Texture2D bluelogintex;
	public Texture2D goldlogintex;
	public GUIStyle registyle;
	// add a password field
	string password = "password";
	// add a message label
	string message = string.Empty;
	string passwordAgain = "password";
	string nick = string.Empty;
	string password2 = "password";
	public bool chooseside = true;

	public static string user ="userid";
	
	
	void OnGUI() {
	
			// The side picker stays up until a side is picked; the choice is also stored in plain
			// PlayerPrefs under "side".
			if (chooseside == true)
		{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), choosetex);
		GUI.skin.label.fontSize = 20;
		if (GUI.Button(new Rect(Screen.width/5 + Screen.width/40*7, Screen.height/3 + Screen.height/8 , Screen.width / 10, Screen.height/4), string.Empty, mystyle)) {
			side = "blue"; chooseside = false; regon = true; PlayerPrefs.SetString("side", "blue");
		}
		if (GUI.Button(new Rect(Screen.width /2 + Screen.width/40*3, Screen.height/3 + Screen.height/8, Screen.width/10, Screen.height/4), string.Empty, mystyle)){
			chooseside = false;regon = true; side = "gold";PlayerPrefs.SetString("side", "gold");
		}
		
		// Clearing Log.register makes Login.Update disable this component, which stops its OnGUI.
		if (GUI.Button(new Rect(Screen.width / 54 * 23, Screen.height / 72 *63, Screen.width / 5, Screen.height/10), "BACK")){
				Log.register = false;
			}
		}
		
		if(regon && register) {
		if(side == "blue") {
			
			
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bluelogintex);
		}
		else
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), goldlogintex);
		}
		GUILayout.Label(message);
				
			
			user = GUI.TextField(new Rect(Screen.width/2, Screen.height / 72 * 29, Screen.width/32*7, Screen.height/10), user, registyle);
			// Both password fields are plain text fields, so the input is shown unmasked.
			password = GUI.TextField(new Rect(Screen.width/2, Screen.height / 72 * 39, Screen.width/32*7, Screen.height/10), password , registyle);
			passwordAgain = GUI.TextField(new Rect(Screen.width/2, Screen.height / 72 * 49, Screen.width/32 *7, Screen.height/10), passwordAgain,registyle);
			if (GUI.Button(new Rect(Screen.width / 54 * 17, Screen.height / 72  * 63, Screen.width / 5, Screen.height/10),"BACK")){
				regon = false;
				chooseside = true;
			}
			
			if (GUI.Button(new Rect(Screen.width / 54 *30, Screen.height / 72 *63 , Screen.width / 5, Screen.height/10), "REGISTER")){
				message = string.Empty;
				// Passwords are compared first, so a mismatch reports "Re-enter password" even
				// when the user name is empty.
				if (password == passwordAgain){
					if (user == string.Empty || password == string.Empty || passwordAgain == string.Empty) {
					message += "Enter your information \n";
					}
				else {
					WWWForm form = new WWWForm();
					form.AddField("user",user);
					form.AddField("password",password);
					form.AddField("side",side);
					WWW w = new WWW("https://www.game-server.example/register.php",form);
					StartCoroutine(Registering(w));
					// The credentials are saved as soon as the request starts, before any reply
					// arrives.
					ObscuredPrefs.SetString("u", user);
					ObscuredPrefs.SetString("p", password);
					
				}
				} else {
					message += "Re-enter password \n";
				}	
			}			
		}
		
		
	}
	
	
	void Update ()
	
	{
		register = Log.register;
	}
	
		
	/// <summary>
	/// Shows the server's reply text as it is; no reply is treated as success or failure here.
	/// </summary>
	IEnumerator Registering(WWW w) {
		yield return w;
		message = w.text;
	}
}
