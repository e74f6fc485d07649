/*
 * Tests the scene-loading chain. DemoMenuGui buttons load Level1 behind a loading-screen prefab
 * taken from a resource path. SceneLoader instantiates its ScenePrefabsPaths one per frame while
 * the screen shows progress, and Test components wait for SceneLoad.LoadingIsDone. xUnit builds a
 * new instance per test, so the constructor resets that shared static flag to true before each
 * one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneLoadingTests : World
{
	/// <summary>
	/// Only this path is registered by OnGuiScreen. The canvas path stays unregistered unless a
	/// test adds it, as in C3.
	/// </summary>
	const string OnGuiPath = "Prefabs/MainMenu/LoadingScreenOnGUI";

	public SceneLoadingTests() { SceneLoad.LoadingIsDone = true; }

	static Texture2D Tex(string name) { return new Texture2D { name = name }; }

	static void OnGuiScreen()
	{
		LoadingScreenOnGui s = Host.Prefab("LoadingScreenOnGUI", typeof(LoadingScreenOnGui)).GetComponent<LoadingScreenOnGui>();
		s.Background = Tex("bg");
		s.barBackgroundTexture = Tex("barbg");
		s.barTexture = Tex("bar");
		Host.RegisterResource(OnGuiPath, s.gameObject);
	}

	static SceneLoader Loader(params string[] paths)
	{
		SceneLoader l = Make("SceneLoader", typeof(SceneLoader)).GetComponent<SceneLoader>();
		l.ScenePrefabsPaths.AddRange(paths);
		return l;
	}

	static string[] Level1(int prefabs)
	{
		string[] paths = Enumerable.Range(1, prefabs).Select(i => "Scenes/Part" + i).ToArray();
		// Substring(7) strips "Scenes/", so the templates are named Part1, Part2 and so on, and
		// GameObject.Find uses those names.
		foreach (string p in paths) Host.RegisterResource(p, Host.Prefab(p.Substring(7)));
		// The hook runs on every Level1 load and adds a loader for these paths.
		Host.OnLevel("Level1", () => Loader(paths));
		return paths;
	}

	static void Press(string button)
	{
		Make("Menu", typeof(DemoMenuGui));
		Host.Click(button);
		Host.Frames(2);
	}

	[Fact]
	public void C1_MenuButtonLoadsLevel1UnderItsLoadingScreen()
	{
		OnGuiScreen();
		Make("Menu", typeof(DemoMenuGui));
		Host.Click("Load Level Unity4.5 GUI");
		Host.Frames(3);
		// With no canvas prefab, the load stops with a logged exception and no level is loaded.
		Assert.True(Logged("Exception: Exception: No loading screen prefab found at path: Prefabs/MainMenu/LoadingScreenCanvas"));
		Assert.Equal("", Application.loadedLevelName);

		Host.Click("Load Level OnGUI");
		Host.Frames(1);
		Assert.NotNull(GameObject.Find("LoadingScreenOnGUI"));
		Assert.Equal("", Application.loadedLevelName);
		Host.Frames(1);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Menu"));
		Assert.NotNull(GameObject.Find("LoadingScreenOnGUI"));
	}

	[Fact]
	public void C2_SceneLoaderBuildsTheLevelOnePrefabAFrame()
	{
		OnGuiScreen();
		string[] paths = Level1(3);
		((GameObject)Resources.Load(paths[0])).tag = "EditorOnly";
		Host.OnLevel("Level1", () => { Make("EditorCamera").tag = "EditorOnly"; Loader(paths); });
		Press("Load Level OnGUI");
		Assert.False(SceneLoad.LoadingIsDone);

		// One prefab per frame gives 1/3, 2/3 and 3/3, shown as 33%, 66% and 100%, so the
		// percentage is truncated.
		string[] shown = Enumerable.Range(0, 3).Select(i => { Host.Frames(1); return Host.Find("Label", 1).Text; }).ToArray();
		Assert.Equal(new[] { "33%", "66%", "100%" }, shown);
		Assert.Null(GameObject.Find("EditorCamera"));
		Assert.Equal("Untagged", GameObject.Find("Part1").tag);
		Assert.NotNull(GameObject.Find("Part3"));
		Host.Frames(1);
		Assert.True(SceneLoad.LoadingIsDone);
		Assert.NotNull(GameObject.Find("LoadingScreenOnGUI"));
		// The screen stays one second after loading is done, then goes away.
		Host.Seconds(1);
		Assert.Null(GameObject.Find("LoadingScreenOnGUI"));
	}

	[Fact]
	public void C2_SceneLoaderWithoutPrefabsOrScreenStopsAndAMissingPrefabHoldsOnePercent()
	{
		// An empty path list logs an error and marks loading done. A missing screen does the same
		// and also destroys the loader.
		Loader();
		Host.Frames(1);
		Assert.True(Logged("Error: SceneLoader - No *ScenePrefabs* were assigned"));
		Assert.True(SceneLoad.LoadingIsDone);

		Level1(1);
		Loader("Scenes/Part1");
		Host.Frames(1);
		Assert.True(Logged("Error: An instance of *LoadingScreen* does not exist!"));
		Assert.True(SceneLoad.LoadingIsDone);
		Assert.Null(Object.FindObjectOfType<SceneLoader>());

		OnGuiScreen();
		Host.OnLevel("Level1", () => Loader("Scenes/Gone"));
		Press("Load Level OnGUI");
		Host.Frames(2);
		// A missing prefab holds the display at 1% and logs one exception per attempt, two here.
		// Loading is never marked done.
		Assert.True(Drawn("1%"));
		Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Exception: Exception: The prefab does not exist at location: Scenes/Gone.")));
		Assert.False(SceneLoad.LoadingIsDone);
	}

	[Fact]
	public void C3_LoadingScreensShowTheirPercentageAndBar()
	{
		Level1(3);
		LoadingScreenUI ui = Host.Prefab("LoadingScreenCanvas", typeof(LoadingScreenUI)).GetComponent<LoadingScreenUI>();
		ui.HoldAtHundredPercent = false;
		ui.LoadingText = Make("Text", typeof(Text)).GetComponent<Text>();
		ui.LoadingBar = Make("Bar", typeof(RectTransform)).GetComponent<RectTransform>();
		ui.LoadingText.transform.parent = ui.LoadingBar.transform.parent = ui.transform;
		ui.LoadingBar.sizeDelta = new Vector2(400, 20);
		ui.LoadingBar.anchoredPosition = new Vector2(10, -50);
		Host.RegisterResource("Prefabs/MainMenu/LoadingScreenCanvas", ui.gameObject);
		Press("Load Level Unity4.5 GUI");
		Host.Frames(2);
		GameObject canvas = GameObject.Find("LoadingScreenCanvas");
		RectTransform bar = canvas.GetComponentInChildren<RectTransform>();
		Assert.Equal("66%", canvas.GetComponentInChildren<Text>().text);
		// The bar is 400 wide at 66%, giving 264, and its x moves from 10 by half the lost width:
		// 10 - 136/2 = -58.
		Assert.Equal(264, bar.sizeDelta.x, 2);
		Assert.Equal(-58, bar.anchoredPosition.x, 2);
		Host.Frames(1);
		Assert.Null(GameObject.Find("LoadingScreenCanvas"));

		OnGuiScreen();
		Press("Load Level OnGUI");
		Host.Frames(1);
		Assert.Equal(new[] { "Texture bg", "Label LOADING:", "Texture barbg", "Texture bar", "Label 33%" }, Host.Drawn.Select(d => d.Kind + " " + d.Text));
		Assert.Equal(new Rect(0, 0, 1024, 768), Host.Drawn[0].Rect);
		// On a 1024 by 768 screen a 600 by 30 box is centred at x (1024-600)/2 = 212 and y
		// (768-30)/2 = 369. The label sits 30 above, at 339, and the bar is 600 × 0.33 = 198 wide.
		Assert.Equal(new Rect(212, 339, 600, 30), Host.Drawn[1].Rect);
		Assert.Equal(new Rect(212, 369, 600, 30), Host.Drawn[2].Rect);
		Assert.Equal(198, Host.Drawn[3].Rect.width, 2);

		// Each screen without its textures or fields logs its own exception. The one with only a
		// background still draws bg2.
		Make("NoTextures", typeof(LoadingScreenOnGui));
		Make("NoBar", typeof(LoadingScreenOnGui)).GetComponent<LoadingScreenOnGui>().Background = Tex("bg2");
		Make("NoParts", typeof(LoadingScreenUI));
		GameObject noText = Make("NoText", typeof(LoadingScreenUI), typeof(RectTransform));
		noText.GetComponent<LoadingScreenUI>().LoadingBar = noText.GetComponent<RectTransform>();
		Host.Frames(1);
		Assert.True(Logged("Exception: Exception: Assign a Texture in the inspector."));
		Assert.True(Logged("Exception: Exception: You must assign a bar background texture and a bar texture in the inspector!"));
		Assert.True(Logged("Exception: Exception: You need to assign the variable *LoadingBar* in the inspector: NoParts (GameObject)"));
		Assert.True(Logged("Exception: Exception: You need to assign the variable *LoadingText* in the inspector: NoText (GameObject)"));
		Assert.True(Drawn("bg2"));
	}

	[Fact]
	public void C4_TestWaitsUntilLoadingIsDone()
	{
		// A Test made outside a load logs Awake at once. Inside Level1 it logs nothing until
		// LoadingIsDone, then logs Awake and Start, then Update.
		Make("Early", typeof(Test));
		Assert.True(Logged("Awake: Early"));
		OnGuiScreen();
		string[] paths = Level1(1);
		Host.OnLevel("Level1", () => { Loader(paths); Make("Tester", typeof(Test)); });
		Press("Load Level OnGUI");
		Host.Frames(1);
		Assert.Empty(Tester());
		Host.Frames(1);
		Assert.True(SceneLoad.LoadingIsDone);
		Assert.Equal(new[] { "Awake", "Start" }, Tester());
		Host.Frames(2);
		Assert.Equal(new[] { "Awake", "Start" }, Tester().Take(2));
		Assert.Contains("Update", Tester());
	}

	/// <summary>
	/// Keeps the part before the first colon of every log line that ends with ": Tester
	/// (GameObject)".
	/// </summary>
	static string[] Tester() { return Host.Log.Where(l => l.EndsWith(": Tester (GameObject)")).Select(l => l.Split(':')[0]).ToArray(); }
}
