using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine with its own PlayerPrefs file and the first scenes registered.</summary>
public abstract class World : IDisposable
{
	protected readonly string prefsFile = Path.GetTempFileName ();

	protected World ()
	{
		Scenes.Setup (prefsFile);
		// The game keeps these in statics: each test starts from their values on a fresh start of the app.
		LanguageController.LANGUAGEID = 0;
		MainMenu.sc = default(MainMenu.SceneMode);
		LevelEditorManager.levelact = default(LevelEditorManager.LevelAct);
		LevelEditorManager.miniGameDifficulty = default(LevelEditorManager.MiniGameDifficulty);
		LevelManager.levels = default(LevelManager.Level);
		CodeMonsterManager.CodeMonsterTypeList.Clear ();
		MiniGameUI1.MiniGameEnble = MiniGameUI1.MiniGameDone = MiniGameUI1.IsCompile = false;
		playerMovement.isGameOver = playerMovement.isGameWon = false;
		playerMovement.currPlayer = default(playerMovement.playerType);
		playerMovement.currMainChracter = default(playerMovement.MainCharacter);
		playerMovement.inputHorizontal = 0f;
		SceneLoading.LoadLevelName = null;
		LevelEditor.levelname = LevelEditor.levelsize = LevelEditor.levelact = null;
		LevelEditor.miniGameDifficultyeditor = 0;
		LevelBrowserUI.LevelDataParse = LevelBrowserUI.LevelId = null;
		LevelBrowserUI.levelMetaData = null;
	}

	public virtual void Dispose ()
	{
		File.Delete (prefsFile);
	}

	/// <summary>Runs frames until done holds (the HTTP calls run on worker threads).</summary>
	protected static void Until (Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew ();
		while (!done ()) {
			Assert.True (watch.Elapsed.TotalSeconds < 20, "timed out");
			Host.Frame ();
			Thread.Sleep (2);
		}
	}

	/// <summary>A new object under parent, active in itself (it wakes with its parent).</summary>
	protected static GameObject Child (string name, Transform parent, params Type[] types)
	{
		GameObject go = Host.Create (name, parent, types);
		go.SetActive (true);
		return go;
	}

	/// <summary>A UI object holding a T, active in itself unless asked otherwise.</summary>
	protected static T Ui<T> (string name, Transform parent, bool active = true) where T : Component
	{
		T c = Scenes.Add<T> (name, parent);
		c.gameObject.SetActive (active);
		return c;
	}

	/// <summary>A UI object with an image and a text, and a text child (GetChild(0)).</summary>
	protected static GameObject Panel (string name, Transform parent, bool active)
	{
		GameObject go = Host.Create (name, parent, typeof(RectTransform), typeof(Image), typeof(Text));
		Host.Create ("Label", go.transform, typeof(RectTransform), typeof(Text)).SetActive (true);
		go.SetActive (active);
		return go;
	}

	/// <summary>Fills the serialized fields that the scene leaves empty with blank UI objects named as
	/// the field, as the scene file would; the objects named in hidden start inactive.</summary>
	protected static void Wire (Component target, Transform parent, params string[] hidden)
	{
		foreach (FieldInfo f in target.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type t = f.FieldType;
			if (f.GetValue (target) != null || f.IsDefined (typeof(HideInInspector))) continue;
			if (t == typeof(GameObject)) f.SetValue (target, Panel (f.Name, parent, !hidden.Contains (f.Name)));
			else if (t == typeof(GameObject[])) f.SetValue (target, new[] { Panel (f.Name + "0", parent, true), Panel (f.Name + "1", parent, true) });
			else if (t == typeof(Sprite)) f.SetValue (target, new Sprite { name = f.Name });
			else if (typeof(Component).IsAssignableFrom (t)) {
				GameObject go = Panel (f.Name, parent, true);
				f.SetValue (target, go.GetComponent (t) ?? go.AddComponent (t));
			}
		}
	}

	protected static T Find<T> (string name) where T : Component
	{
		GameObject go = GameObject.Find (name);
		Assert.True (go != null, name + " is not in the scene");
		return go.GetComponent<T> ();
	}
}
