/*
 * Shows the start menu: a title, then a choice of RED or BLUE. Picking either side records it in
 * red, hides the choice and sets login. From then on a full-screen texture is drawn over the title
 * every frame. Update releases the cursor each frame.
 */
using UnityEngine;


public class MenuGUI : MonoBehaviour {
	
	public Texture2D logo;
	public GUISkin skin;
	public GUIStyle mystyle;
	public GUIStyle smallstyle;
	public GUIStyle redstyle;
	public GUIStyle bluestyle;
	/// <summary>
	/// Set by either side button; once true, OnGUI covers the whole screen with logintex.
	/// </summary>
	public bool login;
  public bool red;
	public bool chooseside = true; 
  public Texture2D logintex;

	void Start() {
    	mystyle.fontSize = 50;
    	smallstyle.fontSize = 20;
  	}

  	void Update(){
  		// Runs every frame, so the cursor stays released for as long as this menu exists.
  		Screen.lockCursor = false;
	}


	void OnGUI() {
    	if (skin) {
      		GUI.skin = skin;
    	}
		GUI.skin.label.fontSize = 50;
    	GUI.Label(new Rect(Screen.width / 10 , Screen.height / 20, Screen.width / 2, Screen.height/4), "Tank Battle 0.9",mystyle);

      if(chooseside){
        GUI.skin.label.fontSize = 20;
        GUI.Label(new Rect(Screen.width / 10 , Screen.height / 3, Screen.width / 2, Screen.height/4), "Choose your side",smallstyle);
        redstyle.normal.textColor = Color.red;
        // At 1920x1080 the RED button sits at x 192, y 495 (360 + 135), and is 320 by 180; BLUE is
        // Screen.width / 5 further right, at x 576.
        if (GUI.Button(new Rect(Screen.width / 10, Screen.height / 3 + Screen.height / 8  , Screen.width / 6, Screen.height/6), "RED",redstyle)) {
          red = true;
          chooseside = false; 
          login = true;
        }
        bluestyle.normal.textColor = Color.blue;
        if (GUI.Button(new Rect(Screen.width / 10 + Screen.width / 5, Screen.height / 3 + Screen.height / 8  , Screen.width / 6, Screen.height/6), "BLUE",bluestyle)) {
          red = false;
          chooseside = false;
          login = true;
        }
      }
      if(login){
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), logintex);

      }
        




  }


}
