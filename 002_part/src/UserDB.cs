/*
 * Holds a user's ID, nickname and two float values as inspector fields; its Start and Update do
 * nothing.
 */
using UnityEngine;

public class UserDB : MonoBehaviour {
	//User object info
	public string UserID;
	public string NickName;
	public float ExperiencePoint;
	public float MCash;

	void Start () {
	}

	void Update () {
	}
}
