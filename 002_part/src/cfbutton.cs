/*
 * Turns CFInput buttons into "next" events on PlayMaker FSMs found on the assigned objects.
 * Holding "Fire11" sends the event to shoot and siege every frame, while "Siege" and "reload" send
 * one event per press.
 */
using UnityEngine;

public class cfbutton: MonoBehaviour {
public PlayMakerFSM shoot;
   public PlayMakerFSM siege;
public PlayMakerFSM reload;
public GameObject shootg;
public GameObject siegeg;
public GameObject reloadg;


void Start(){
 // A slot stays at its inspector value when its GameObject is unassigned.
 if(shootg){shoot=shootg.GetComponent<PlayMakerFSM>();}
 if(siegeg){siege=siegeg.GetComponent<PlayMakerFSM>();}
 if(reloadg){reload=reloadg.GetComponent<PlayMakerFSM>();}

	}


void Update () {
if (CFInput.GetButton ("Fire11")) {
		if(shoot){shoot.Fsm.Event ("next");}
		if(siege){siege.Fsm.Event ("next");}
       
       Debug.Log("firing");
	}
	
	if (CFInput.GetButtonDown("Siege")) {

		   siege.Fsm.Event ("next");

		}

 if (CFInput.GetButtonDown("reload")) {

		   reload.Fsm.Event ("next");

		}
       
     			
     
	}
}
