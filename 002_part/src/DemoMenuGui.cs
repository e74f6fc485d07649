/*
 * Draws an optional full-screen background and two centered buttons that load "Level1" through
 * SceneLoad.LoadLevel, each passing a different loading-screen prefab path.
 */
using UnityEngine;

public class DemoMenuGui : MonoBehaviour
{
    public Texture Background;

	
	
	void OnGUI()
	{
		Vector2 screenDimensions = new Vector2(Screen.width, Screen.height);
		
		if(Background)
		{
			GUI.DrawTexture(new Rect(0, 0, screenDimensions.x, screenDimensions.y), Background, ScaleMode.ScaleAndCrop);
		}
		
		// Both buttons are 200x50 and centered horizontally, with their tops 40 pixels above and
		// below mid-screen, leaving a 30-pixel gap.
		if(GUI.Button(new Rect(screenDimensions.x / 2 - 100, screenDimensions.y / 2 - 40, 200, 50), "Load Level OnGUI"))
		{
            SceneLoad.LoadLevel("Level1", "Prefabs/MainMenu/LoadingScreenOnGUI");
		}
		
		if(GUI.Button(new Rect(screenDimensions.x / 2 - 100, screenDimensions.y / 2 + 40, 200, 50), "Load Level Unity4.5 GUI"))
		{
            SceneLoad.LoadLevel("Level1", "Prefabs/MainMenu/LoadingScreenCanvas");
		}
		 
    }

}
