/*
 * Keeps the player's gold, crystals, ammunition counts and ammunition capacities in step between
 * anti-cheat local preferences, NGUI labels and a remote server. Start loads the saved values,
 * works out a rank sprite and a step size from the win count, merges saved capacities with the
 * inspector defaults, and may upload the shot counts. The buy methods spend gold to add one round
 * up to the capacity, and the rack methods spend crystals to raise a capacity by one. Each change
 * is written to the local preferences first, then to its label, and then posted to the server by a
 * coroutine that sends the data and does not read the reply.
 */
using UnityEngine;
using System.Collections;

public class Setgold : MonoBehaviour {
	public string user;
	public int gold = 0;
	/// <summary>
	/// Inspector defaults for current ammunition; Start overwrites these with the saved values
	/// before any of them are shown.
	/// </summary>
	public int rocket = 5;
	public int missle = 10;
	public int bomb = 10;
	public int gun = 10;
	public int ssrocket = 5;
	public int ssmissle = 10;
	public int ssbomb = 10;
	public int ssgun = 10;
	/// <summary>
	/// Capacities. Start only ever raises these to the saved values, so an unset or smaller saved
	/// capacity keeps the default shown here.
	/// </summary>
	public int mrocket = 5;
	public int mmissle = 10;
	public int mbomb = 10;
	public int mgun = 10;
	public string url3;
	public string url55;
	public int cry = 0;
	/// <summary>
	/// Saved capacities, read from the "m…" keys and used only for the merge in Start.
	/// </summary>
	public int srocket;
	public int smissle;
	public int sbomb;
	public int sgun;
	public UILabel gold_l;
	public UILabel cry_l;
	public UILabel rocket_l;
	public UILabel missle_l;
	public UILabel bomb_l;
	public UILabel gun_l;
	
	void Start () {
		// The order matters: all saved values are loaded and the capacities merged before the
		// optional upload, the first-run reset and setlabel.
		gold=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gold"));
		cry=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("cry"));
		rocket=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("rocket"));
		missle=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("missle"));
		bomb=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("bomb"));
		gun=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gun"));
		Debug.Log ("set shots rocket rocket"+rocket);
		srocket=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mrocket"));
		smissle=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mmissle"));
		sbomb=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mbomb"));
		sgun=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mgun"));
		
		runor2=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("runaway"));
		
		
		name2=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id"));
		win2=(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("win"));
	
		
		// destro2 is the working copy of the win count that ded lowers; win2 keeps the value that
		// was loaded.
		destro2=win2;
		name3.text=win2.ToString ();
		
		// The bands do not overlap, so exactly one branch runs. Zero and negative counts fall into
		// the first band with deduc 0. For example, win 20 gives sprite "6" and deduc 2.
		if(destro2<1)
		{
			rank3.spriteName="1";
			deduc=0;
		}
		if(destro2>=1&&destro2<2)
		{
			rank3.spriteName="2";
			deduc=1;
		}
		
		if(destro2>=2&&destro2<4)
		{
			rank3.spriteName="3";
			deduc=1;
		}
		if(destro2>=4&&destro2<8)
		{
			rank3.spriteName="4";
			deduc=1;
		}
		if(destro2>=8&&destro2<16)
		{
			rank3.spriteName="5";
			deduc=1;
		}
		if(destro2>=16&&destro2<32)
		{
			rank3.spriteName="6";
			deduc=2;
		}
		if(destro2>=32&&destro2<64)
		{
			rank3.spriteName="7";
			deduc=3;
		}
		if(destro2>=64&&destro2<128)
		{
			rank3.spriteName="8";
			deduc=6;
		}
		if(destro2>=128&&destro2<256)
		{
			rank3.spriteName="9";
			deduc=12;
		}
		if(destro2>=256&&destro2<512)
		{
			rank3.spriteName="10";
			deduc=25;
		}
		if(destro2>=512&&destro2<1024)
		{
			rank3.spriteName="11";
			deduc=51;
		}
		if(destro2>=1024&&destro2<2048)
		{
			rank3.spriteName="12";
			deduc=102;
		}
		if(destro2>=2048&&destro2<4096)
		{
			rank3.spriteName="13";
			deduc=205;
		}
		if(destro2>=4096&&destro2<8192)
		{
			rank3.spriteName="14";
			deduc=410;
		}
		if(destro2>=8192)
		{
			rank3.spriteName="15";
			deduc=820;
		}
		
		// Keep the larger of the saved capacity and the default, so a saved 0 cannot shrink the
		// rack to nothing. For example, a saved value of 7 against a default of 5 gives 7.
		if(srocket>mrocket)
		{
			mrocket=srocket;
		}
		if(smissle>mmissle)
		{
			mmissle=smissle;
		}
		if(sbomb>mbomb)
		{
			mbomb=sbomb;
		}
		if(sgun>mgun)
		{
			mgun=sgun;
		}
		// With the "runaway" flag set, the current shots are uploaded and the runaway object is
		// shown. The capacities have already been merged at this point, but a later first-run
		// reset would not be uploaded by this call.
		if(runor2=="run")
		{
			setshots();
			runaway.SetActive(true);
		}
		
		// This key is read from plain PlayerPrefs, not from the anti-cheat store.
		string first=PlayerPrefs.GetString("first");
		
		// Only when the key reads "ok": restore the default counts and capacities, switch the flag
		// to "no" so this block runs once, upload the counts, and save them locally so the next
		// Start loads them.
		if(first=="ok")
		{
			rocket=5;
			missle=10;
			bomb=10;
			gun=10;
			mrocket=5;
			mmissle=10;
			mbomb=10;
			mgun=10;
			PlayerPrefs.SetString("first","no");
			setshots();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gun",gun);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rocket",rocket);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("missle",missle);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bomb",bomb);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mgun",mgun);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mrocket",mrocket);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mmissle",mmissle);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mbomb",mbomb);
			
			
			
		}
		
		// The labels are set after any reset, so they show the final values.
		setlabel();
		string checkFight = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("check_fight");
		Debug.Log ("check______________"+checkFight);
		// After a fight, the current shots are uploaded again.
		if(checkFight == "fought")
		{
			setshots ();
			Debug.Log ("check____setchot___"+checkFight);
		}
	}
	public string runor2;
	public string name2;
	public int win2;
	public int destro2;
	public GameObject runaway;
	public UISprite rank3;
	public UILabel name3;
	public int deduc;
	
	
	/// <summary>
	/// Lowers the displayed win count by the step picked at the last band check, then picks a new
	/// band and step for the new count and posts the count to the server. The step is always below
	/// the lower bound of its band, so a count that starts at zero or above never goes negative.
	/// For example, 16 with step 2 becomes 14, which falls in band "5" with a new step of 1. The
	/// new count is not written to the local "win" key.
	/// </summary>
	public void ded ()
	{
		Debug.Log ("i am called ddv"+deduc);
		destro2=destro2-deduc;
		Debug.Log ("i am called destr "+destro2);
		name3.text=destro2.ToString();
		
		if(destro2<1)
		{
			rank3.spriteName="1";
			deduc=0;
		}
		if(destro2>=1&&destro2<2)
		{
			rank3.spriteName="2";
			deduc=1;
		}
		
		if(destro2>=2&&destro2<4)
		{
			rank3.spriteName="3";
			deduc=1;
		}
		if(destro2>=4&&destro2<8)
		{
			rank3.spriteName="4";
			deduc=1;
		}
		if(destro2>=8&&destro2<16)
		{
			rank3.spriteName="5";
			deduc=1;
		}
		if(destro2>=16&&destro2<32)
		{
			rank3.spriteName="6";
			deduc=2;
		}
		if(destro2>=32&&destro2<64)
		{
			rank3.spriteName="7";
			deduc=3;
		}
		if(destro2>=64&&destro2<128)
		{
			rank3.spriteName="8";
			deduc=6;
		}
		if(destro2>=128&&destro2<256)
		{
			rank3.spriteName="9";
			deduc=12;
		}
		if(destro2>=256&&destro2<512)
		{
			rank3.spriteName="10";
			deduc=25;
		}
		if(destro2>=512&&destro2<1024)
		{
			rank3.spriteName="11";
			deduc=51;
		}
		if(destro2>=1024&&destro2<2048)
		{
			rank3.spriteName="12";
			deduc=102;
		}
		if(destro2>=2048&&destro2<4096)
		{
			rank3.spriteName="13";
			deduc=205;
		}
		if(destro2>=4096&&destro2<8192)
		{
			rank3.spriteName="14";
			deduc=410;
		}
		if(destro2>=8192)
		{
			rank3.spriteName="15";
			deduc=820;
		}
		
		StartCoroutine	(setwin(name2,destro2));
	}
	
	/// <summary>
	/// Posts the user id and win count as form fields. The yield only waits for the request to
	/// finish; the response and any error are ignored.
	/// </summary>
	IEnumerator setwin(string n,int m)
	{
		Debug.Log ("set win info");
		WWWForm fom3=new WWWForm();
		url3="https://www.game-server.example/setwin.php";
		fom3.AddField("user",n);
		fom3.AddField("destroy",m);
		
		WWW down3=new WWW(url3,fom3);
		
		yield return down3;
	}
	public GameObject shortcry;
	public GameObject shortgold;
	/// <summary>
	/// Shows each kind of ammunition as "current/capacity", plus the gold and crystal totals.
	/// </summary>
	void setlabel()
	{
		rocket_l.text=rocket.ToString()+"/"+mrocket.ToString();
		missle_l.text=missle.ToString()+"/"+mmissle.ToString();
		bomb_l.text=bomb.ToString()+"/"+mbomb.ToString();
		gun_l.text=gun.ToString()+"/"+mgun.ToString();
		gold_l.text=gold.ToString();
		cry_l.text=cry.ToString();
		Debug.Log ("SET NGUI )))))))))))))))))))");
		
		
	}
	
	void Update () {
	
	}
	/// <summary>
	/// Replaces the gold total with g instead of adding to it, saves it, shows it and posts it
	/// under the stored id.
	/// </summary>
	public void setG(int g)
	{
		
		user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
		gold=g;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gold",gold);
		Debug.Log ("got gold"+g);
		gold_l.text=gold.ToString();
		StartCoroutine(setgold(user,g));
		
	}
	/// <summary>
	/// The crystal count is reloaded from the preferences, so any change to the field made
	/// elsewhere is discarded. Ten crystals add one rocket slot. Only the crystal total is posted;
	/// the new capacity is saved locally only. If there are too few crystals, the shortage panel is
	/// shown and nothing changes.
	/// </summary>
	public void rocket_rack()
	{
		cry=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("cry");
		Debug.Log ("crystal )))))))))))))))))))"+cry);
				if(cry>=10)
				{
					cry=cry-10;
					mrocket=mrocket+1;
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mrocket",mrocket);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("cry",cry);
					user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
					rocket_l.text=rocket.ToString()+"/"+mrocket.ToString();
					cry_l.text=cry.ToString();
					StartCoroutine(setcry(user,cry));
				}
				else
				{
					shortcry.SetActive(true);
				}
	}
	/// <summary>
	/// Ten gold adds one rocket, but only while there is room under the capacity. For example, 5/5
	/// is refused even with enough gold, and in that case the gold-shortage panel is shown all the
	/// same.
	/// </summary>
	public void buy_rocket()
	{
		gold=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gold");
		Debug.Log ("buy called");
		if (gold>= 10&&rocket+1<=mrocket)
		{
			gold=gold- 10;
			gold_l.text=gold.ToString();
			rocket=rocket+1;
			rocket_l.text=rocket.ToString()+"/"+mrocket.ToString();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rocket",rocket);
			// The capacity is saved again here even though it has not changed.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mrocket",mrocket);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gold",gold);
			user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
			StartCoroutine(setgold(user,gold));
			
			
		}
		else
		{
			shortgold.SetActive(true);
		}
	}
	/// <summary>
	/// Five crystals add one missile slot. Like the other rack methods, this posts only the crystal
	/// total.
	/// </summary>
	public void missle_rack()
	{
		cry=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("cry");
				if(cry>=5)
				{
					cry=cry-5;
					mmissle=mmissle+1;
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mmissle",mmissle);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("cry",cry);
					user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
					missle_l.text=missle.ToString()+"/"+mmissle.ToString();
					cry_l.text=cry.ToString();
					StartCoroutine(setcry(user,cry));
				}
				else
				{
					shortcry.SetActive(true);
				}
	}
	/// <summary>
	/// Three gold adds one missile, up to mmissle. A full rack or too little gold both show the
	/// gold-shortage panel.
	/// </summary>
	public void buy_missle()
	{
		gold=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gold");
		Debug.Log ("buy called");
		if (gold>= 3 && missle+1<=mmissle)
		{
			gold=gold-3 ;
			gold_l.text=gold.ToString();
			missle=missle+1;
			missle_l.text=missle.ToString()+"/"+mmissle.ToString();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("missle",missle);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mmissle",mmissle);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gold",gold);
			user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
			StartCoroutine(setgold(user,gold));
			
			
		}
		else
		{
			shortgold.SetActive(true);
		}
	}
	/// <summary>
	/// Five crystals add one bomb slot.
	/// </summary>
	public void bomb_rack()
	{
		cry=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("cry");
				if(cry>=5)
				{
					cry=cry-5;
					mbomb=mbomb+1;
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mbomb",mbomb);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("cry",cry);
					user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
					bomb_l.text=bomb.ToString()+"/"+mbomb.ToString();
					cry_l.text=cry.ToString();
					StartCoroutine(setcry(user,cry));
				}
				else
				{
					shortcry.SetActive(true);
				}
	}
	/// <summary>
	/// Five gold adds one bomb, up to mbomb.
	/// </summary>
	public void buy_bomb()
	{
		gold=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gold");
		Debug.Log ("buy called");
		if (gold>= 5 && bomb+1<=mbomb)
		{
			gold=gold- 5;
			gold_l.text=gold.ToString();
			bomb=bomb+1;
			bomb_l.text=bomb.ToString()+"/"+mbomb.ToString();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bomb",bomb);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mbomb",mbomb);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gold",gold);
			user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
			StartCoroutine(setgold(user,gold));
			
			
		}
		else
		{
			shortgold.SetActive(true);
		}
	}
	/// <summary>
	/// One crystal adds one gun slot, so any positive crystal count is enough.
	/// </summary>
	public void gun_rack()
	{
		cry=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("cry");
				if(cry>=1)
				{
					cry=cry-1;
					mgun=mgun+1;
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mgun",mgun);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("cry",cry);
					user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
					gun_l.text=gun.ToString()+"/"+mgun.ToString();
					cry_l.text=cry.ToString();
					StartCoroutine(setcry(user,cry));
				}
				else
				{
					shortcry.SetActive(true);
				}
	}
	/// <summary>
	/// One gold adds one gun round, up to mgun.
	/// </summary>
	public void buy_gun()
	{
		gold=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gold");
		Debug.Log ("buy called");
		if (gold>= 1 && gun+1<=mgun)
		{
			gold=gold- 1;
			gold_l.text=gold.ToString();
			gun=gun+1;
			gun_l.text=gun.ToString()+"/"+mgun.ToString();
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gun",gun);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("mgun",mgun);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gold",gold);
			user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
			StartCoroutine(setgold(user,gold));
			
		}
		else
		{
			shortgold.SetActive(true);
		}
	}
	/// <summary>
	/// The current field values are passed as coroutine arguments, so the upload uses the values as
	/// they were at this call, even if they change before the request is sent.
	/// </summary>
	public void setshots()
	{
		user=CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("id");
		Debug.Log ("save shots");
		StartCoroutine(setshot(user,gun,mgun,missle,mmissle,rocket,mrocket,bomb,mbomb));
		Debug.Log ("gun shots"+gun);
		Debug.Log ("mgun shots"+mgun);
	}
	/// <summary>
	/// Sends all eight counts and capacities in a single form. The missile fields are named
	/// "missile" and "mmissile" on the wire, unlike the spelling used for the preference keys.
	/// </summary>
	IEnumerator setshot(string n,int g,int mg,int m,int mm,int r,int mr,int b,int mb)
	{
		Debug.Log ("set shots");
		Debug.Log ("set shots rocket"+r);
		WWWForm fom55=new WWWForm();
		url55="https://www.game-server.example/setshot.php";
		fom55.AddField("user",n);
		fom55.AddField("gun",g);
		fom55.AddField("mgun",mg);
		fom55.AddField("missile",m);
		fom55.AddField("mmissile",mm);
		fom55.AddField("rocket",r);
		fom55.AddField("mrocket",mr);
		fom55.AddField("bomb",b);
		fom55.AddField("mbomb",mb);
		WWW down55=new WWW(url55,fom55);
		yield return down55;
		
	}
		/// <summary>
		/// Posts the gold total for the user; the reply is not checked.
		/// </summary>
		IEnumerator setgold(string n,int m)
	{
		Debug.Log ("set win info");
		WWWForm fom3=new WWWForm();
		url3="https://www.game-server.example/setgold.php";
		fom3.AddField("user",n);
		fom3.AddField("gold",m);
		
		WWW down3=new WWW(url3,fom3);
		
		yield return down3;
	}
		/// <summary>
		/// Posts the crystal total for the user; the reply is not checked.
		/// </summary>
		IEnumerator setcry(string n,int m)
	{
		Debug.Log ("set win info");
		WWWForm fom3=new WWWForm();
		url3="https://www.game-server.example/setcry.php";
		fom3.AddField("user",n);
		fom3.AddField("cry",m);
		WWW down3=new WWW(url3,fom3);
		
		yield return down3;
	}
}
