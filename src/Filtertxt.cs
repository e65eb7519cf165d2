/*
 * At Start, reads a word list from the Resources text asset Filter/ProfanityFilter, one entry per
 * line, stored in upper case. CheckwordAvailable reports whether a given text contains any entry.
 * If the asset is missing, the list stays empty and every check returns false.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class Filtertxt : MonoBehaviour {

    [HideInInspector]
    private List<string> filtertext;
	
	// Use this for initialization
	void Start () {
        filtertext = new List<string>();
        ReadFilterFile();
	}
	
    private void ReadFilterFile()
    {
        string filename = "Filter/ProfanityFilter";
        TextAsset text = (TextAsset)Resources.Load(filename, typeof(TextAsset));


        if (text == null)
        {
          
            Debug.Log("Missing filter file:" + filename);
            return;
        }

  
        LoadFilterFile(text);
    }

    private void LoadFilterFile(TextAsset textasset)
    {
        using (StringReader reader = new StringReader(textasset.text))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                filtertext.Add(line.ToUpper());
            }
        }
    }

    public bool CheckwordAvailable(string txtdata)
    {
        // Matching is a case-insensitive substring search, so an entry BAD makes "Badge" return
        // true.
        if (filtertext.Any(s => txtdata.ToUpper().Contains(s)))
        {
            return true;
        }
        
        return false;
    }
}
