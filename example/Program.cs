// The start: plays the engine's part for the first scene only. The build's language (the first
// argument, English when none is given) is set on the shipped AppDataLocalizer, as the editor does
// when the build is made. The "Splash Screen" scene holds MainApp and SocialHub with the shipped
// SocialData and SplashScreenController with the shipped LocalizationData; the player loop runs
// until "Main menu" is loaded, and a little after.
using System;
using UnityEngine;

static class Program
{
	static T SceneObject<T>(string name) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static int Main(string[] args)
	{
		Host.Reset();
		LANGUAGE language = args.Length > 0 ? (LANGUAGE)Enum.Parse(typeof(LANGUAGE), args[0]) : LANGUAGE.English;
		Resources.Load<AppDataLocalizer>("AppDataLocalizer").CurrentLanguage = language;
		Host.Scenes["Splash Screen"] = delegate
		{
			SocialData socialData = Resources.Load<SocialData>("SocialData");
			MainApp mainApp = SceneObject<MainApp>("MainApp");
			mainApp.socialData = socialData;
			SocialHub socialHub = SceneObject<SocialHub>("SocialHub");
			socialHub.socialData = socialData;
			ralnelin.SplashScreenController splash = SceneObject<ralnelin.SplashScreenController>("SplashScreenController");
			splash.localizeData = Resources.Load<LocalizationData>("LocalizationData");
			splash.splashScreens = new ralnelin.SplashScreenConfiguration[0];
			foreach (MonoBehaviour each in new MonoBehaviour[] { mainApp, socialHub, splash }) each.gameObject.SetActive(true);
		};
		Application.LoadLevel("Splash Screen");
		Host.Step();

		bool reached = Host.RunUntil(() => Application.loadedLevelName == "Main menu", 30f);
		if (reached) Host.Run(1f);
		foreach (string error in Host.Errors) Console.Error.WriteLine("error: " + error);
		Console.WriteLine(reached ? "Main menu reached." : "Main menu never reached.");
		return reached && Host.Errors.Count == 0 ? 0 : 1;
	}
}
