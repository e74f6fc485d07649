/*
 * Shows a blue or a gold flag after a one-second pause: off clears isTextSet and schedules on,
 * which sets it again and picks the flag from the tower's Setcolor1 winnum.
 */
using UnityEngine;

public class GUIInterface : MonoBehaviour
{
	public string text = "Unity";
	public bool isTextSet;
	
	public GameObject tower;
	public GameObject bflag;
	public GameObject gflag;
		public void Start(){
		
		}
	public void off()
		{
			isTextSet = false;
			Invoke("on",1);
			
		}
	
			public void on()
		{   
			Debug.Log ("sign off");
			isTextSet = true;
			Debug.Log ("sign on");
			if(tower.GetComponent<Setcolor1>().winnum == 1)
		{
			bflag.SetActive(true);
			gflag.SetActive(false);
			Debug.Log ("blue flag");
		}
		else
		{
			bflag.SetActive(false);
			gflag.SetActive(true);
			Debug.Log ("gold flag");
		}
			}
	
	public void OnGUI ()
	{
	}
}
