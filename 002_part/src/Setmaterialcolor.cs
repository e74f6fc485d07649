/*
 * Reads the player's saved side and name from ObscuredPrefs, then colours tank parts blue or
 * yellow and sets team tags on them. A networked part owned by this client sends setblue or
 * setgold as a buffered Photon RPC. Each client that receives it colours that part's renderer; if
 * the part is named "GunBase", it also colours front, back and the 58 l and r pieces, tags the
 * part and its grandparent, and passes the owner's name to the grandparent's setname component.
 * Parts named GunBase2 or Head2 send nothing and colour only themselves, on the client that owns
 * their tank. A side other than "blue" or "gold" changes nothing.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Colours a tank's parts and tags it by its owner's saved team, sharing the colour with all
/// clients through Photon.
/// </summary>
public class Setmaterialcolor : MonoBehaviour {
/// <summary>
/// Saved side read in Start; only the exact values "blue" and "gold" are acted on, so any other
/// value leaves colours and tags as they are.
/// </summary>
public string colorside;
/// <summary>
/// Coloured only in the GunBase branch of setblue and setgold, together with back and the l and r
/// pieces.
/// </summary>
public GameObject front;
public GameObject back;
public Texture2D textn;
/// <summary>
/// Owner's saved name, read in Start and sent as the RPC argument; receivers use the argument, not
/// this field.
/// </summary>
public string name1;
public string win1;
public string name2;
/// <summary>
/// l1 to l29 and r1 to r29 are coloured as one set of 58 objects in the GunBase branch; each is
/// used without a null check, so on a GunBase object all must be assigned and have a renderer.
/// </summary>
public GameObject l1;
public GameObject l2;
public GameObject l3;
public GameObject l4;
public GameObject l5;
public GameObject l6;
public GameObject l7;
public GameObject l8;
public GameObject l9;
public GameObject l10;
public GameObject l11;
public GameObject l12;
public GameObject l13;
public GameObject l14;
public GameObject l15;
public GameObject l16;
public GameObject l17;
public GameObject l18;
public GameObject l19;
public GameObject l20;
public GameObject l21;
public GameObject l22;
public GameObject l23;
public GameObject l24;
public GameObject l25;
public GameObject l26;
public GameObject l27;
public GameObject l28;
public GameObject l29;
public GameObject r1;
public GameObject r2;
public GameObject r3;
public GameObject r4;
public GameObject r5;
public GameObject r6;
public GameObject r7;
public GameObject r8;
public GameObject r9;
public GameObject r10;
public GameObject r11;
public GameObject r12;
public GameObject r13;
public GameObject r14;
public GameObject r15;
public GameObject r16;
public GameObject r17;
public GameObject r18;
public GameObject r19;
public GameObject r20;
public GameObject r21;
public GameObject r22;
public GameObject r23;
public GameObject r24;
public GameObject r25;
public GameObject r26;
public GameObject r27;
public GameObject r28;
public GameObject r29;

// Use this for initialization
	void Start () {
		// Read on every client, but it only matters on the owner, which sends it with the RPC.
		name1 = ObscuredPrefs.GetString("name");
		// Only the tank's owner sends its side. GunBase2 and Head2 send no RPC: they colour and tag
		// the own tank only, on this client.
		if(this.gameObject.name != "GunBase2" && this.gameObject.name != "Head2" && GetComponent<PhotonView>().isMine)
		{
		// Only the owner reads its side, so each client shows the owner's side rather than its
		// own.
		colorside = ObscuredPrefs.GetString("side");
		// The two checks are separate; a side matching neither sends no RPC, and the part stays
		// uncoloured everywhere.
		if (colorside == "blue")
		{
			// AllBuffered runs setblue on every client, this one included, and keeps the call on
			// the server so players who join later also get it, with the owner's name. The method
			// name in the string must match the method below.
			GetComponent<PhotonView>().RPC("setblue", PhotonTargets.AllBuffered, name1);}
		if (colorside == "gold")
		{
			GetComponent<PhotonView>().RPC("setgold", PhotonTargets.AllBuffered, name1);}
		}

		// These parts take ownership from the PhotonView three levels up, so they need at least
		// three ancestors and a PhotonView on the third; a missing level throws before anything is
		// coloured.
		if ((this.gameObject.name == "GunBase2" || this.gameObject.name == "Head2") && this.transform.parent.parent.parent.GetComponent<PhotonView>().isMine)
				{
					colorside = ObscuredPrefs.GetString("side");
					if (colorside == "blue") 
					{
						// Set directly with no RPC, so other clients never get this colour or tag
						// from this code.
						this.gameObject.renderer.material.color = Color.blue;
						// Tags the great-grandparent, while setblue and setgold tag the
						// grandparent of GunBase.
						this.transform.parent.parent.parent.tag = "Blue";
					Debug.Log ("gun2");}
					if (colorside == "gold") 
					{
						this.gameObject.renderer.material.color = Color.yellow;
						this.transform.parent.parent.parent.tag = "Gold";
					}
				}

	
		}
	/// <summary>
	/// Runs on every client, the sender included, and for players who join later through the
	/// buffer. Every receiving part colours its own renderer first, whatever its name.
	/// </summary>
	[RPC]
	public void setblue(string nam)
	{
		this.gameObject.renderer.material.color = Color.blue;
				// Exact name match; any other receiver stops after colouring itself.
				if(this.gameObject.name == "GunBase")
				{
				// The part gets "Blueplayer" and its grandparent gets "Blue", so code that looks
				// up either tag finds a different level of the tank.
				this.transform.tag = "Blueplayer";
				this.transform.parent.parent.tag = "Blue";
				front.renderer.material.color = Color.blue;
				back.renderer.material.color = Color.blue;
				l1.renderer.material.color = Color.blue;
				l2.renderer.material.color = Color.blue;
				l3.renderer.material.color = Color.blue;
				l4.renderer.material.color = Color.blue;
				l5.renderer.material.color = Color.blue;
				l6.renderer.material.color = Color.blue;
				l7.renderer.material.color = Color.blue;
				l8.renderer.material.color = Color.blue;
				l9.renderer.material.color = Color.blue;
				l10.renderer.material.color = Color.blue;
				l11.renderer.material.color = Color.blue;
				l12.renderer.material.color = Color.blue;
				l13.renderer.material.color = Color.blue;
				l14.renderer.material.color = Color.blue;
				l15.renderer.material.color = Color.blue;
				l16.renderer.material.color = Color.blue;
				l17.renderer.material.color = Color.blue;
				l18.renderer.material.color = Color.blue;
				l19.renderer.material.color = Color.blue;
				l20.renderer.material.color = Color.blue;
				l21.renderer.material.color = Color.blue;
				l22.renderer.material.color = Color.blue;
				l23.renderer.material.color = Color.blue;
				l24.renderer.material.color = Color.blue;
				l25.renderer.material.color = Color.blue;
				l26.renderer.material.color = Color.blue;
				l27.renderer.material.color = Color.blue;
				l28.renderer.material.color = Color.blue;
				l29.renderer.material.color = Color.blue;
				r1.renderer.material.color = Color.blue;
				r2.renderer.material.color = Color.blue;
				r3.renderer.material.color = Color.blue;
				r4.renderer.material.color = Color.blue;
				r5.renderer.material.color = Color.blue;
				r6.renderer.material.color = Color.blue;
				r7.renderer.material.color = Color.blue;
				r8.renderer.material.color = Color.blue;
				r9.renderer.material.color = Color.blue;
				r10.renderer.material.color = Color.blue;
				r11.renderer.material.color = Color.blue;
				r12.renderer.material.color = Color.blue;
				r13.renderer.material.color = Color.blue;
				r14.renderer.material.color = Color.blue;
				r15.renderer.material.color = Color.blue;
				r16.renderer.material.color = Color.blue;
				r17.renderer.material.color = Color.blue;
				r18.renderer.material.color = Color.blue;
				r19.renderer.material.color = Color.blue;
				r20.renderer.material.color = Color.blue;
				r21.renderer.material.color = Color.blue;
				r22.renderer.material.color = Color.blue;
				r23.renderer.material.color = Color.blue;
				r24.renderer.material.color = Color.blue;
				r25.renderer.material.color = Color.blue;
				r26.renderer.material.color = Color.blue;
				r27.renderer.material.color = Color.blue;
				r28.renderer.material.color = Color.blue;
				r29.renderer.material.color = Color.blue;

				// nam is the owner's saved name, sent with the RPC.
				this.transform.parent.parent.GetComponent<setname>().name2 = nam;
				}
	}
	/// <summary>
	/// Mirrors setblue with Color.yellow and the tags "Goldplayer" and "Gold"; a change to one
	/// method's list of parts needs the same change in the other, or the two teams will look
	/// different.
	/// </summary>
	[RPC]
	public void setgold(string nam)
	{
		this.gameObject.renderer.material.color = Color.yellow;
		if(this.gameObject.name == "GunBase")
		{
			// Same two tag levels as setblue: "Goldplayer" on this part, "Gold" on the
			// grandparent.
			this.transform.tag = "Goldplayer";
			this.transform.parent.parent.tag = "Gold";
			front.renderer.material.color = Color.yellow;
			back.renderer.material.color = Color.yellow;
			l1.renderer.material.color = Color.yellow;
			l2.renderer.material.color = Color.yellow;
			l3.renderer.material.color = Color.yellow;
			l4.renderer.material.color = Color.yellow;
			l5.renderer.material.color = Color.yellow;
			l6.renderer.material.color = Color.yellow;
			l7.renderer.material.color = Color.yellow;
			l8.renderer.material.color = Color.yellow;
			l9.renderer.material.color = Color.yellow;
			l10.renderer.material.color = Color.yellow;
			l11.renderer.material.color = Color.yellow;
			l12.renderer.material.color = Color.yellow;
			l13.renderer.material.color = Color.yellow;
			l14.renderer.material.color = Color.yellow;
			l15.renderer.material.color = Color.yellow;
			l16.renderer.material.color = Color.yellow;
			l17.renderer.material.color = Color.yellow;
			l18.renderer.material.color = Color.yellow;
			l19.renderer.material.color = Color.yellow;
			l20.renderer.material.color = Color.yellow;
			l21.renderer.material.color = Color.yellow;
			l22.renderer.material.color = Color.yellow;
			l23.renderer.material.color = Color.yellow;
			l24.renderer.material.color = Color.yellow;
			l25.renderer.material.color = Color.yellow;
			l26.renderer.material.color = Color.yellow;
			l27.renderer.material.color = Color.yellow;
			l28.renderer.material.color = Color.yellow;
			l29.renderer.material.color = Color.yellow;
			r1.renderer.material.color = Color.yellow;
			r2.renderer.material.color = Color.yellow;
			r3.renderer.material.color = Color.yellow;
			r4.renderer.material.color = Color.yellow;
			r5.renderer.material.color = Color.yellow;
			r6.renderer.material.color = Color.yellow;
			r7.renderer.material.color = Color.yellow;
			r8.renderer.material.color = Color.yellow;
			r9.renderer.material.color = Color.yellow;
			r10.renderer.material.color = Color.yellow;
			r11.renderer.material.color = Color.yellow;
			r12.renderer.material.color = Color.yellow;
			r13.renderer.material.color = Color.yellow;
			r14.renderer.material.color = Color.yellow;
			r15.renderer.material.color = Color.yellow;
			r16.renderer.material.color = Color.yellow;
			r17.renderer.material.color = Color.yellow;
			r18.renderer.material.color = Color.yellow;
			r19.renderer.material.color = Color.yellow;
			r20.renderer.material.color = Color.yellow;
			r21.renderer.material.color = Color.yellow;
			r22.renderer.material.color = Color.yellow;
			r23.renderer.material.color = Color.yellow;
			r24.renderer.material.color = Color.yellow;
			r25.renderer.material.color = Color.yellow;
			r26.renderer.material.color = Color.yellow;
			r27.renderer.material.color = Color.yellow;
			r28.renderer.material.color = Color.yellow;
			r29.renderer.material.color = Color.yellow;
			
			// As in setblue, the name arrives through the RPC argument, so later joiners get it
			// from the buffered call.
			this.transform.parent.parent.GetComponent<setname>().name2 = nam;
		}
	}
	// Update is called once per frame
	void Update () {
	
	
	
	}
	}
