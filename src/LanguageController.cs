/*
 * Loads one key/value text resource per language code when the object wakes and answers text
 * lookups for the language index held in the static LANGUAGEID. ReadLanguageFiles builds one
 * dictionary per entry of m_LanguageIDs, in the same order, so index 0 maps to the first code.
 * LoadLanguage stores keys lowercased and GetString lowercases its argument the same way, so
 * lookups ignore case. Other scripts reach the instance through the static LanguageControllerObj
 * set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;


public class LanguageController : MonoBehaviour {
	
	public List<string> m_LanguageIDs = new List<string>{ "EN", "DE" };

	/// <summary>
	/// Indexed in parallel with m_LanguageIDs; a slot whose resource is missing stays an empty
	/// dictionary, so every lookup in that language returns the placeholder.
	/// </summary>
	public IDictionary<string, string>[] m_Dictionaries;
	public static LanguageController LanguageControllerObj;
	/// <summary>
	/// Used directly as an index into m_Dictionaries, so it must stay below the number of language
	/// codes.
	/// </summary>
	public static int LANGUAGEID;

	void Awake () {
		ReadLanguageFiles ();
		LanguageControllerObj = FindObjectOfType<LanguageController> ();
	}
	
	public string GetString(string key)
	{
		string key_mod = key.ToLower();
		
		IDictionary<string, string> dictionary = m_Dictionaries[LANGUAGEID];
		
		
		if(dictionary.ContainsKey(key_mod))
		{
			return dictionary[key_mod];
		}else{
			Debug.Log(string.Format("Couldn't find key '{0}' in dictionary.", key));
			return "**unknown**";
		}
		
	}
	
	private void ReadLanguageFiles(){
		m_Dictionaries = new IDictionary<string, string>[m_LanguageIDs.Count];

		for(int i=0;i<m_LanguageIDs.Count;i++){
			m_Dictionaries[i] = new Dictionary<string, string>();
			// For the code "EN" this loads the resource at "Languages/Language_EN".
			string str_Path = "Languages/Language_"+m_LanguageIDs[i];;
			TextAsset asset = (TextAsset)Resources.Load(str_Path,typeof(TextAsset)); 
			if(asset == null){
				Debug.Log("Missing language file:"+str_Path);
				continue;
			}else{
				LoadLanguage(m_Dictionaries[i],asset);
			}
		}
	}
	
	private static void LoadLanguage(IDictionary<string, string> dict, TextAsset asset)
	{
		dict.Clear();
		
		int line_num = 1;
		using (StringReader reader = new StringReader(asset.text))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				
				// Only the first two parts are used, so "title % Hello % extra" yields key "title"
				// and value "Hello"; a line with no '%' is reported as a format error.
				string[] s = line.Trim().Split('%');
				if (s.Length > 1)
				{
					string key = s[0].Trim();
					string value = s[1].Trim();
					// Turns escape sequences such as \n written in the file into real characters.
					value = Regex.Unescape(value);
					
					if (key != null && value != null)
					{
						string key_mod = key.ToLower();
						if (dict.ContainsKey(key_mod))
						{
							Debug.LogWarning(string.Format("Duplicate key '{1}' in language file '{0}' detected.", asset.name, key));
						}
						
						// A later duplicate overwrites the earlier value.
						dict[key_mod] = value;
					}
				}else{
					Debug.LogWarning(string.Format("Format error in language file '{0}' on line {1}. Each line must be of format: key value", asset.name, line_num));
				}

				// Blank lines skip this step through continue, so the count covers only non-blank
				// lines.
				line_num++;
			}
		}
	}
		
}
