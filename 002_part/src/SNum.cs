/*
 * Writes an integer onto a UILabel as plain decimal text.
 */
using UnityEngine;

public class SNum : MonoBehaviour {
	public UILabel num;

	public void numreport (int n) {
		num.text = n.ToString();
	}
}
