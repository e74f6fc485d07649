/*
 * Base for a loading screen that survives scene changes, starts at 0 percent, and leaves drawing
 * the text and bar for each percentage to subclasses.
 */
using UnityEngine;
using System.Collections;

public abstract class LoadingScreen : MonoBehaviour {
	
	public bool HoldAtHundredPercent = true;
	protected void Start() {
		DontDestroyOnLoad(gameObject);
		UpdateLoadingPercentage(0);
	}
	
	public void UpdateLoadingPercentage(int percentage) {
	
		UpdateLoadingText(percentage);
		UpdateLoadingBar(percentage);
		
		// CompletionCheck is true from 100 up, so 99 keeps the screen and 100 or 150 removes it.
		if(SceneLoad.CompletionCheck(percentage)) {
			DestroyLoadingScreen();
		}
	}
	
	protected abstract void UpdateLoadingText(int percentage);
	protected abstract void UpdateLoadingBar(int percentage);

	protected IEnumerator DestroyAfterSecond() {
		yield return new WaitForSeconds(1.0f);
		Destroy(gameObject);
	}
	
	protected void DestroyLoadingScreen() {
		if(HoldAtHundredPercent) {
			StartCoroutine(DestroyAfterSecond());
		}
		else{
			Destroy(gameObject);
		}
	}
}
