// Plain stand-ins of small plug-ins: NGUI (UILabel, UISprite, UISlider, NGUITools), PlayMaker (PlayMakerFSM),
// Control Freak (CFInput, forwarding to Input), NJG MiniMap (NJGMapItem), Google Play Games (PlayGamesPlatform).
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; public Color color = Color.white; }
public class UISprite : MonoBehaviour { public string spriteName = ""; public float fillAmount = 1; public Color color = Color.white; }
public class UISlider : MonoBehaviour { public float value; }

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }
}

public class Fsm
{
	/// <summary>The events the machine received, in order.</summary>
	public List<string> Events = new List<string>();
	public void Event(string name) { Events.Add(name); }
}
public class PlayMakerFSM : MonoBehaviour
{
	Fsm fsm = new Fsm();
	public Fsm Fsm { get { return fsm; } }
}

public static class CFInput
{
	public static float GetAxis(string name) { return Input.GetAxis(name); }
	public static bool GetButton(string name) { return Input.GetButton(name); }
	public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
}

public class NJGMapItem : MonoBehaviour { public int type; }

namespace GooglePlayGames
{
	/// <summary>Signs in as the engine stand-in's Social platform does (the SIGNIN_ID setting).</summary>
	public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
	{
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}
	}
}
