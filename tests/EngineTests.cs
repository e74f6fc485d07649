/*
 * Checks that a camera follower moves toward its target's position plus an offset within a frame
 * and settles there within a hundred frames.
 */
using UnityEngine;
using Xunit;

public class EngineTests : World
{
	[Fact]
	public void CameraFollowerClosesOnItsTarget()
	{
		GameObject target = Make("tank");
		target.transform.position = new Vector3(0, 0, 100);
		CameraFollower follower = Make("camera", typeof(CameraFollower)).GetComponent<CameraFollower>();
		follower.Target = target;
		follower.Offset = new Vector3(0, 10, 0);

		Host.Frames(1);
		Vector3 first = follower.transform.position;
		Host.Frames(100);

		// After one frame it is partway there, and after the rest it is within 0.1 of (0, 10,
		// 100).
		Assert.True(first.z > 0 && first.z < 100);
		Assert.True(Vector3.Distance(follower.transform.position, new Vector3(0, 10, 100)) < 0.1f);
	}
}
