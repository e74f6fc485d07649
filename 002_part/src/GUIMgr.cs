/*
 * Shows a whole number on a UILabel with a percent sign.
 */
using UnityEngine;

public class GUIMgr : MonoBehaviour {
	public UILabel percent;

	public void Percent (int per) {
		Debug.Log("percent label" + per);
		percent.text = per + "%";
	}
}
