// The start: stands in for the Unity player. It makes, bare, the first scene's objects that the boot path
// looks up (the loading screen and the main menu), enters the game's first state, AssetBundleLoadingState,
// runs frames (the count given on the command line, 300 by default) and exits.
using UnityEngine;

static class Player
{
	static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;

		Frames.OpenScene("start");
		makeLoadingScreen();
		makeMainMenu();

		States.Change<AssetBundleLoadingState>();
		Frames.Run(frames);

		Debug.Log("State after " + frames + " frames: " + States.Current.GetType().Name);
		return 0;
	}

	static T add<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static void makeLoadingScreen()
	{
		var root = new GameObject("AssetBundleLoadingGUI");
		root.SetActive(false);
		var gui = root.AddComponent<AssetBundleLoadingGUI>();
		gui.background = new GameObject("background");
		gui.background.transform.parent = root.transform;

		var window = add<AssetBundleLoadingWindow>(root, "window");
		window.progressBar = add<UISprite>(window.gameObject, "progressBar");
		window.discProgressBar = add<UISprite>(window.gameObject, "discProgressBar");
		window.errorLabel = add<UILabel>(window.gameObject, "errorLabel");
		window.errorObject = new GameObject("errorObject");
		window.errorObject.transform.parent = window.transform;
		window.wifiSprite = add<UISprite>(window.gameObject, "wifiSprite");
		window.descriptionLabel = add<UILabel>(window.gameObject, "descriptionLabel");
		window.repeatLabel = add<UILabel>(window.gameObject, "repeatLabel");
		gui.window = window;

		gui.mosquitos = add<MosquitoCreator>(root, "mosquitos");
		gui.mosquitos.counter = add<UILabel>(gui.mosquitos.gameObject, "counter");

		var ga = new GameObject("GoogleAnalytics");
		ga.transform.parent = root.transform;
		ga.SetActive(false);
		gui.gaHelper = ga.AddComponent<GoogleAnalyticsHelper>();
		gui.gaHelper.GoogleAnalytics = ga.AddComponent<GoogleAnalyticsV4>();
		ga.SetActive(true);

		root.SetActive(true);
	}

	static void makeMainMenu()
	{
		var root = new GameObject("MainMenu");
		var controller = root.AddComponent<MainMenuController>();
		controller.mainMenuPanel = new GameObject("mainMenuPanel");
		controller.mainMenuPanel.transform.parent = root.transform;
		controller.mainMenu = new GameObject("mainMenu");
		controller.mainMenu.transform.parent = root.transform;
		controller.mainMenu.SetActive(false);
	}
}
