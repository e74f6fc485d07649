/*
 * A collectible that can home in on a target and hand it a value when touched. Start fixes the
 * moment of expiry. Update steers toward the target and destroys the object once its lifetime runs
 * out. OnTriggerEnter sends callFunction with sendValue to the target and then destroys the
 * pickup. OnDestroy drops the wreck whenever the object is destroyed. Main schedules
 * GetClosestObject, which keeps the shared target field pointed at the nearest "Player"-tagged
 * object.
 */
using System;
[Serializable]
public class Pickup : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject target;
	public bool autoCollect;
	public float activeDistance = 1.0f;
	public float speed = 15.0f;
	public float lifeTime = 15.0f;
	public string callFunction;
	public float sendValue;
	public UnityEngine.GameObject wreck;
	public UnityEngine.Vector3 realPosition;
	public UnityEngine.Quaternion realRotation;
	/// <summary>
	/// Absolute Time.time of expiry: a pickup started at 3.0 with lifeTime 15 expires after 18.0.
	/// </summary>
	float timeToDie;
	public virtual void  Start()
	{
		this.timeToDie = UnityEngine.Time.time + this.lifeTime;
		// Only Start changes autoCollect. A pickup placed without a target therefore never homes
		// or collects itself, even if GetClosestObject assigns one later.
		if(this.target == null)
		{
			this.autoCollect = false;
		}
	}
	public virtual UnityEngine.GameObject GetClosestObject()
	{
		UnityEngine.GameObject[] allPlayers = UnityEngine.GameObject.FindGameObjectsWithTag("Player");
		UnityEngine.GameObject best = null;
		for(int i = 0;i < allPlayers.Length;i++)
		{
			if(best == null)
			{
				best = allPlayers[i];
				UnityEngine.Debug.Log(("FIND tank" + allPlayers[i].name));
				this.target = best;
			}
			// Because the test is <=, ties go to the later array entry. The first entry, compared
			// with itself, always passes.
			if(UnityEngine.Vector3.Distance(this.transform.position,allPlayers[i].transform.position) <= UnityEngine.Vector3.Distance(this.transform.position,best.transform.position))
			{
				best = allPlayers[i];
				UnityEngine.Debug.Log(("FIND tank2" + allPlayers[i].name));
				this.target = best;
			}
		}
		return best;
	}
	public virtual void  Update()
	{
		if(this.autoCollect && this.target != null)
		{
			// Steering starts only once the target is inside activeDistance. Farther away, or
			// with the target gone, the pickup stays put.
			if(UnityEngine.Vector3.Distance(this.transform.position,this.target.transform.position) < this.activeDistance)
			{
				this.transform.LookAt(this.target.transform.position);
				this.transform.Translate(((UnityEngine.Vector3.forward * this.speed) * UnityEngine.Time.deltaTime));
			}
		}
		// A lifeTime of zero or less turns expiry off.
		if(UnityEngine.Time.time > this.timeToDie && this.lifeTime > 0)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
	public virtual void  OnTriggerEnter(UnityEngine.Collider collider)
	{
		if(this.autoCollect)
		{
			// Other colliders entering the trigger are ignored. DontRequireReceiver means a target
			// without a matching method raises no error.
			if(collider.gameObject == this.target)
			{
				this.target.SendMessage(this.callFunction,this.sendValue,UnityEngine.SendMessageOptions.DontRequireReceiver);
				this.GatherPickup();
			}
		}
	}
	public virtual void  OnCollisionEnter(UnityEngine.Collision collision)
	{
	}
	public virtual void  GatherPickup()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
	public virtual void  OnDestroy()
	{
		if(this.wreck != null)
		{
			// This runs on every way the object is destroyed, whether by collection or by expiry.
			UnityEngine.Object.Instantiate(this.wreck,this.transform.position,this.transform.rotation);
		}
	}
	public virtual void  Main()
	{
		// The first search runs after 2 seconds, then one runs every 2 seconds.
		this.InvokeRepeating("GetClosestObject",2,2);
	}
}
