/*
 * Polls a server for the towers each team holds, recolours those towers in the scene, and reports
 * the share held by the player's side. Start calls checkcolor, which sends two POST requests:
 * tower=1 fills the blue list and tower=2 fills the gold list. The blue reply schedules checkcolor
 * again after 30 seconds, so both lists refresh on that cycle. A second after each gold reply,
 * sendper combines both counts, using whatever blue count was stored last. A separate request
 * fills stat, which setstat turns into one to five visible markers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Gettowerinfo : MonoBehaviour
{

  public int winnum;
  public string url;
  public string url2;
  public string urlc;
    public string blueteam;
  public string goldteam;
  private string towername;
  private int towernum;
  public GameObject btt;
  public GameObject btt2;
  private int bluenum;
  private int goldnum;
  private float percent;
  private float fraction;
  private int wholePercent;
  private string[] blue;
  public string[] bluearray;
  public string[] goldarray;

  /// <summary>
  /// Raw reply text from getstat, compared by setstat against "1" to "5".
  /// </summary>
  public string stat;
  public int stati;
  public GameObject Guitarget;
  public GameObject stat1;
  public GameObject stat2;
  public GameObject stat3;
  public GameObject stat4;
  public GameObject stat5;


  /// <summary>
  /// Hides every marker so none shows until setstat runs with a matching value.
  /// </summary>
  void Awake(){
    stat1.SetActive(false);
    stat2.SetActive(false);
    stat3.SetActive(false);
    stat4.SetActive(false);
    stat5.SetActive(false);
    }

	// Use this for initialization
	void Start () 
	{
    checkcolor();
    StartCoroutine(getstat());
	}

	
	// Update is called once per frame
	void Update () 
	{
	
	}

  public void checkstat()
  {
  StartCoroutine(getstat());

  }

    /// <summary>
    /// The reply is stored with no error check, so a reply with extra whitespace or a newline
    /// matches no case in setstat.
    /// </summary>
    private IEnumerator getstat()
 {
  WWWForm fomc = new WWWForm();
  fomc.AddField("now",1);
  urlc = "http://game.example/getstat.php";
 
  WWW downc = new WWW(urlc,fomc);
  // Wait until the download is done
  yield return downc;
 
  stat = downc.text;
  Debug.Log("stat"+ stat);
 }

  /// <summary>
  /// A value of n shows markers 1 to n and hides the rest, so "3" shows stat1 to stat3 and hides
  /// stat4 and stat5. Any other value, including one not yet fetched, changes nothing. Call it only
  /// after getstat has finished.
  /// </summary>
  public void setstat()
  {
    if (stat == "1")
    {
    stat1.SetActive(true);
    stat2.SetActive(false);
    stat3.SetActive(false);
    stat4.SetActive(false);
    stat5.SetActive(false);
    
    }
    if (stat == "2")
    {
    stat2.SetActive(true);
    stat1.SetActive(true);
    stat3.SetActive(false);
    stat4.SetActive(false);
    stat5.SetActive(false);
    }

    if (stat == "3")
    {
    stat3.SetActive(true);
    stat2.SetActive(true);
    stat1.SetActive(true);
    stat4.SetActive(false);
    stat5.SetActive(false);
    }

    if (stat == "4")
    {
    stat4.SetActive(true);
    stat2.SetActive(true);
    stat3.SetActive(true);
    stat1.SetActive(true);
    stat5.SetActive(false);
    }

    if (stat == "5")
    {
    stat5.SetActive(true);
    stat2.SetActive(true);
    stat3.SetActive(true);
    stat4.SetActive(true);
    stat1.SetActive(true);
    }
  }

  private void checkcolor() 
  {
    StartCoroutine(getinfo());
    StartCoroutine(getinfo2());
  }

  private void sendper()
  {
   string side = ObscuredPrefs.GetString("side");

     if (side == "blue")
     {
       // Multiplying by 1.0f forces float division, so 3 blue and 1 gold towers give 3/4*100 = 75.
       // If both counts are zero, the division gives NaN.
       percent = (bluenum * 1.0f)/( bluenum + goldnum) * 100;
    ObscuredPrefs.SetString("go","go");
     ObscuredPrefs.SetFloat("occu",percent);

     }
     // If side is neither value, percent keeps its previous value and that is what gets sent.
     if (side == "gold")
     {
      
      percent = (goldnum * 1.0f)/( bluenum + goldnum) * 100;

     ObscuredPrefs.SetString("go","go");
     ObscuredPrefs.SetFloat("occu",percent);
     }
    // fraction is only logged.
    fraction = (percent/100);

    Debug.Log("percent"+fraction);
     GUIMgr gm = Guitarget.GetComponent<GUIMgr>();
     // Rounds down before display, so 66.67 is shown as 66.
     wholePercent = Mathf.FloorToInt(percent);
     gm.Percent(wholePercent); 
      
  }

  private IEnumerator getinfo()
 {
  Debug.Log("call DB");
  url = "http://game.example/gettowerinfo.php";
  WWWForm fom = new WWWForm();
  fom.AddField("tower",1);
  // Create a download object
  WWW down = new WWW(url,fom);
  // Wait until the download is done
  yield return down;
  // A failed request keeps the towers fetched last; the refetch below still comes.
  if (down.error == null)
  {
   blueteam = down.text;
 Debug.Log("blue down" + blueteam);
   Debug.Log("blue team num" + blueteam.Length);
  // Drops the final character, so "t1,t2," becomes "t1,t2"; an empty reply, no tower, stays empty.
  if (blueteam.Length > 0)
  blueteam = blueteam.Substring(0,blueteam.Length-1);
  Debug.Log("blue down2" + blueteam);
   // RemoveEmptyEntries drops the blanks that doubled commas would create.
   bluearray = blueteam.Split(new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
   // An empty reply gives no entry, so the count is zero.
   bluenum = bluearray.Length;
    Debug.Log("blue num" + bluearray.Length);
    if (bluearray.Length > 0)
    Debug.Log("blue array 0" + bluearray[0]);
    if (bluearray.Length > 1)
    {
    Debug.Log("blue array 0" + bluearray[1]);
    }
  }
    // The call is by name and runs both requests again 30 seconds after this reply, whether or not
    // the reply succeeded.
    Invoke("checkcolor",30);
 }
  /// <summary>
  /// Treats each entry as a GameObject name and skips names that match nothing in the scene. A
  /// matching tower must have a child named "colour" that carries a setcolor component. That
  /// component gets winnum 1 before it recolours.
  /// </summary>
  public void bluedraw()
  {

foreach(string words in bluearray){
        url2 = words ; 
        btt = GameObject.Find(url2);
         if (btt) 
         {
        btt2 = btt.transform.FindChild("colour").gameObject;  
        btt2.GetComponent<setcolor>().winnum = 1;
        btt2.GetComponent<setcolor>().setcolorf();
         }
  }
 
 }

  private IEnumerator getinfo2()
 { 

  Debug.Log("call DB");
  WWWForm fom2 = new WWWForm();
  url = "http://game.example/gettowerinfo.php";
  fom2.AddField("tower",2);
  // Create a download object
  WWW down2 = new WWW(url,fom2);
  // Wait until the download is done
  yield return down2;
  // A failed request keeps the towers and the share shown last.
  if (down2.error == null)
  {
  goldteam = down2.text;
  Debug.Log("goldteam" + goldteam);

 
  if (goldteam.Length > 0)
  goldteam = goldteam.Substring(0,goldteam.Length-1);
  Debug.Log(" goldteam2" + goldteam);
   goldarray = goldteam.Split(new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
    goldnum = goldarray.Length;
     Debug.Log("goldnum" + goldnum);
     // The one-second delay comes after the gold count only. The blue count may still be from the
     // previous cycle if the blue reply arrives later.
     Invoke("sendper",1);
  }
 }
  /// <summary>
  /// Same lookup as bluedraw, but marks each tower with winnum 2 for the gold team.
  /// </summary>
  public void golddraw()
  {

  foreach(string words in goldarray){
        url2 = words ; 
        btt = GameObject.Find(url2);
        if (btt) 
         {
        btt2 = btt.transform.FindChild("colour").gameObject;  
        btt2.GetComponent<setcolor>().winnum = 2;
        btt2.GetComponent<setcolor>().setcolorf();
         }

  }

 
  }

}
