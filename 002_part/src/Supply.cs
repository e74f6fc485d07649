/*
 * Reacts when a collider carrying a DamageManager hits this object. The object's own clone name
 * picks which DamageManager call to make and which effect to spawn. Start copies the object's tag
 * into colorside, and the reward code compares that copy with the tank's tag, so a Gold object
 * rewards only a Blue tank and the reverse. Self-removal then goes through destro, which is also
 * exposed as an RPC and chooses between local Destroy and PhotonNetwork.Destroy based on the
 * PhotonView.
 */
using UnityEngine;


public class Supply : MonoBehaviour
{

public bool Explosive = false;


public float ExplosionRadius = 20;


public float ExplosionForce = 1000;
public bool HitedActive = false;
public  float  TimeActive = 5f;
private  float timetemp;

private GameObject weapon_minigun;
private GameObject Headpart;
private GameObject Gunbase;

public GameObject particle;
/// <summary>
/// Set from the object's tag in Start and compared against the colliding tank's tag to decide
/// whether the rank reward branch runs.
/// </summary>
public string colorside;
/// <summary>
/// Effect prefabs spawned with plain local Instantiate: p1 for box, p2 for box_b, p3 for box_m and
/// p4 for box_r.
/// </summary>
public GameObject p1;
public GameObject p2;
public GameObject p3;
public GameObject p4;
	// Use this for initialization
	void Start () {
	
		// This has to run before any collision, because OnCollisionEnter reads colorside. A tag
		// other than Gold or Blue means neither rank branch can ever match.
		colorside = gameObject.tag;
}
/// <summary>
/// Marked as an RPC so a PhotonView can invoke it remotely; OnCollisionEnter also calls it directly
/// as a plain method.
/// </summary>
[RPC]
public void destro(){
	Debug.Log("box erase");	
	// An instantiationId of 0 takes the local Destroy path. Any other id is removed only by the
	// client whose view isMine, through PhotonNetwork.Destroy; on other clients neither branch
	// runs here.
	if(this.GetComponent<PhotonView>().instantiationId == 0)
	{
	Destroy(this.gameObject);
	}
	else if(this.GetComponent<PhotonView>().isMine)
	{
			PhotonNetwork.Destroy (this.gameObject);
	}
	else{
          
	}

}


void NormalDamage(Collision collision)
{


}
	void OnCollisionEnter(Collision collision)
	{
		// Colliders without a DamageManager fail the check below, so they get no pickup, no reward
		// and no self-removal.
		DamageManager sup = collision.gameObject.GetComponent<DamageManager>();
		
		if(sup)
		{
			// Matching relies on the "(Clone)" suffix Unity appends to instantiated prefabs, so
			// renaming a prefab stops its branch from firing. These pickup calls run for any
			// DamageManager holder, not only tanks.
			if (this.gameObject.name == ("box(Clone)")) {
				sup.Applysupply ();
				Instantiate (p1, transform.position, transform.rotation);


			}
			if (this.gameObject.name == ("box_b(Clone)")) {
				sup.Applysupply_b ();
				Instantiate (p2, transform.position, transform.rotation);


			}
			if (this.gameObject.name == ("box_m(Clone)")) {
				sup.Applysupply_m ();
				Instantiate (p3, transform.position, transform.rotation);


			}
			if (this.gameObject.name == ("box_r(Clone)")) {
				sup.Applysupply_r ();

				Instantiate (p4, transform.position, transform.rotation);

			}

			// Rank rewards need the collider to be a tank, and colorside must be the opposite team
			// of that tank's tag.
			if (collision.transform.name == ("tank(Clone)")) {
				if (colorside == "Gold" && collision.transform.tag == "Blue") {
					Debug.Log ("gold" + collision.gameObject.name);
					// Each rank name maps to an Applywin amount and a particle prefab with the
					// same index. Ranks 1 to 8 pass their own number, after which the amounts
					// roughly double: rank 9 passes 12, 10 passes 25, 11 passes 51, 12 passes 102,
					// and 15 passes 820.
					if (this.gameObject.name == ("Gold Rank 1(Clone)")) {
						sup.Applywin (1);
						// PhotonNetwork.Instantiate creates the particle as a networked object in
						// group 0, unlike the local pickup effects above.
						PhotonNetwork.Instantiate ("particle1", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 2(Clone)")) {
						sup.Applywin (2);
						PhotonNetwork.Instantiate ("particle2", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 3(Clone)")) {
						sup.Applywin (3);
						PhotonNetwork.Instantiate ("particle3", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 4(Clone)")) {
						sup.Applywin (4);
						PhotonNetwork.Instantiate ("particle4", transform.position, transform.rotation, 0);
						Debug.Log ("gold call particle");
					}
					if (this.gameObject.name == ("Gold Rank 5(Clone)")) {
						sup.Applywin (5);
						PhotonNetwork.Instantiate ("particle5", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 6(Clone)")) {
						sup.Applywin (6);
						PhotonNetwork.Instantiate ("particle6", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 7(Clone)")) {
						sup.Applywin (7);
						PhotonNetwork.Instantiate ("particle7", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 8(Clone)")) {
						sup.Applywin (8);
						PhotonNetwork.Instantiate ("particle8", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 9(Clone)")) {
						sup.Applywin (12);
						PhotonNetwork.Instantiate ("particle9", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 10(Clone)")) {
						sup.Applywin (25);
						PhotonNetwork.Instantiate ("particle10", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 11(Clone)")) {
						sup.Applywin (51);
						PhotonNetwork.Instantiate ("particle11", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 12(Clone)")) {
						sup.Applywin (102);
						PhotonNetwork.Instantiate ("particle12", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 13(Clone)")) {
						sup.Applywin (205);
						PhotonNetwork.Instantiate ("particle13", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 14(Clone)")) {
						sup.Applywin (410);
						PhotonNetwork.Instantiate ("particle14", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Gold Rank 15(Clone)")) {
						sup.Applywin (820);
						PhotonNetwork.Instantiate ("particle15", transform.position, transform.rotation, 0);
					}

					if (collision.transform.name == ("tank(Clone)")) {
					}
			}else if (colorside == "Blue" && collision.transform.tag == "Gold") {
						// Mirrors the Gold branch, using Blue-named ranks with the same Applywin
						// amounts and particle prefabs.
						Debug.Log ("blue" + collision.gameObject.name);
					if (this.gameObject.name == ("Blue Rank 1(Clone)")) {
						sup.Applywin (1);
						PhotonNetwork.Instantiate ("particle1", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 2(Clone)")) {
						sup.Applywin (2);
						PhotonNetwork.Instantiate ("particle2", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 3(Clone)")) {
						sup.Applywin (3);
						PhotonNetwork.Instantiate ("particle3", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 4(Clone)")) {
						Debug.Log ("blue call particle");
						sup.Applywin (4);
						PhotonNetwork.Instantiate ("particle4", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 5(Clone)")) {
						sup.Applywin (5);
						PhotonNetwork.Instantiate ("particle5", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 6(Clone)")) {
						sup.Applywin (6);
						PhotonNetwork.Instantiate ("particle6", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 7(Clone)")) {
						sup.Applywin (7);
						PhotonNetwork.Instantiate ("particle7", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 8(Clone)")) {
						sup.Applywin (8);
						PhotonNetwork.Instantiate ("particle8", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 9(Clone)")) {
						sup.Applywin (12);
						PhotonNetwork.Instantiate ("particle9", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 10(Clone)")) {
						sup.Applywin (25);
						PhotonNetwork.Instantiate ("particle10", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 11(Clone)")) {
						sup.Applywin (51);
						PhotonNetwork.Instantiate ("particle11", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 12(Clone)")) {
						sup.Applywin (102);
						PhotonNetwork.Instantiate ("particle12", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 13(Clone)")) {
						sup.Applywin (205);
						PhotonNetwork.Instantiate ("particle13", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 14(Clone)")) {
						sup.Applywin (410);
						PhotonNetwork.Instantiate ("particle14", transform.position, transform.rotation, 0);
					}
					if (this.gameObject.name == ("Blue Rank 15(Clone)")) {
						sup.Applywin (820);
						PhotonNetwork.Instantiate ("particle15", transform.position, transform.rotation, 0);
					}

					if (collision.transform.name == ("tank(Clone)")) {
					}

			}

				// Removal is checked apart from the rewards and reads the live tag rather than
				// colorside. A Blue object is removed only when a Gold tank touches it, so a
				// same-team tank leaves it in place.
				if (gameObject.tag == "Blue" && collision.transform.name == ("tank(Clone)") && collision.transform.tag == "Gold") 
			{
				destro();

			}
			if (gameObject.tag == "Gold" && collision.transform.name == ("tank(Clone)")  && collision.transform.tag == "Blue") 
			{
				destro();
			}

				// A supply-tagged object is removed by any tank whatever that tank's tag. A
				// non-tank DamageManager holder can trigger the pickup calls above but never
				// removes the object.
				if (gameObject.tag == "supply" && collision.transform.name == ("tank(Clone)") ) 
			{
				destro();
			}

		}

	}
}
}
