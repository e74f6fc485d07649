using UnityEngine;

/// <summary>
/// Switches this object's bullet to offline movement when it starts.
/// </summary>
public class NoPhoton : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
    {
	    MoverBullet move = GetComponent<MoverBullet>();
	    // Clear the flag before called() so movement starts offline.
	    move.photon = false;
	    move.called();
	}
}
