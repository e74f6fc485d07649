/*
 * On the master client only, spawns "chopperin" or "aeroin" scene objects over the network around
 * this object, with rules chosen by the room name read as a number. spawndelay, repeated every 15
 * seconds, decides whether spawning is allowed. It turns spawn off while an object tagged for the
 * winning side's enemy exists, and turns it on when too few Roamer-tagged objects remain, lowering
 * max each time. Update spawns at most one object per TimeSpawn seconds while max stays within the
 * room band's cap, and raises max for each spawn. Start also randomly activates t1 to t7.
 */
using UnityEngine;
using System;

public class Spawner : MonoBehaviour
{
    public float ScaleMult = 1;
    public GameObject ObjectSpawn;
    public int Radiun;
    public bool LockX;
    public bool LockY;
    public bool LockZ;
    /// <summary>
    /// Raised in Update and lowered by spawndelay; each room band acts only while max is at or
    /// below its cap of 1, 3 or 5.
    /// </summary>
    public int max;
  public string roomname;
  public int roomint;
  public bool spawn = false;
  public GameObject myside;
  public int winteam;
  public GameObject enemies;
  public GameObject[] roamer;




    /// <summary>
    /// Time of the last spawn; starting at 10 delays the first spawn until Time.time reaches 10 +
    /// TimeSpawn, which is 12 seconds by default.
    /// </summary>
    private float timeSpawnTemp = 10;
    public float TimeSpawn = 2;
    public float ObjectCount = 1;
    /// <summary>
    /// Roamer count below which spawndelay enables spawning; Update overwrites it with 2 or 3
    /// depending on the room band.
    /// </summary>
    public int roamernum = 3;
    public GameObject heli;
	public GameObject t1;
	public GameObject t2;
	public GameObject t3;
	public GameObject t4;
	public GameObject t5;
	public GameObject t6;
	public GameObject t7;

    public float rnd;


    void Start()
    {
        if (renderer)
            renderer.enabled = false;

        roomname = PhotonNetwork.room.name;
   
        // Room names must be integers; Int32.Parse throws on anything else, and the rest of Start
        // then does not run.
        roomint = System.Int32.Parse(roomname);
      
        myside = GameObject.Find("harvester");
      
       InvokeRepeating ("spawndelay", 5.0f, 15.0f);
	// The integer overload of Random.Range returns 0 to 4. So rnd <= 4 always passes, <= 3 passes
	// 4 times in 5, and <= 2 passes 3 times in 5.
	rnd = UnityEngine.Random.Range(0,5);
	Debug.Log ("Random" + rnd);
	if (rnd <= 4f) {
			t1.SetActive (true);
		}
	rnd = UnityEngine.Random.Range(0,5);
	Debug.Log ("Random" + rnd);
	if(rnd <= 3f)
		{
			t2.SetActive(true);
		}
	rnd = UnityEngine.Random.Range(0,5);
	Debug.Log ("Random" + rnd);
	if(rnd <= 3f)
		{
			t3.SetActive(true);
		}
	rnd = UnityEngine.Random.Range(0,5);
	Debug.Log ("Random" + rnd);
	if(rnd <= 3f)
			{
				t4.SetActive(true);
		}
	rnd = UnityEngine.Random.Range(0,5);
	Debug.Log ("Random" + rnd);
	if(rnd <= 3f)
			{
				t5.SetActive(true);
			}
	rnd = UnityEngine.Random.Range(0,5);
	Debug.Log ("Random" + rnd);
	if(rnd <= 2f)
			{
				t6.SetActive(true);
			}
	rnd = UnityEngine.Random.Range(0,5);
	Debug.Log ("Random" + rnd);
	if(rnd <= 2f)
			{
				t7.SetActive(true);
			}
	}

void spawndelay()
{
Debug.Log ("called repeat");
 
	if (PhotonNetwork.isMasterClient) {
		// Reads winnum from the Setcolor1 component on the harvester object found in Start. For
		// values other than 1 or 2, enemies keeps whatever an earlier call found.
		winteam = myside.GetComponent<Setcolor1>().winnum;
		Debug.Log("win team"+winteam);
		if (winteam == 1) {
			enemies = GameObject.FindGameObjectWithTag ("Blueplayer");

		}

		if (winteam == 2) {
			enemies = GameObject.FindGameObjectWithTag ("Goldplayer");

		}
		roamer = GameObject.FindGameObjectsWithTag ("Roamer");
		// A destroyed object tests false here, so spawning can resume once the found object is
		// gone.
		if (enemies) {
			spawn = false;
			Debug.Log ("enemmis IS" + enemies);
		} else {

			if (roamer.Length < roamernum) {
				spawn = true;
				Debug.Log ("enemmis defense no");
				// Each enabling call also lowers max by one, which makes room for one more spawn
				// under the cap.
				max = max - 1;
			} else {
				spawn = false;
			}

		}
	



}
}
	void Update()
	{
		if (PhotonNetwork.isMasterClient) {
			
			// The bands below 1000, 1000 to 1999, 2000 to 2999 and 3000 to 3999 all need spawn
			// set. They differ in cap and in the chance of "chopperin" over "aeroin".
			if (roomint < 1000 && spawn==true) {
			roamernum=2;

				// Example: starting from max 0, this band spawns at max 0, 1, 2 and 3, giving four
				// objects before spawndelay must lower max again.
				if (max <= 3) {
					
					if (!ObjectSpawn)
						return;
					
					var objs = GameObject.FindGameObjectsWithTag ("Enemy");
					
					// No new object is spawned once the count of Enemy-tagged objects reaches
					// ObjectCount, 1 by default.
					if (objs.Length < ObjectCount) {
						if (Time.time >= timeSpawnTemp + TimeSpawn) {
							
							rnd = UnityEngine.Random.Range (0, 5);
							
							// rnd is 0 to 4 here, so this branch always picks "chopperin".
							if (rnd <= 4f) {
								heli = PhotonNetwork.InstantiateSceneObject ("chopperin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							}
							
							else {
								PhotonNetwork.InstantiateSceneObject ("aeroin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							}
							
							
							float scale = UnityEngine.Random.Range (5, 20);
							
							
							timeSpawnTemp = Time.time;
							max = max + 1; 
							
						}
						
						
						
					}
					
					
				}
				
			}
			if (roomint >= 1000 && roomint < 2000 && spawn==true) {
				roamernum=3;
				if (max <= 5) {
					
					if (!ObjectSpawn)
						return;
					
					var objs = GameObject.FindGameObjectsWithTag ("Enemy");
					
					if (objs.Length < ObjectCount) {
						if (Time.time >= timeSpawnTemp + TimeSpawn) {
							rnd = UnityEngine.Random.Range (0, 5);
							// Values 0 to 3 out of 0 to 4 pick "chopperin" 4 times in 5.
							if (rnd <= 3f) {
								heli = PhotonNetwork.InstantiateSceneObject ("chopperin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							} else {
								PhotonNetwork.InstantiateSceneObject ("aeroin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							}
							
							float scale = UnityEngine.Random.Range (5, 20);
							
							timeSpawnTemp = Time.time;
							max = max + 1;    
						}
					}
				}
			}
			if (roomint >= 2000 && roomint < 3000 && spawn==true) {
				roamernum=3;
				if (max <= 5) {
					
					if (!ObjectSpawn)
						return;
					
					var objs = GameObject.FindGameObjectsWithTag ("Enemy");
					
					if (objs.Length < ObjectCount) {
						if (Time.time >= timeSpawnTemp + TimeSpawn) {
							
							rnd = UnityEngine.Random.Range (0, 5);
							
							// Values 0 and 1 pick "chopperin" 2 times in 5.
							if (rnd <= 1f) {
								heli = PhotonNetwork.InstantiateSceneObject ("chopperin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							}
							
							else {
								PhotonNetwork.InstantiateSceneObject ("aeroin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							}
							
							
							float scale = UnityEngine.Random.Range (5, 20);
							
							timeSpawnTemp = Time.time;
							max = max + 1;    
						}
					}
				}
			}
			if (roomint >= 3000 && roomint < 4000 && spawn==true) {
				roamernum = 3;
				if (max <= 5) {
					
					if (!ObjectSpawn)
						return;
					
					var objs = GameObject.FindGameObjectsWithTag ("Enemy");
					
					if (objs.Length < ObjectCount) {
						if (Time.time >= timeSpawnTemp + TimeSpawn) {
							
							rnd = UnityEngine.Random.Range (0, 5);
							
							// Only rnd 0 picks "chopperin", 1 time in 5.
							if (rnd <= 0f) {
								heli = PhotonNetwork.InstantiateSceneObject ("chopperin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							}
							
							else {
								PhotonNetwork.InstantiateSceneObject ("aeroin", transform.position + new Vector3 (UnityEngine.Random.Range (-Radiun, Radiun), 20, UnityEngine.Random.Range (-Radiun, Radiun)), Quaternion.identity, 0, null);
							}
							
							
							float scale = UnityEngine.Random.Range (5, 20);
							
							timeSpawnTemp = Time.time;
							max = max + 1;    
						}
					}
				}
			}
			// This band and the next ignore spawn; this one only advances the timer and max, and
			// spawns nothing.
			if(roomint >=9000 && roomint <=9999)
			{
				if(max<=1)
				{
					
					if(!ObjectSpawn)
						return;
					
					var objs = GameObject.FindGameObjectsWithTag("Enemy");
					
					if(objs.Length < ObjectCount)
					{
						if(Time.time >= timeSpawnTemp + TimeSpawn)
						{
							var scale = UnityEngine.Random.Range(5,20);
						 
							timeSpawnTemp = Time.time;
							max=max+1;    
						}
					}
				}
			}
			
			if(roomint >=10000 && roomint <=11000)
			{
				if(max<=3)
				{
					
					if(!ObjectSpawn)
						return;
					
					var objs = GameObject.FindGameObjectsWithTag("Enemy");
					
					if(objs.Length < ObjectCount)
					{
						if(Time.time >= timeSpawnTemp + TimeSpawn)
						{
							// Spawned 30 above this object, then scaled by a random 5 to 19 times
							// ScaleMult; any locked axes are then snapped back to the spawner's
							// coordinates.
							var obj = PhotonNetwork.InstantiateSceneObject("aeroin", transform.position + new Vector3(UnityEngine.Random.Range(-Radiun,Radiun), 30 ,UnityEngine.Random.Range(-Radiun,Radiun)), Quaternion.identity, 0, null);
							var scale = UnityEngine.Random.Range(5,20);
							obj.transform.localScale = new Vector3(scale,scale,scale) * ScaleMult;
							obj.transform.position = AxisLock(obj.transform.position);
							timeSpawnTemp = Time.time;
							max=max+1;
						}
					}
				}
			}
		}
	
    }
    
    
    /// <summary>
    /// Replaces each locked component of axis with this object's own position and leaves the others
    /// as given; with LockY only, (3, 30, 7) from a spawner at y 0 becomes (3, 0, 7).
    /// </summary>
    public Vector3 AxisLock(Vector3 axis)
    {
        if (LockX)
            axis.x = transform.position.x;
        
        if (LockY)
            axis.y = transform.position.y;
        
        if (LockZ)
            axis.z = transform.position.z;    
        return axis;
    }
}
