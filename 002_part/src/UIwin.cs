/*
 * Runs an upgrade screen where crystals buy or refund levels of speed, shield and damage, and at
 * start it shows a rank chosen from a stored win count. Start loads the crystal count and the
 * three levels from ObscuredPrefs, copies the levels into float working values, and fills the
 * labels and sliders. The add_ and sub_ handlers then move one level at a time between 0 and 10,
 * for 100 crystals each. upgrade_exit turns the working values back into integers, saves them with
 * the crystals and passes them to db_upgrade, which posts them with the stored user id. addcry
 * adds 10 crystals, saves them and posts the same way.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
public class UIwin : MonoBehaviour {
	public string win1;
	public int gold;
	public int cry;
	public GameObject f;
	public int destro;
	public GameObject cube;
	
	public string rank_n;
	public string user;
	public string rank_a;
	public UILabel lbscore;
	public UILabel golds;
	public UILabel crys;
	public int store2;
	/// <summary>
	/// Integer levels that get saved and posted; only Start and upgrade_exit set them, so between
	/// those calls they can differ from the float copies that the buttons change.
	/// </summary>
	int speedi;
	int shieldi;
	int damagei;
	/// <summary>
	/// Float working levels, from 0 to 10, changed by the add_ and sub_ handlers.
	/// </summary>
	float speedf;
	float shieldf;
	float damagef;
	/// <summary>
	/// Shown stat values, computed as 10000 times (1 plus a tenth of the level); level 3 gives
	/// 13000 and level 10 gives 20000.
	/// </summary>
	float speediF;
	float shieldiF;
	float damageiF;
	public UILabel speed;
	public UILabel shield;
	public UILabel damage;
	public UISlider speedu;
	public UISlider shieldu;
	public UISlider damageu;
	public GameObject upgrade;
	public string url3;
	public GameObject adget;
	public GameObject store;
	public GameObject light3;
	public GameObject pp;
	
	/// <summary>
	/// Ignores its argument and does nothing.
	/// </summary>
	public void get_store(int store){
	}
	public void showdam(float dam){
		damage.text = dam.ToString();
	}
	/// <summary>
	/// Buys one speed level for 100 crystals when the level is below 10 and at least 100 crystals
	/// are held; the labels are redrawn only while the level is below 10, unlike add_shield and
	/// add_damage, which always redraw.
	/// </summary>
	public void add_speed()
	{
		if(speedf <10)
		{
			
			
			
			if(cry >= 100)
			{
				cry = cry-100;
				crys.text = cry.ToString();
				speedf = speedf+1;
				// The slider shows the level as a fraction of the maximum of 10, so level 4 gives
				// 0.4.
				speedu.value = speedf/10;
			}
			
			
			// All three labels are recomputed, not only the one that changed.
			speediF = 10000*(1f+speedf/10);
			shieldiF = 10000*(1f+shieldf/10);
			damageiF = 10000*(1f+damagef/10);
			speed.text = speediF.ToString();
			shield.text = shieldiF.ToString();
			damage.text = damageiF.ToString();
		}
	}
	public void sub_speed()
	{
		// Takes off one level and gives back 100 crystals; at level 0 nothing changes, but the
		// labels are still redrawn.
		if(speedf >=1)
		{
			speedf = speedf-1;
			speedu.value = speedf/10;
			cry = cry+100;
			crys.text = cry.ToString();
		}
		speediF = 10000*(1f+speedf/10);
		shieldiF = 10000*(1f+shieldf/10);
		damageiF = 10000*(1f+damagef/10);
		speed.text = speediF.ToString();
		shield.text = shieldiF.ToString();
		damage.text = damageiF.ToString();
	}
	public void add_shield()
	{
		// The cap and the cost are checked together, so with 99 crystals, or at level 10, only the
		// redraw happens.
		if(shieldf <10 && cry >= 100)
		{
			cry = cry-100;
			crys.text = cry.ToString();
			shieldf = shieldf+1;
			shieldu.value = shieldf/10;
		}
		
		speediF = 10000*(1f+speedf/10);
		shieldiF = 10000*(1f+shieldf/10);
		damageiF = 10000*(1f+damagef/10);
		speed.text = speediF.ToString();
		shield.text = shieldiF.ToString();
		damage.text = damageiF.ToString();
	}
	public void sub_shield()
	{
		if(shieldf >=1)
		{
			shieldf = shieldf-1;
			shieldu.value = shieldf/10;
			cry = cry+100;
			crys.text = cry.ToString();
		}
		
		speediF = 10000*(1f+speedf/10);
		shieldiF = 10000*(1f+shieldf/10);
		damageiF = 10000*(1f+damagef/10);
		speed.text = speediF.ToString();
		shield.text = shieldiF.ToString();
		damage.text = damageiF.ToString();
	}
	
	public void add_damage()
	{
		if(damagef <10 && cry >= 100)
		{
			cry = cry-100;
			crys.text = cry.ToString();
			damagef = damagef+1;
			damageu.value = damagef/10;
		}
		
		speediF = 10000*(1f+speedf/10);
		shieldiF = 10000*(1f+shieldf/10);
		damageiF = 10000*(1f+damagef/10);
		speed.text = speediF.ToString();
		shield.text = shieldiF.ToString();
		damage.text = damageiF.ToString();
	}
	public void sub_damage()
	{
		if(damagef >=1)
		{
			damagef = damagef-1;
			damageu.value = damagef/10;
			cry = cry+100;
			crys.text = cry.ToString();
		}
		
		speediF = 10000*(1f+speedf/10);
		shieldiF = 10000*(1f+shieldf/10);
		damageiF = 10000*(1f+damagef/10);
		speed.text = speediF.ToString();
		shield.text = shieldiF.ToString();
		damage.text = damageiF.ToString();
	}
	/// <summary>
	/// The integer levels must be set before set_upgrade runs, because the coroutine receives
	/// speedi, shieldi and damagei as values when it starts.
	/// </summary>
	public void upgrade_exit()
	{
		cube.SetActive(false);
		speedi = Mathf.FloorToInt(speedf);
		shieldi = Mathf.FloorToInt(shieldf);
		damagei = Mathf.FloorToInt(damagef);
		
		
		// Saved under the same keys that Start reads back.
		ObscuredPrefs.SetInt("speed",speedi);
		ObscuredPrefs.SetInt("shield",shieldi);
		ObscuredPrefs.SetInt("damage",damagei);
		ObscuredPrefs.SetInt("cry",cry);
		
		Debug.Log("saved cry ++++++++++++++++++++++++++++"+cry);
		set_upgrade();
		upgrade.SetActive(false);
		
		light3.SetActive(true);
		
	}
	/// <summary>
	/// Posts under the id saved with the "id" key, using whatever the integer levels and crystals
	/// hold when it is called.
	/// </summary>
	public void set_upgrade()
	{
		user = ObscuredPrefs.GetString("id");
		Debug.Log("DB UPuser"+user);
		StartCoroutine(db_upgrade(user,speedi,shieldi,damagei,cry));
	}
	/// <summary>
	/// Sends the user, the three levels and the crystal count as form fields in one POST; the yield
	/// pauses the coroutine until the request completes, and nothing runs after it.
	/// </summary>
	IEnumerator db_upgrade(string n, int s, int h, int d,int c)
	{
		Debug.Log("DB UPDATRE*******************");
		WWWForm fom3;
		WWW down3;
		
		fom3 = new WWWForm();
		url3 = "https://www.game-server.example/upgrade.php";
		fom3.AddField("user",n); 
		fom3.AddField("speed",s); 
		fom3.AddField("shield",h); 
		fom3.AddField("damage",d);
		fom3.AddField("Crystal",c);
		down3 = new WWW(url3, fom3);//만들어진 FOM을 전송시킨다		
		yield return down3;//응답이 올 때까지 대기한다		
	}
	public void settrue()
	{
		
		NGUITools.SetActive(store, true);
	}
	public void setfalse()
	{
		
		NGUITools.SetActive(store, false);
	}
	/// <summary>
	/// Reloads crystals from storage rather than using the count in memory, so unsaved spending or
	/// refunds on this screen are replaced by the stored value before 10 are added. The levels it
	/// posts are the ones last set by Start or upgrade_exit.
	/// </summary>
	public void addcry()
	{	
		pp.GetComponent<WorkerMenu>().pauseyes();
		cry = ObscuredPrefs.GetInt ("cry");
		adget.SetActive(false);
		cube.SetActive(false);
		cry = cry+10;
		user = ObscuredPrefs.GetString("id");
		crys.text = cry.ToString();
		
		ObscuredPrefs.SetInt("cry",cry);
		
		
		StartCoroutine(db_upgrade(user,speedi,shieldi,damagei,cry));
	}
	void Start()
	{
		
		cry = ObscuredPrefs.GetInt("cry");
		
		// speedi is still 0 here, so each of these checks takes any stored level of 0 or more; a
		// negative stored value leaves the level at 0.
		if(speedi<=ObscuredPrefs.GetInt("speed"))
		{
			speedi = ObscuredPrefs.GetInt("speed");
		}
		if(shieldi<=ObscuredPrefs.GetInt("shield"))
		{
			shieldi = ObscuredPrefs.GetInt("shield");
		}
		if(damagei<=ObscuredPrefs.GetInt("damage"))
		{
			damagei = ObscuredPrefs.GetInt("damage");
		}
		
		Debug.Log("damage first called ******************************"+damagei);
		// Only the damage level is written back at start.
		ObscuredPrefs.SetInt("damage",damagei);
		Debug.Log("damage first saved ******************************"+damagei);
		speedf = speedi;
		shieldf = shieldi;
		damagef = damagei;
		speediF = 10000*(1f+speedf/10);
		shieldiF = 10000*(1f+shieldf/10);
		damageiF = 10000*(1f+damagef/10);
		speed.text = speediF.ToString();
		shield.text = shieldiF.ToString();
		damage.text = damageiF.ToString();
		speedu.value = speedf/10;
		// The cast matters: integer division shieldi/10 would give 0 for every level below 10.
		shieldu.value = (float)shieldi/10;
		damageu.value = (float)damagei/10;
		
		// The stored win count chooses the rank below.
		destro = ObscuredPrefs.GetInt("win");
		
		Debug.Log("destro"+destro);
		
		// When f is not set, the rank texture, the label and the saved rank are all skipped.
		if(f)
		{
			// The ranges double at each rank and do not overlap, so exactly one block runs for any
			// count, negative counts included. For example, 5 wins falls in 4 to 7, giving rank 4,
			// the texture loaded under "4", and the label "Specialist(4)".
			if(destro<1)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("1",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "1";
				rank_a = "Private";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",1);
			}
			if(destro<2 && destro>=1)
			{
				Texture2D map2;
				map2 = (Texture2D)Resources.Load("2",typeof(Texture2D));
				f.renderer.material.mainTexture = map2;
				rank_n = "2";
				rank_a = "Private 2";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",2);
			}
			if(destro<4 && destro>=2)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("3",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "3";
				rank_a = "Private First Class";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",3);
			}
			if(destro<8 && destro>=4)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("4",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "4";
				rank_a = "Specialist";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",4);
			}
			if(destro<16 && destro>=8)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("5",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "5";
				rank_a = "Corporal";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",5);
			}
			if(destro<32 && destro>=16)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("6",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "6";
				rank_a = "Sergeant";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",6);
			}
			if(destro<64 && destro>=32)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("7",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "7";
				rank_a = "Staff Sergeant";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",7);
			}
			if(destro<128 && destro>=64)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("8",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "8";
				rank_a = "Sergeant Major";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",8);
			}
			if(destro<256 && destro>=128)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("9",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "9";
				rank_a = "Lieutenant";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",9);
			}
			if(destro<512 && destro>=256)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("10",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "10";
				rank_a = "Captain";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",10);
			}
			if(destro<1024 && destro>=512)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("11",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "11";
				rank_a = "Major";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",11);
			}
			if(destro<2048 && destro>=1024)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("12",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "12";
				rank_a = "Colonel";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",12);
			}
			if(destro<4096 && destro>=2048)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("13",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "13";
				rank_a = "Brigadier General";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",13);
			}
			if(destro<8192 && destro>=4096)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("14",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "14";
				rank_a = "Lieutenant General";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",14);
			}
			// Any count of 8192 or more gives the top rank, 15.
			if(destro>=8192)
			{
				Texture2D map1;
				map1 = (Texture2D)Resources.Load("15",typeof(Texture2D));
				f.renderer.material.mainTexture = map1;
				rank_n = "15";
				rank_a = "General";
				lbscore.text = rank_a +"("+rank_n+")";
				ObscuredPrefs.SetInt("rank",15);
			}
			
		}
		
		
	}
	
	
	/// <summary>
	/// Does nothing each frame.
	/// </summary>
	void Update () 
	{
		
	}
}
