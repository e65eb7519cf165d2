using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine with its own PlayerPrefs file and the first scenes registered.</summary>
public abstract class World : IDisposable
{
	protected readonly string prefsFile = Path.GetTempFileName ();

	protected World ()
	{
		Scenes.Setup (prefsFile);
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

	protected static T Find<T> (string name) where T : Component
	{
		GameObject go = GameObject.Find (name);
		Assert.True (go != null, name + " is not in the scene");
		return go.GetComponent<T> ();
	}
}
