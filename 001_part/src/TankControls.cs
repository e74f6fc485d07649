/*
 * Sets the speed of the child "tracks" animation and of every "wheel"-tagged object to direction
 * times trackSpeed and plays them, stopping them when direction is 0; with -1 they run in reverse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

[Serializable]
public class TankControls : MonoBehaviour
{
	public float trackSpeed = 1f;

	// Use this for initialization
	public virtual void Start()
	{
	}

	public virtual void PlayTrackWheelsAnimation(int trackDirection)
	{
		var track = transform.Find("tracks").transform.gameObject;

		track.GetComponent<Animation>()["track_animation"].speed = trackDirection * trackSpeed;
		track.GetComponent<Animation>().Play();

		if ((trackDirection == 0))
		{
			track.GetComponent<Animation>().Stop();
		}

		// Searches the whole scene, so wheels tagged anywhere are driven, not only those under
		// this tank.
		var wheels = GameObject.FindGameObjectsWithTag("wheel");

		if ((wheels.Length > 0))
		{
			foreach (var wheel in wheels)
			{
				wheel.GetComponent<Animation>()["wheel_rotation_animation"].speed = trackDirection * trackSpeed;
				wheel.GetComponent<Animation>().Play();

				if ((trackDirection == 0))
				{
					wheel.GetComponent<Animation>().Stop();
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
