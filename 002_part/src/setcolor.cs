/*
 * Colours a tower and six linked objects by the team number a server returns for it. Start takes
 * the tower number from the parent's name, and getperiodic runs getinfo, which posts that number
 * and stores a numeric reply in winnum before calling setcolorf. setinfo posts a tower number and
 * an occupied value and logs the reply.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
public class setcolor : MonoBehaviour {
	public int winnum ;
	 public  string url;
	public string url2;
	public string winteam;
	private string towername;
	private int towernum ;
	public GameObject copterc;
	public GameObject b1;
	public GameObject b2;
	public GameObject b3;
	public GameObject b4;
	public GameObject b5;
	public GameObject b6;
		// Use this for initialization
		void Start () {
		towername = transform.parent.name;
		// int.Parse throws FormatException unless the parent is named with a plain integer, such
		// as 3.
		towernum = int.Parse(towername);
		}
		
		// Update is called once per frame
		void Update () {
		}
		void getperiodic(){
	
				StartCoroutine(getinfo(towernum));
		
		}
		public void setcolorf()
{	
	// 1 gives blue, 2 yellow and 3 red; any other winnum leaves every colour as it is. Only blue
	// and yellow are saved under towercolor.
	if(winnum == 1)
	{
		Debug.Log ("blue");
		gameObject.renderer.material.color = Color.blue;
		b1.renderer.material.color = Color.blue;
		b2.renderer.material.color = Color.blue;
		b3.renderer.material.color = Color.blue;
		b4.renderer.material.color = Color.blue;
		b5.renderer.material.color = Color.blue;
		b6.renderer.material.color = Color.blue;
		ObscuredPrefs.SetString("towercolor","blue");
	}
	if(winnum == 2)
	{
		gameObject.renderer.material.color = Color.yellow;
		Debug.Log ("yellow");
		b1.renderer.material.color = Color.yellow;
		b2.renderer.material.color = Color.yellow;
		b3.renderer.material.color = Color.yellow;
		b4.renderer.material.color = Color.yellow;
		b5.renderer.material.color = Color.yellow;
		b6.renderer.material.color = Color.yellow;
		ObscuredPrefs.SetString("towercolor","yellow");
	}
	if(winnum == 3)
	{
		gameObject.renderer.material.color = Color.red;
		Debug.Log ("Red");
		b1.renderer.material.color = Color.red;
		b2.renderer.material.color = Color.red;
		b3.renderer.material.color = Color.red;
		b4.renderer.material.color = Color.red;
		b5.renderer.material.color = Color.red;
		b6.renderer.material.color = Color.red;
	}
}
		IEnumerator getinfo(int n){
		
			Debug.Log ("call DB 333");
			WWWForm fom = new WWWForm();
			url = "http://www.tower-server.example/get.php"; 
			fom.AddField("tower",n);
		WWW down = new WWW(url,fom); 
		// Yielding the WWW suspends the coroutine until the request finishes.
		yield return down; 
			winteam = down.text;
			int parsed;
			// A non-numeric reply keeps the previous winnum, so setcolorf repaints with the old
			// team.
			if(int.TryParse(winteam, out parsed))
				winnum = parsed;
			Debug.Log ("winmum num"+winnum);
			setcolorf();
			
		}
		IEnumerator setinfo(int n,int m){
			
			Debug.Log ("call DB 333");
			WWWForm fom2 = new WWWForm();
			url2 = "http://www.tower-server.example/set.php"; 
			fom2.AddField("tower",n);
			fom2.AddField("occupied",m);
		WWW down2 = new WWW(url2,fom2); 
		yield return down2; 
			Debug.Log ("get    @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ "+down2.text);
		}
	}
