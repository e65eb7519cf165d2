/*
 * Drives the splash, main menu and loading scenes through Host, moving time on with Host.Seconds
 * and Host.Frame, then reads back logo alphas, texts, sliders, audio volumes, PlayerPrefs and
 * Application.loadedLevelName.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FirstScenesTests : World
{
	/// <summary>
	/// The logo's fade is read as the alpha of its Image color; the asserts compare to two
	/// decimals, so 0.996 still counts as fully shown.
	/// </summary>
	static float Alpha (string logo) { return GameObject.Find (logo).GetComponent<Image> ().color.a; }

	[Fact]
	public void SplashFadesTheLogosInTurnAndLoadsTheMenuAtSixTimesTheDuration ()
	{
		// The clock reaches 3, 6, 9 and 15 s: the first logo is full at 3 s and gone by 6 s, the
		// second is full at 9 s and the third at 15 s. The menu comes only after 18.1 s, just past
		// six times a 3 s duration.
		Host.Load ("SplashScreen");
		Host.Seconds (3f);
		Assert.Equal (1f, Alpha ("splash_01"), 2);
		Assert.Equal (0f, Alpha ("splash_02"), 2);
		Host.Seconds (3f);
		Assert.Equal (0f, Alpha ("splash_01"), 2);
		Host.Seconds (3f);
		Assert.Equal (1f, Alpha ("splash_02"), 2);
		Host.Seconds (6f);
		Assert.Equal (1f, Alpha ("splash_03"), 2);
		Assert.Equal ("SplashScreen", Application.loadedLevelName);
		Host.Seconds (3.1f);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SplashSkipsOnAClickOnlyAfterTheFirstLogo ()
	{
		Host.Load ("SplashScreen");
		// A click at 1 s, while the first logo shows, is ignored, since the splash is still loaded
		// at 6.5 s; only the second click, held over one frame, loads the menu.
		Host.Seconds (1f);
		Input.SetMouseButton (0, true);
		Host.Frame ();
		Input.SetMouseButton (0, false);
		Host.Seconds (5.5f);
		Assert.Equal ("SplashScreen", Application.loadedLevelName);
		Input.SetMouseButton (0, true);
		Host.Frame ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MenuShowsTheSavedLanguageAndSwitchesToGerman ()
	{
		Host.Load ("MainMenu");
		Host.Frame ();
		MainMenu menu = Object.FindObjectOfType<MainMenu> ();
		// The -1 default tells a stored 0 apart from a missing key, so this checks that the menu
		// saved English.
		Assert.Equal (0, PlayerPrefs.GetInt ("LanguageId", -1));
		Assert.Equal ("Single Player", menu.SinglePlayer.text);
		Assert.Equal ("Options", menu.Optiontxt.text);
		Assert.Equal ("logo_en", menu.logoImage.sprite.name);

		// Selecting index 1 stores it, relabels the texts and swaps the logo and kit sprites to
		// their German forms without a reload.
		menu.LanguageSelection (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("LanguageId"));
		Assert.Equal ("Einzelspieler", menu.SinglePlayer.text);
		Assert.Equal ("logo_de", menu.logoImage.sprite.name);
		Assert.Equal ("kit_de", menu.baukastenImage.sprite.name);

		// Reloading shows that the choice comes back from PlayerPrefs: the German toggle is on and
		// the credits hold no **unknown** placeholder.
		Host.Load ("MainMenu");
		menu = Object.FindObjectOfType<MainMenu> ();
		Assert.True (menu.LanguageToggle [1].isOn);
		Assert.Equal ("Einzelspieler", menu.SinglePlayer.text);
		Assert.DoesNotContain ("**unknown**", menu.Credittxt.text);
	}

	[Fact]
	public void MenuVolumesFillTheSlidersAndTheGlobalSliderSetsTheVolume ()
	{
		PlayerPrefs.SetFloat ("MusicVol", 0.5f);
		Host.Load ("MainMenu");
		MainMenu menu = Object.FindObjectOfType<MainMenu> ();
		Assert.Equal (1f, menu.GlobalVolSlider.value);
		Assert.Equal (0.5f, menu.MusicVolSlider.value);
		Assert.Equal (1f, menu.SfxVolSlider.value);
		AudioSource music = Find<AudioSource> ("ActBackGroundSound");
		Host.Frames (2);
		Assert.True (music.isPlaying);
		Assert.Equal ("MainMenu", music.clip.name);

		// Worked volumes: music gets global 0.4 times music 0.5, which is 0.2, and SFX1 gets 0.4
		// times effects 1, which is 0.4.
		menu.GlobalVolSlider.value = 0.4f;
		Assert.Equal (0.4f, PlayerPrefs.GetFloat ("GlobalVol"));
		Assert.Equal (0.2f, music.volume, 4);
		Assert.Equal (0.4f, Find<AudioSource> ("SFX1").volume, 4);

		// With global still at 0.4, music 1 gives 0.4, ambient 0.5 gives 0.2 on BackGroundSound
		// and effects 0.25 give 0.1 on SFX1.
		menu.MusicVolSlider.value = 1f;
		menu.AmbientVolSlider.value = 0.5f;
		menu.SfxVolSlider.value = 0.25f;
		Assert.Equal (0.4f, music.volume, 4);
		Assert.Equal (0.2f, Find<AudioSource> ("BackGroundSound").volume, 4);
		Assert.Equal (0.1f, Find<AudioSource> ("SFX1").volume, 4);
	}

	[Fact]
	public void CreditsScrollUpUntilBackToHome ()
	{
		Host.Load ("MainMenu");
		MainMenu menu = Object.FindObjectOfType<MainMenu> ();
		RectTransform credits = menu.creditTextobj.GetComponent<RectTransform> ();
		// Two readings one second apart show the credits moving up; after BackToHome and one
		// frame, a second with no change shows the scroll has stopped.
		menu.creditsClick ();
		Host.Seconds (1f);
		float y = credits.anchoredPosition.y;
		Host.Seconds (1f);
		Assert.True (credits.anchoredPosition.y > y);
		menu.BackToHome ();
		Host.Frame ();
		y = credits.anchoredPosition.y;
		Host.Seconds (1f);
		Assert.Equal (y, credits.anchoredPosition.y);
	}

	[Theory]
	[InlineData ("singlePlayerClick", MainMenu.SceneMode.SinglePlayer, "SinglePlayer")]
	[InlineData ("levelBrowserClick", MainMenu.SceneMode.LevelBrowser, "LevelBrowser")]
	[InlineData ("editorClick", MainMenu.SceneMode.LevelEditor, "Loading")]
	public void MenuButtonsSetTheModeAndLoadTheirScene (string button, MainMenu.SceneMode mode, string scene)
	{
		// The target scenes are registered empty so that they can be loaded. Clearing
		// LoadLevelName first means the last assert proves that the click set it.
		Host.Scene ("SinglePlayer", () => { });
		Host.Scene ("LevelBrowser", () => { });
		Host.Load ("MainMenu");
		SceneLoading.LoadLevelName = "";
		Object.FindObjectOfType<MainMenu> ().SendMessage (button);
		Host.Frame ();
		Assert.Equal (mode, MainMenu.sc);
		Assert.Equal (scene, Application.loadedLevelName);
		// The level browser is loaded directly and is not checked here; the editor goes through
		// the Loading scene, with LevelEditor named as the scene to follow.
		if (scene != "LevelBrowser") Assert.Equal (scene == "Loading" ? "LevelEditor" : scene, SceneLoading.LoadLevelName);
	}

	[Fact]
	public void LoadingCyclesItsDotsAndThenLoadsTheNamedSceneAdditively ()
	{
		bool built = false;
		Host.Scene ("LevelEditor", () => built = true);
		SceneLoading.LoadLevelName = "LevelEditor";
		Host.Load ("Loading");
		Text dots = Find<Text> ("LoadingText");
		// At 0.3, 0.9, 2.0 and 3.0 s the text shows zero to three dots; the LevelEditor builder
		// has not run by 3.0 s but has run by 5.2 s.
		Host.Seconds (0.3f);
		Assert.Equal ("Loading", dots.text);
		Host.Seconds (0.6f);
		Assert.Equal ("Loading.", dots.text);
		Host.Seconds (1.1f);
		Assert.Equal ("Loading..", dots.text);
		Host.Seconds (1f);
		Assert.Equal ("Loading...", dots.text);
		Assert.False (built);
		Host.Seconds (2.2f);
		Assert.True (built);
		// Because LevelEditor is added to the scene, the level name stays Loading, yet the Loading
		// object itself is gone.
		Assert.Equal ("Loading", Application.loadedLevelName);
		Assert.Null (GameObject.Find ("Loading"));
	}
}
