using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

/*
*	Unity asset importing and serialization is based on .meta files.
*	
*	To avoid meta file conflicts I recommend creating Scenes and Scene Prefabs.
*	Prefabs in charge of changing content is useful to avoid merge conflicts.
*	This is our way of having a scene that can be transitioned which still maintains whatever we need.
*/
public class SceneLoader : MonoBehaviour 
{
    public List<string> ScenePrefabsPaths;
    private const int percentageOnSceneChange = 1;

    private int numberOfSceneObjectsAtStart;
    private IList<GameObject> sceneGameObjects = new List<GameObject>();
    private LoadingScreen loadingScreen;


    void Awake ()
    {
        // Reset in Awake so code checking it during the load sees false until OnDestroy sets it
        // true.
        SceneLoad.LoadingIsDone = false;
    }

    void Start()
    {
        // With nothing to load the script removes itself, and its OnDestroy still marks loading as
        // done.
        if (ScenePrefabsPaths == null || ScenePrefabsPaths.Count == 0)
        {
			Debug.LogError ("SceneLoader - No *ScenePrefabs* were assigned in the inspector so script was removed");
            Destroy(this);
            return;
        }

        // The total is fixed here because the list shrinks as prefabs are created, and progress is
        // measured against it.
        numberOfSceneObjectsAtStart = ScenePrefabsPaths.Count;
        SetupSceneAndScenePrefabs();
        UpdateLoadingScreenAtStart();
    }

    private void SetupSceneAndScenePrefabs()
    {
        RemoveEditorTaggedObjectsFromScene();
    }

    private void UpdateLoadingScreenAtStart()
    {
        loadingScreen = FindObjectOfType<LoadingScreen>();
        if (loadingScreen == null)
        {
            Debug.LogError("An instance of *LoadingScreen* does not exist! Level must be loaded via SceneLoad.LoadLevel() (script removed)");
            Destroy(this);
            return;
        }
        // Reports 1% at once so the screen moves off zero before the first prefab is created.
        loadingScreen.UpdateLoadingPercentage(percentageOnSceneChange);
    }

    private void RemoveEditorTagFromScenePrefab(GameObject scenePrefab)
    {
        scenePrefab.tag = "Untagged";
    }

    private void RemoveEditorTaggedObjectsFromScene()
    {
        // To ensure that our scene is made up of all scene prefabs,
        // we can tag objects for easy removal.
		// i e : http://docs.unity3d.com/Manual/class-EditorManager.html
        GameObject[] editorTaggedObjectsInCurrentScene = GameObject.FindGameObjectsWithTag("EditorOnly");
        for (int j = 0; j < editorTaggedObjectsInCurrentScene.Length; j++)
        {
            Destroy(editorTaggedObjectsInCurrentScene[j]);
        }
    }

    private void InstantiateScene(string scenePrefabPath)
    {
        // im having issues with Resources.Load(path, type), any other inputs other than 2 throws an error that must always have 2 inputs for some reason
        GameObject scenePrefab = Resources.Load<GameObject>(scenePrefabPath);

        if (scenePrefab == null)
        {
            // The path is not removed when this throws, so every later Update tries the same path
            // again.
            throw new System.Exception("The prefab does not exist at location: " + scenePrefabPath + ". Please ensure that the prefab is dragged into the inspector from the Project Assets and not the Hierarchy. Re-assign prefabs in the inspector if the prefabs have been moved");
        }

        // The tag is cleared before cloning, so the clone is Untagged rather than EditorOnly.
        RemoveEditorTagFromScenePrefab(scenePrefab);
        GameObject sceneObject = Instantiate(scenePrefab) as GameObject;
        sceneObject.name = scenePrefab.name; // get rid of the "(Clone)" name

        ManageSceneCollections(sceneObject, scenePrefabPath);
    }

    private void ManageSceneCollections(GameObject sceneObject, string scenePrefabPath)
    {
        sceneGameObjects.Add(sceneObject);
        // Remove drops only the first match, which is the entry just used, so a duplicated path is
        // created once per occurrence.
        ScenePrefabsPaths.Remove(scenePrefabPath);
    }

    private void UpdateLoadingScreen()
    {
        if (loadingScreen == null)
        {
            Debug.LogError("An instance of *LoadingScreen* does not exist! Level must be loaded via SceneLoad.LoadLevel() (script removed)");
            Destroy(this);
            return;
        }
        // With 4 prefabs and 1 left: (1 - 1/4) * 100 = 75. The cast to int truncates, so 2 of 3
        // left gives 33.
        float remainingPercentage = (1 - (float)ScenePrefabsPaths.Count / numberOfSceneObjectsAtStart) * 100;
        loadingScreen.UpdateLoadingPercentage((int)remainingPercentage);
    }

	// You can make this code as sophisticated as you want it to be. For simpicity sake this should suffice.
    void Update()
    {
        // One prefab per frame, so N prefabs take N frames.
        if (ScenePrefabsPaths.Count > 0)
        {
            // One object placed in scene each frame (hiccup)
            InstantiateScene(ScenePrefabsPaths[0]);
            UpdateLoadingScreen();
        }
        else
        {
            // Call script so it can do it's callbacks
            DestroyImmediate(this);
			return;
        }
    }

    /// <summary>
    /// Runs on every removal path, including the early Destroy(this) calls, so LoadingIsDone always
    /// ends true.
    /// </summary>
    private void OnDestroy()
    {
        SceneLoad.LoadingIsDone = true;
    }
}
