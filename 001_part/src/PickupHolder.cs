/*
 * Spawns the prefabs in pickups at its own position plus positionShift. Emission happens on a
 * timer, on a collision, when the holder is destroyed, or when Open is called. In ordered mode the
 * array is used up either one entry per event or all at once, after which isEmpty blocks every
 * further emission. Random mode never sets isEmpty, so it can emit forever. Each emission passes
 * the holder's target to the spawned Pickup. A quit flag stops destruction during shutdown from
 * spawning anything.
 */
using System;
public enum EmittingType
{
	byTimer,
	onCollision,
	onDestruction,
	onAction,
}
[Serializable]
public class PickupHolder : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject target;
	public EmittingType emittingCondition;
	public bool justOnePerEvent;
	public UnityEngine.Vector3 positionShift;
	public float timer;
	public bool locked;
	public UnityEngine.GameObject wreck;
	public UnityEngine.GameObject[] pickups;
	public bool randomEmittingOrder;
	bool isEmpty = false;
	float startEmitOnTime;
	/// <summary>
	/// Next prefab to spawn in ordered one-per-event mode. In random mode it holds the last index
	/// drawn.
	/// </summary>
	int emitNextIndex;
	/// <summary>
	/// Set on application quit so that OnDestroy during shutdown does not instantiate objects.
	/// </summary>
	bool AppClose;
	public virtual void  Start()
	{
		this.startEmitOnTime = UnityEngine.Time.time + this.timer;
	}
	public virtual void  OnApplicationQuit()
	{
		this.AppClose = true;
	}
	public virtual void  Update()
	{
		// The timer is re-armed after each emission. With timer 5 and a start at 0, emissions
		// happen just after 5, then after 10, and so on until the holder is empty.
		if(!this.isEmpty && this.emittingCondition == EmittingType.byTimer && this.startEmitOnTime < UnityEngine.Time.time)
		{
			this.EmittPickups();
			this.startEmitOnTime = UnityEngine.Time.time + this.timer;
		}
	}
	public virtual void  Locked(bool state)
	{
		this.locked = state;
	}
	public virtual void  EmittPickups()
	{
		UnityEngine.GameObject clone = null;
		if(!this.isEmpty)
		{
			if(!this.randomEmittingOrder)
			{
				if(this.justOnePerEvent)
				{
					clone = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.pickups[this.emitNextIndex].gameObject,this.transform.position + this.positionShift,this.transform.rotation)));
					// With three prefabs, indices 0, 1 and 2 are spawned on three successive
					// events. The third event sets isEmpty.
					if(this.emitNextIndex < this.pickups.Length - 1)
					{
						this.emitNextIndex++;
					}
					else
					{
						this.isEmpty = true;
					}
				}
				else
				{
					for(int i = 0;i < this.pickups.Length;i++)
					{
						clone = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.pickups[i].gameObject,this.transform.position + this.positionShift,this.transform.rotation)));
					}
					this.isEmpty = true;
				}
			}
			else
			{
				// The integer overload of Random.Range excludes its upper bound, so the result is
				// already in 0..Length-1. The clamps below hold the index in range regardless.
				this.emitNextIndex = UnityEngine.Random.Range(0,this.pickups.Length);
				if(this.emitNextIndex >= this.pickups.Length)
				{
					this.emitNextIndex = this.pickups.Length - 1;
				}
				if(this.emitNextIndex < 0)
				{
					this.emitNextIndex = 0;
				}
				clone = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.pickups[this.emitNextIndex].gameObject,this.transform.position + this.positionShift,this.transform.rotation)));
			}
			// clone is the last object spawned, so in all-at-once mode only that one receives the
			// target. Its prefab must carry a Pickup component.
			if(this.target != null)
			{
				clone.GetComponent<Pickup>().target = this.target;
			}
		}
	}
	public virtual void  OnDestroy()
	{
		// The wreck is spawned only together with a destruction-triggered emission.
		if(!this.AppClose && this.emittingCondition == EmittingType.onDestruction)
		{
			this.EmittPickups();
			if(this.wreck != null)
			{
				UnityEngine.Object.Instantiate(this.wreck,this.transform.position,this.transform.rotation);
			}
		}
	}
	public virtual void  Open()
	{
		// Open does not check emittingCondition. Only locked can block it.
		if(!this.locked)
		{
			this.EmittPickups();
		}
	}
	public virtual void  OnCollisionEnter(UnityEngine.Collision collision)
	{
		if(this.emittingCondition == EmittingType.onCollision)
		{
			this.EmittPickups();
		}
	}
	public virtual void  Main()
	{
	}
}
