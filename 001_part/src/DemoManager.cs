/*
 * Each frame, the sign of the vertical input axis becomes a direction string that sets the tank's
 * track and wheel animations through TankControls, plays the attached audio at volume 1 while
 * moving and 0.6 when stopped. LateUpdate stores the tank's position and forward vector after
 * Update has run, so the next Update can measure movement from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

[Serializable]
public class DemoManager : MonoBehaviour
{
	public GameObject tank2;

	public Vector3 movement;

	public Vector3 prevpos;

	public Vector3 newpos;

	public Vector3 fwd;

	private string moveDirection = "forward";

	// Use this for initialization
	public virtual void Start()
	{
	}

	// Update is called once per frame
	public virtual void Update()
	{
		newpos = tank2.transform.position;
		// Displacement since the last LateUpdate; on the first frame prevpos is still zero, so
		// this equals the tank's position.
		movement = newpos - prevpos;

		if ((CFInput.GetAxis("Vertical") > 0))
		{
			moveDirection = "forward";
		}

		if ((CFInput.GetAxis("Vertical") == 0))
		{
			moveDirection = "stop";
		}

		if ((CFInput.GetAxis("Vertical") < 0))
		{
			moveDirection = "backward";
		}

		if ((moveDirection == "forward"))
		{
			tank2.GetComponent<TankControls>().PlayTrackWheelsAnimation(1);
			GetComponent<AudioSource>().volume = 1f;
		}

		if ((moveDirection == "backward"))
		{
			GetComponent<AudioSource>().volume = 1f;
			tank2.GetComponent<TankControls>().PlayTrackWheelsAnimation(-1);
		}

		if ((moveDirection == "stop"))
		{
			GetComponent<AudioSource>().volume = 0.6f;
			tank2.GetComponent<TankControls>().PlayTrackWheelsAnimation(0);
		}
	}

	public virtual void LateUpdate()
	{
		prevpos = tank2.transform.position;
		fwd = tank2.transform.forward;
	}

	public virtual void Main()
	{
	}
}
