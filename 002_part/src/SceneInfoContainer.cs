using UnityEngine;

/**
* Responsible for storing and notifying Scene Game Objects about transitioning data.
*/
public class SceneInfoContainer : MonoBehaviour
{
    /// <summary>
    /// Unity constructs MonoBehaviours itself, so setup belongs in Awake or Start.
    /// </summary>
    public SceneInfoContainer() 
    {

    }
}
