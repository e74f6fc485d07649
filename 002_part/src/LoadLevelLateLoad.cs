using UnityEngine;
using System.Collections;

public class LoadLevelLateLoad : MonoBehaviour {

    public void LoadLevel(string name)
    {
        StartCoroutine(LoadLevelNextFrame(name));
    }

    public void LoadLevel(int index)
    {
        StartCoroutine(LoadLevelNextFrame(index));
    }

    // using Application.LoadLevel directly has weird issues on fore mobiles when the display the "sleep-sign"
    private	IEnumerator LoadLevelNextFrame(string name)
    {
        // Wait one frame so the load starts on the next frame rather than inside the caller's
        // frame.
        yield return null;
        Application.LoadLevel(name);
    }

    private IEnumerator LoadLevelNextFrame(int index)
    {
        yield return null;
        Application.LoadLevel(index);
    }
}
