/*
 * Drives a combat unit that picks an enemy target by tag, turns toward it, approaches it at a
 * fixed height and fires on a randomized cooldown. Start mutes audio and calls setenemy. setenemy
 * picks the target every 10 seconds from a side number read from colour or, for four named clone
 * types, from the harvester object, which it also uses to retag and recolor those units. In
 * Update, the fireon flag ties a shot to fire and firego: firing clears the flag and firego sets
 * it again after a random delay.
 */
using UnityEngine;

public class Firong : MonoBehaviour {
	public WeaponController weapon;
	public GameObject go;
	public float distance;
	bool notfound;
	public GameObject colour;
	public float Speed = 20.0f;
	public float TurnSpeed = 100.0f;
	private int sidenum;
	public string targgg;
	bool fireon=true;
	public GameObject colorcop;
	public GameObject colorcop2;
	GameObject harvester;
	bool once=true;
	// Use this for initialization
	void Start () {
		audio.mute=true;
		setenemy();
	}

	
	void firing()
	{
		
		
		// The four named clone types use LaunchWeapon; every other unit uses LaunchWeapon3.
		if((this.gameObject.name!="chopperin(Clone)")&&(this.gameObject.name!="aeroin(Clone)")&&(this.gameObject.name!="artillery_tower(Clone)") &&(this.gameObject.name!="artillery(Clone)"))
		
		
		
		{

			weapon.LaunchWeapon3();
		
		}
		
			
		else
		{

			weapon.LaunchWeapon();
		
		}
		

	}
	
	void fire()
	{
		
		// Random.value lies between 0 and 1, so the next shot is allowed after 0 to 7 seconds.
		Invoke("firego",Random.value*7);
	}
	
	public void firego( )
	{
		fireon=true;
	}
	
	public void setenemy()
	{
		audio.mute=true;

		if((this.gameObject.name!="chopperin(Clone)")&&(this.gameObject.name!="aeroin(Clone)")&&(this.gameObject.name!="artillery_tower(Clone)") &&(this.gameObject.name!="artillery(Clone)"))
		
		{
		 	// Side 1 targets Gold and side 2 targets Blue; any other value leaves go unchanged.
		 	if(colour.GetComponent<setcolor>().winnum==1){
				sidenum=colour.GetComponent<setcolor>().winnum;
				go=GameObject.FindWithTag ("Gold");
				targgg="Gold";
		
			}
		  	if(colour.GetComponent<setcolor>().winnum==2)
			{
				sidenum=colour.GetComponent<setcolor>().winnum;
				go=GameObject.FindWithTag ("Blue");
				targgg="Blue";
		
			}
		}
		
		if((this.gameObject.name=="chopperin(Clone)")||(this.gameObject.name=="aeroin(Clone)")||(this.gameObject.name=="artillery_tower(Clone)") ||(this.gameObject.name=="artillery(Clone)"))
		
		{
		harvester=GameObject.Find ("harvester");
		if(harvester.GetComponent<Setcolor1>().winnum==1)
			
		{
			sidenum=harvester.GetComponent<Setcolor1>().winnum;
			go=GameObject.FindWithTag ("Gold");
			targgg="Gold";
			// The unit tags itself with the side opposite its target and recolors its colorcop
			// parts to match.
			this.transform.tag="Blue";
			colorcop.renderer.material.color = Color.blue;
			if((this.gameObject.name=="artillery_tower(Clone)") ||(this.gameObject.name=="artillery(Clone)"))
			{
				colorcop2.renderer.material.color = Color.blue;
				
			}
		}
		if(harvester.GetComponent<Setcolor1>().winnum==2)
			
		{
			sidenum=harvester.GetComponent<Setcolor1>().winnum;
			go=GameObject.FindWithTag ("Blue");
			targgg="Blue";
			this.transform.tag="Gold";
			colorcop.renderer.material.color = Color.yellow;
			if((this.gameObject.name=="artillery_tower(Clone)") ||(this.gameObject.name=="artillery(Clone)"))
			{
				colorcop2.renderer.material.color = Color.yellow;
				
			}
		}
		}

		// Running again every 10 seconds finds a new target if the previous one was destroyed or
		// retagged.
		Invoke ("setenemy",10.0f);
		
	}
	
	// Update is called once per frame
	void Update () {
		weapon=this.transform.GetComponentInChildren(typeof(WeaponController)).GetComponent<WeaponController>();
		
		if (go)
		{	
			Vector3 pos = go.transform.position-transform.position;
			float sqrDist = pos.sqrMagnitude;
			if (fireon) 
			{
				// distance is compared with a squared length, so a distance of 400 fires within 20
				// units and approaches within about 28.3 units (2*400=800).
				if (sqrDist < distance ) 
				{
					audio.mute=false;
					firing();
					fireon=false;
					fire();
				} 
				if (sqrDist < 2*distance ) 
				{
					float step = 3.0f * Time.deltaTime;
					Vector3 tgtPos;
					tgtPos.x=go.transform.position.x;
					
					tgtPos.y=18f;
					tgtPos.z=go.transform.position.z;
					if((this.gameObject.name!="artillery_tower(Clone)") &&(this.gameObject.name!="artillery(Clone)"))
					{
						transform.position = Vector3.MoveTowards( transform.position, tgtPos, step);
					}
				}
			}
		}	
		if((go)&& (this.gameObject.name!="artillery_tower(Clone)") &&(this.gameObject.name!="artillery(Clone)"))
		{
		Quaternion newRot = Quaternion.LookRotation(go.transform.position - transform.position);
		transform.rotation = newRot;
		}
	}

}
