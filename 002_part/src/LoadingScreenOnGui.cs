/*
 * Draws a full-screen loading screen with immediate-mode GUI. The LoadingScreen base class pushes
 * progress through the two overrides, which only store a fill fraction and a text string. OnGUI
 * then redraws the background, a centered bar and its caption from that stored state on every GUI
 * event.
 */
using UnityEngine;

public class LoadingScreenOnGui : LoadingScreen
{
    public int FontSize = 30;
    public Vector2 barOffsetFromCenter = new Vector2(0, 0); // the bar position relative to screen center
    public Vector2 barSize = new Vector2(600, 30);
    public Texture Background;
    public Texture2D barBackgroundTexture;
    public Texture2D barTexture;

    private float amountLoaded = 0.0f; // share of total 0 - 1
    private string loadingPercentage = "100%";
    private GUIStyle loadingTextStyle;


    void Start()
    {
        loadingTextStyle = new GUIStyle();
        loadingTextStyle.fontSize = FontSize;
        loadingTextStyle.alignment = TextAnchor.MiddleCenter;
        loadingTextStyle.fontStyle = FontStyle.Bold;

        // LoadingScreen script must be after setting our GUI styles since we call UpdateLoadingScreen from there
        base.Start();
    }

    protected override void UpdateLoadingText(int percentage)
    {
        loadingPercentage = percentage.ToString() + "%";
    }

    protected override void UpdateLoadingBar(int percentage)
    {
        // Converts the integer percent into a fill fraction, so 40 becomes 0.4, which later scales
        // the width of the bar's fill.
        amountLoaded = percentage * 0.01f;
    }

    void OnGUI()
    {
        Vector2 screenDimentions = new Vector2(Screen.width, Screen.height);
        DrawBackground(screenDimentions);
        DrawLoadingBarAndText(screenDimentions);
    }

    private void DrawBackground(Vector2 screenDimentions)
    {
        // A missing texture raises this exception on every OnGUI call instead of being skipped.
        if (!Background)
        {
            throw new System.Exception("Assign a Texture in the inspector.");
        }
        GUI.DrawTexture(new Rect(0, 0, screenDimentions.x, screenDimentions.y), Background, ScaleMode.ScaleAndCrop);
    }

    private void DrawLoadingBarAndText(Vector2 screenDimentions)
    {
        if (!barBackgroundTexture || !barTexture)
        {
            throw new System.Exception("You must assign a bar background texture and a bar texture in the inspector!");
        }

        // Centers the bar and then applies the offset. With a 1920x1080 screen, the default 600x30
        // bar and a zero offset, this gives (660, 525).
        Vector2 barPosition = new Vector2(
            (screenDimentions.x - barSize.x) * 0.5f + barOffsetFromCenter.x,
            (screenDimentions.y - barSize.y) * 0.5f + barOffsetFromCenter.y);

        // The caption sits one bar height above the bar, at y 495 in that example.
        GUI.Label(new Rect(barPosition.x, barPosition.y - barSize.y, barSize.x, barSize.y), "LOADING:", loadingTextStyle);

        // Group allows us to offset the following GUI drawing based on made group rect
        GUI.BeginGroup(new Rect(barPosition.x, barPosition.y, barSize.x, barSize.y));
        // boundaries for groups are relative to groups created position
        GUI.DrawTexture(new Rect(0, 0, barSize.x, barSize.y), barBackgroundTexture);
        // The fill is drawn over the background from the group's left edge, so 0.4 of 600 gives a
        // 240-pixel fill.
        GUI.DrawTexture(new Rect(0, 0, barSize.x * amountLoaded, barSize.y), barTexture);
        GUI.Label(new Rect(0, 0, barSize.x, barSize.y), loadingPercentage, loadingTextStyle);
        GUI.EndGroup();
    }
}
