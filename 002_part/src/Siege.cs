/*
 * Toggles siege mode from the Siege button or a siegeco call, adding or removing 10 from the saved
 * damage, showing the derived damage on the UIwin found by tag, and setting TankMover's sg.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Siege : MonoBehaviour {
	public GameObject siegefoot;
	public GameObject pa;
		public GameObject ma;
	public int damagei;
	public UILabel dama;
	private float damagef;
	private float damageiF;
	/// <summary>
	/// Set by siegeco and consumed in the next Update, so a UI call toggles the same way as the
	/// button.
	/// </summary>
	public bool siegeclick;
	/// <summary>
	/// True while out of siege; each toggle flips it after running siegeon or siegeoff.
	/// </summary>
	public bool sg = true;
	// Use this for initialization
	void Start () {
			damagei = ObscuredPrefs.GetInt("damage");
			Debug.Log ("damage sedcon called ******************************"+damagei);
	}
	// Update is called once per frame
	void Update () {
		
		
			if(CFInput.GetButtonDown("Siege"))
		{	
			Debug.Log ("siege clicked");
			if(sg)
			{siegeon();sg = !sg;}
			else
			{siegeoff();
				sg = !sg;
			}
		}
	if(siegeclick)
			{
				siegeclick = false;
				if(sg)
			{siegeon();sg = !sg;}
			else
			{
				siegeoff();
				sg=!sg;
			}
			}
	}
	public void siegeco(){
		siegeclick = true;
	}
	// Leaving the scene in siege takes the siege bonus back out of the saved damage.
	void OnDestroy(){
		if(!sg)
		{
			ObscuredPrefs.SetInt("damage",ObscuredPrefs.GetInt("damage")-10);
		}
	}
		void siegeon()
			{
				pa = GameObject.FindWithTag ("milabel");
				UIwin widget = pa.GetComponent<UIwin>();
				siegefoot.SetActive(true);
				damagei = ObscuredPrefs.GetInt("damage");
				Debug.Log ("called damage" + damagei);
				damagef = damagei+10f;
				Debug.Log ("added damage" + damagei);
				damagei = damagei+10;
				Debug.Log ("added f damage" + damagei);
				// Shown damage is 10000 times one plus a tenth of the new value: stored 5 becomes
				// 15, shown 10000*(1+15/10)=25000.
				damageiF = 10000*(1+(damagef)/10);
				Debug.Log ("showed damage" + damagei);
				widget.showdam(damageiF);
				ObscuredPrefs.SetInt("damage",damagei);
				TankMover mover = ma.GetComponent<TankMover>();
				mover.sg = true;
					
			}
			void siegeoff()
			{
					pa = GameObject.FindWithTag ("milabel");
				UIwin widget = pa.GetComponent<UIwin>();
				siegefoot.SetActive(false);
				damagei = ObscuredPrefs.GetInt("damage");
				// Reverses siegeon: stored 15 becomes 5, shown 10000*1.5=15000.
				damagef = damagei-10f;
				damagei = damagei-10;
				damageiF = 10000*(1+(damagef)/10);
				Debug.Log ("damage" + damagei);
				widget.showdam(damageiF);
				ObscuredPrefs.SetInt("damage",damagei);
				TankMover mover = ma.GetComponent<TankMover>();
				mover.sg = false;
			}
}
