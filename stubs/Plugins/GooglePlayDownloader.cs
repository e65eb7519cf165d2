// A plain stand-in for a store service: the store's expansion-file (OBB) downloader plug-in
// (GooglePlayDownloader), written for this project from what its caller src/OBBDownloader.cs uses.
// Nothing is downloaded: the host (start/, tests) says whether the game runs on Android
// (OnAndroid) and which folder is the expansion-file folder (ExpansionFilePath; null: external
// storage is not available), reads how often the game asked for a fetch (FetchCount) and then puts
// the file into that folder itself. An expansion file is any file "main.*.obb" / "patch.*.obb" in
// that folder (the store names them "main.<version>.<package>.obb"). Reset() restores the defaults.
using System;
using System.IO;

public class GooglePlayDownloader
{
	// ---- host side ----

	/// <summary>What RunningOnAndroid() answers. Default true.</summary>
	public static bool OnAndroid = true;

	/// <summary>The expansion-file folder; null means external storage is not available. Default null.</summary>
	public static string ExpansionFilePath;

	/// <summary>How many times the game asked for the expansion files to be fetched.</summary>
	public static int FetchCount { get; private set; }

	public static void Reset ()
	{
		OnAndroid = true;
		ExpansionFilePath = null;
		FetchCount = 0;
	}

	// ---- what the game calls ----

	public static bool RunningOnAndroid ()
	{
		return OnAndroid;
	}

	public static string GetExpansionFilePath ()
	{
		return ExpansionFilePath;
	}

	/// <summary>The path of the main expansion file in that folder, or null if it is not there.</summary>
	public static string GetMainOBBPath (string expansionFilePath)
	{
		return Find (expansionFilePath, "main.");
	}

	/// <summary>The path of the patch expansion file in that folder, or null if it is not there.</summary>
	public static string GetPatchOBBPath (string expansionFilePath)
	{
		return Find (expansionFilePath, "patch.");
	}

	public static void FetchOBB ()
	{
		FetchCount++;
	}

	// ---- inside ----

	static string Find (string folder, string prefix)
	{
		if (string.IsNullOrEmpty (folder) || !Directory.Exists (folder))
			return null;
		string[] files = Directory.GetFiles (folder, prefix + "*.obb");
		Array.Sort (files, StringComparer.Ordinal);
		foreach (string path in files) {
			string name = Path.GetFileName (path);
			if (name.StartsWith (prefix, StringComparison.Ordinal) && name.EndsWith (".obb", StringComparison.Ordinal))
				return path;
		}
		return null;
	}
}
