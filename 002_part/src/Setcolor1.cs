using UnityEngine;

/// <summary>
/// The battle's harvester: the side holding this tower (1 blue, 2 gold), as the lobby saved it.
/// </summary>
public class Setcolor1 : MonoBehaviour {
	public int winnum;

	void Start () {
		winnum = PlayerPrefs.GetInt("tower color");
		Debug.Log("harvester winnum" + winnum);
		if (winnum == 1) {
			renderer.material.color = Color.blue;
		}
		if (winnum == 2) {
			renderer.material.color = Color.yellow;
		}
		if (winnum == 3) {
			renderer.material.color = Color.red;
		}
	}
}
