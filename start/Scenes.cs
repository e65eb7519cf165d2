// The host's part of the game for this project: builds the first scenes (splash, main menu,
// loading) in code, as the engine's scene files would, and registers them for Application.LoadLevel.
// Art and sounds are blank placeholders registered under their paths.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>The folder that holds Resources/: the game's src/ folder beside start/.</summary>
	public static string FindDataPath ([CallerFilePath] string source = "")
	{
		return Path.GetFullPath (Path.Combine (Path.GetDirectoryName (source), "..", "src"));
	}

	/// <summary>Clears the engine, points it at the game's data and registers the first scenes.</summary>
	public static void Setup (string playerPrefsFile)
	{
		Application.dataPath = FindDataPath ();
		Host.Reset (playerPrefsFile);
		Host.Scene ("SplashScreen", Splash);
		Host.Scene ("MainMenu", MainMenu);
		Host.Scene ("Loading", Loading);
		Host.Resource ("Sound/MainMenu", new AudioClip ());
	}

	public static T Add<T> (string name, Transform parent = null) where T : Component
	{
		return Host.Create (name, parent, typeof(RectTransform)).AddComponent<T> ();
	}

	static Sprite Blank (string name) { return new Sprite { name = name }; }

	public static void Splash ()
	{
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		SplashScreen splash = Host.Create ("SplashScreen").AddComponent<SplashScreen> ();
		splash.splash_01 = Logo ("splash_01", canvas.transform);
		splash.splash_02 = Logo ("splash_02", canvas.transform);
		splash.splash_03 = Logo ("splash_03", canvas.transform);
		canvas.SetActive (true);
		splash.gameObject.SetActive (true);
	}

	static GameObject Logo (string name, Transform parent)
	{
		Image image = Add<Image> (name, parent);
		image.color = new Color (1f, 1f, 1f, 0f);
		image.gameObject.SetActive (true);
		return image.gameObject;
	}

	/// <summary>The sound players that SoundManager finds by name, under one SoundManager object.</summary>
	public static GameObject SoundManager ()
	{
		GameObject manager = Host.Create ("SoundManager");
		foreach (string player in new[] { "BackGroundSound", "ActBackGroundSound", "MiniGameBackGroundSound", "WalkSound", "SFX1", "SFX2", "SFX3", "SFX4", "SFX5", "SFX6" }) {
			GameObject p = Host.Create (player, manager.transform);
			p.AddComponent<AudioSource> ();
			p.SetActive (true);
		}
		manager.AddComponent<global::SoundManager> ();
		return manager;
	}

	public static void MainMenu ()
	{
		GameObject language = Host.Create ("LanguageController");
		language.AddComponent<LanguageController> ();
		GameObject sound = SoundManager ();
		GameObject canvas = Host.Create ("Canvas", null, typeof(RectTransform), typeof(Canvas));
		Transform c = canvas.transform;
		GameObject menuObject = Host.Create ("MainMenu");
		global::MainMenu menu = menuObject.AddComponent<global::MainMenu> ();
		menu.SinglePlayer = Add<Text> ("SinglePlayer", c);
		menu.LevelBrowser = Add<Text> ("LevelBrowser", c);
		menu.Editor = Add<Text> ("Editor", c);
		menu.HardWare = Add<Text> ("HardWare", c);
		menu.Credits = Add<Text> ("Credits", c);
		menu.Coding = Add<Text> ("Coding", c);
		menu.Optiontxt = Add<Text> ("Options", c);
		menu.Optiontxt.text = "Options";
		menu.Mastertxt = Add<Text> ("Master", c);
		menu.Musictxt = Add<Text> ("Music", c);
		menu.Sfxtxt = Add<Text> ("Sfx", c);
		menu.Ambienttxt = Add<Text> ("Ambient", c);
		menu.Credittitle = Add<Text> ("CreditTitle", c);
		menu.Credittxt = Add<Text> ("CreditText", c);
		menu.creditTextobj = menu.Credittxt.gameObject;
		menu.GlobalVolSlider = Add<Slider> ("GlobalVolSlider", c);
		menu.MusicVolSlider = Add<Slider> ("MusicVolSlider", c);
		menu.AmbientVolSlider = Add<Slider> ("AmbientVolSlider", c);
		menu.SfxVolSlider = Add<Slider> ("SfxVolSlider", c);
		// The scene's listeners of the other three sliders (the global one gets its own in code).
		global::SoundManager sounds = sound.GetComponent<global::SoundManager> ();
		menu.MusicVolSlider.onValueChanged.AddListener (sounds.MusicVolSet);
		menu.AmbientVolSlider.onValueChanged.AddListener (sounds.AmbientVolSet);
		menu.SfxVolSlider.onValueChanged.AddListener (sounds.EffectsVolSet);
		ToggleGroup languages = Add<ToggleGroup> ("Languages", c);
		menu.LanguageToggle = new[] { Add<Toggle> ("English", languages.transform), Add<Toggle> ("Deutsch", languages.transform) };
		foreach (Toggle t in menu.LanguageToggle) t.group = languages;
		menu.logoImage = Add<Image> ("Logo", c);
		menu.baukastenImage = Add<Image> ("Kit", c);
		menu.baukasten2Image = Add<Image> ("Kit2", c);
		menu.logoEn = Blank ("logo_en");
		menu.logoDe = Blank ("logo_de");
		menu.baukasterEn = Blank ("kit_en");
		menu.baukastenDe = Blank ("kit_de");
		menu.baukasten2En = Blank ("kit2_en");
		menu.baukasten2De = Blank ("kit2_de");
		foreach (Transform child in c.GetComponentsInChildren<Transform> (true)) child.gameObject.SetActive (true);
		// The scene's script order: the language and the sound players wake before the menu.
		language.SetActive (true);
		sound.SetActive (true);
		canvas.SetActive (true);
		menuObject.SetActive (true);
	}

	public static void Loading ()
	{
		Host.Create ("LanguageController").AddComponent<LanguageController> ().gameObject.SetActive (true);
		GameObject loading = Host.Create ("Loading");
		SceneLoading scene = loading.AddComponent<SceneLoading> ();
		scene.Loading_t = Add<Text> ("LoadingTitle", loading.transform);
		scene.LoadingText = Add<Text> ("LoadingText", loading.transform).gameObject;
		scene.Loading_t.gameObject.SetActive (true);
		scene.LoadingText.SetActive (true);
		loading.SetActive (true);
	}
}
