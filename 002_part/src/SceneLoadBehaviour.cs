using UnityEngine;
using System.Collections;

public abstract class SceneLoadBehaviour : MonoBehaviour {

	private bool startIsDone = false;
	
	//Overridable methods that will be called by the Parent class. This makes the flow of the Scene Load behaviour flow //
	
	//In order to use the user OnAwake each user must use the OnAwake method to initialize the stuff they need to call from within this class //
	protected virtual void OnAwake() {}
	
	//Similar to OnAwake/OnStart methods, these can also be overwritten from the class that extends SceneLoadBehaviour instead of its respective [Unity Method]() {} //
	
	protected virtual void OnEnabled() {}
	protected virtual void OnStart() {}
	protected virtual void OnUpdate() {}
	protected virtual void OnLateUpdate() {}
	protected virtual void OnFixedUpdate() {}
	
	/// <summary>
	/// While loading, nothing runs here; the coroutine later calls OnAwake, OnStart and OnEnabled
	/// in that order.
	/// </summary>
	void Awake() {			
		if(SceneLoad.LoadingIsDone) {
			OnAwake();
		} else {
			StartCoroutine(AwakeWhenReady());
		}
	}	
	
	/// <summary>
	/// Not queued when loading is unfinished; AwakeWhenReady calls OnEnabled afterwards.
	/// </summary>
	void OnEnable() {
		if(SceneLoad.LoadingIsDone) {
			OnEnabled();
		}
	}
	
	void Start() {
		if(SceneLoad.LoadingIsDone) {
			OnStart();
			startIsDone = true;
		}
	}
	
	IEnumerator AwakeWhenReady() {
		while(!SceneLoad.LoadingIsDone) {
			yield return null;
		}
		
		OnAwake();
		
		// Every deferred OnAwake released in this frame runs before any OnStart.
		yield return new WaitForEndOfFrame();
		
		OnStart();
		OnEnabled();
		startIsDone = true;
	}
	
	void Update() {
		// The per-frame hooks stay off until OnStart has run.
		if(startIsDone) {
			OnUpdate();
		}
	}
	
	void LateUpdate() {
		if(startIsDone) {
			OnLateUpdate();
		}
	}
	
	void FixedUpdate() {
		if(startIsDone) {
			OnFixedUpdate();
		}
	}
}
