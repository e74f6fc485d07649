/*
 * Logs the name of every collider that enters, and logs it a second time for objects tagged
 * "Battle".
 */
using UnityEngine;

public class trigger: MonoBehaviour {
void Start () {
     
     
     
     }

void Update () {
     
		
     			
     
	}

void OnTriggerEnter(Collider collision){
      
           Debug.Log("hitted target "+collision.gameObject.name);

      
       if(collision.gameObject.tag=="Battle"){
         Debug.Log("hitted target name is"+collision.gameObject.name);

       }


   
    }  




}
