using UnityEngine;

public class SNum : MonoBehaviour {
	public UILabel num;

	public void numreoprt (int n) {
		num.text = n.ToString();
	}
}
