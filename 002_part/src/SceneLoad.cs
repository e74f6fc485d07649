using UnityEngine;
using System;

public static class SceneLoad {
	
	/// <summary>
	/// SceneLoadBehaviour holds back OnAwake and OnStart while this is false.
	/// </summary>
	public static bool LoadingIsDone = true;
	
	//A load scene function that you can call anywhere within your project //
	public static void LoadLevel(string name, string loadingScreenPath) {
		// The screen is created first, so a missing or malformed prefab throws before any loader
		// object is made.
		CreateLoadingScreen(loadingScreenPath);
		LateLoadLevel(name);
	}
	
	public static void LoadLevel(int index, string loadingScreenPath) {
		CreateLoadingScreen(loadingScreenPath);
		LateLoadLevel(index);
	}
	
	static void LateLoadLevel(string name) {
		LoadLevelLateLoad loader = CreateLoadLevelLateLoad();
		loader.LoadLevel(name);
	}
	
	static void LateLoadLevel(int index) {
		LoadLevelLateLoad loader = CreateLoadLevelLateLoad();
		loader.LoadLevel(index);
	}
	
	static LoadLevelLateLoad CreateLoadLevelLateLoad() {
		// Each call adds its own LevelLateLoader object.
		GameObject obj = new GameObject("LevelLateLoader");
		return obj.AddComponent<LoadLevelLateLoad>();
	}
	
	static void CreateLoadingScreen(string loadingScreenPath) {
		GameObject loadingScreen = Resources.Load<GameObject>(loadingScreenPath);
		
		//Error checking //
		if(!loadingScreen) {
			throw new Exception("No loading screen prefab found at path: " + loadingScreenPath);
		}
		
		//Check if the prefab has a loadingscreen component attached and is only carrying 1 of them //
		if(!loadingScreen.GetComponent<LoadingScreen>()) {
			throw new Exception("The loading screen prefab that you are trying to load does not have either *LoadingScreenOnGUI* or *LoadingScreenUI* attached: " + loadingScreen);
		}
		
		// Exactly one LoadingScreen component is required; zero or several both throw.
		if(loadingScreen.GetComponents<LoadingScreen>().Length > 1) {
			throw new Exception("The loading screen prefab that you are trying to load should only have one of either *LoadingScreenOnGUI* or *LoadingScreenUI* attached, instead it has multiple: " + loadingScreen);
		}
		
		//Instantiate the screen with a specific name, or we will have cloned objects all over the shop //
		GameObject loadscreen = (GameObject)GameObject.Instantiate(loadingScreen);
		loadscreen.name = loadingScreen.name;
	}
	
	/// <summary>
	/// Used by LoadingScreen to decide when to remove itself.
	/// </summary>
	public static bool CompletionCheck(int percentage) {
		//If the percentage of the loading is 100 or more //
		if(percentage >= 100) {
			return true;
		}
		return false;
	}
}
