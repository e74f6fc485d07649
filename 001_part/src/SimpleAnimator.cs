/*
 * Plays a list of Movement entries in order. Each one moves or rotates the transform by direction
 * times speed per second for cycleTime seconds. A positive cycles value repeats the entry that
 * many extra times before advancing. A negative value repeats it indefinitely, and zero keeps it
 * running without end. After the last entry, the sequence restarts at 0 only when cycled is set.
 * endTime is stored on each entry by ChangeMovement and read by Update.
 */
using System;
[Serializable]
public class SimpleAnimator : UnityEngine.MonoBehaviour
{
	public bool cycled;
	public Movement[] movements;
	/// <summary>
	/// Repeats still left for the current movement.
	/// </summary>
	int cycle;
	int currentMovement = 0;
	public virtual void  Start()
	{
		// Requires at least one movement.
		this.cycle = this.movements[this.currentMovement].cycles;
		this.ChangeMovement(this.currentMovement);
	}
	public virtual void  Update()
	{
		// Motion freezes while the game is paused with timeScale 0.
		if(UnityEngine.Time.timeScale > 0)
		{
			if(UnityEngine.Time.time < this.movements[this.currentMovement].endTime || this.movements[this.currentMovement].cycles == 0)
			{
				if(!this.movements[this.currentMovement].isRotation)
				{
					this.transform.Translate(((this.movements[this.currentMovement].direction * this.movements[this.currentMovement].speed) * UnityEngine.Time.deltaTime));
				}
				else
				{
					this.transform.Rotate(((this.movements[this.currentMovement].direction * this.movements[this.currentMovement].speed) * UnityEngine.Time.deltaTime));
				}
			}
			else
			{
				// With cycles 2 and cycleTime 1, a movement runs for 3 seconds: the first pass
				// plus two repeats.
				if(this.cycle > 0)
				{
					this.cycle--;
					this.ChangeMovement(this.currentMovement);
				}
				else
				{
					if(this.movements[this.currentMovement].cycles < 0)
					{
						this.ChangeMovement(this.currentMovement);
					}
					else
					{
						if(this.currentMovement < this.movements.Length - 1)
						{
							this.ChangeMovement(this.currentMovement + 1);
						}
						else
						{
							if(this.cycled)
							{
								this.ChangeMovement(0);
							}
						}
					}
				}
			}
		}
	}
	public virtual void  ChangeMovement(int chMovement)
	{
		// The counter is reloaded only when switching to a different entry, so restarting the same
		// entry does not refill its repeats.
		if(this.currentMovement != chMovement)
		{
			this.cycle = this.movements[chMovement].cycles;
		}
		this.currentMovement = chMovement;
		this.movements[this.currentMovement].endTime = UnityEngine.Time.time + this.movements[this.currentMovement].cycleTime;
	}
	public virtual void  Main()
	{
	}
}
