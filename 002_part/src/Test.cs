/*
 * Logs each lifecycle stage through the SceneLoadBehaviour hooks, so the order of awake, start and
 * per-frame calls can be checked once loading finishes.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class Test : SceneLoadBehaviour {

	protected override void OnAwake () {

		Debug.Log("Awake: "+gameObject);
	}
	protected override void OnStart () {
		
		Debug.Log("Start: "+gameObject);
	}
	protected override void OnUpdate () {
		
		Debug.Log("Update: "+gameObject);
	}
	protected override void OnFixedUpdate () {
		
		Debug.Log("FixedUpdate: "+gameObject);
	}
	
	protected override void OnLateUpdate () {
		
		Debug.Log("LateUpdate: "+gameObject);
	}
}
