using System;
using UnityEngine;
using UnityEngine.UI;

/*
* Always add a reference to the UI namespace via a using directive. 
*/

/**
* Update the Unity Canvas GUI when the scene is being prepared.
*/
public class LoadingScreenUI : LoadingScreen
{
    /*
* Unity UI components
*/
    public Text LoadingText;
    public RectTransform LoadingBar;

    private Vector2 loadingBarPosAtStart;
    private float loadingBarWidthAtStart;

    void Start()
    {
        if (LoadingBar == null)
        {
            // Allows us to resize the inner bar via the pivot of the canvas GUI
            throw new Exception("You need to assign the variable *LoadingBar* in the inspector: " + this.gameObject);
        }

        if (LoadingText == null)
        {
            throw new Exception("You need to assign the variable *LoadingText* in the inspector: " + this.gameObject);
        }

        // Captured before base.Start because the first progress update happens there and must
        // scale from the full inspector width and position.
        loadingBarPosAtStart = LoadingBar.anchoredPosition;
        loadingBarWidthAtStart = LoadingBar.sizeDelta.x;

        // LoadingScreen script must be after setting our GUI styles since we call UpdateLoadingScreen from there
        base.Start();
    }

    protected override void UpdateLoadingText(int percentage)
    {
        LoadingText.text = percentage.ToString() + "%";
    }

    protected override void UpdateLoadingBar(int percentage)
    {
        // We update our bar's width via sizeDelta
        // Take our width and mulitply it by 100% (in this case 40% -> 0.4f)
        float currentBarWidth = loadingBarWidthAtStart * percentage * 0.01f;
        LoadingBar.sizeDelta = new Vector2(currentBarWidth, LoadingBar.sizeDelta.y);

        // Move the right side to the left by one half the size difference each time
        // (We're moving one half instead of the whole difference so that we're not attached to the left side)
        // new position = position + half difference (or how much we shrunk by)
        float xShift = loadingBarPosAtStart.x - ((loadingBarWidthAtStart - currentBarWidth) * 0.5f);
        LoadingBar.anchoredPosition = new Vector2(xShift, LoadingBar.anchoredPosition.y);
    }
}
