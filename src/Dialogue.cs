/*
 * Each time the component is enabled, loads a character-specific JSON dialogue file from Resources
 * and parses it with JsonFx into the static DialogAlldata tree. The static DialogDataDisplay then
 * searches that tree by dialog id. Because the data is static, the most recent enable decides
 * which character's dialogue every caller sees.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class Dialogue : MonoBehaviour
{
    private TextAsset Dialogtext;

    public static DialogAllData DialogAlldata;

    /// <summary>
    /// Mirrors the JSON layout: a dialogdata array of entries, each with a systemid and a
    /// dialoginfo list whose items carry role, row, EN and DE; JsonFx fills the properties by name.
    /// </summary>
    public class DialogAllData
    {
        public List<Dialogdata> dialogdata { get; set; }
    }
    public class Dialogdata
    {
        public string systemid { get; set; }
        public List<Dialoginfo> dialoginfo { get; set; }
    }
    public class Dialoginfo
    {
        public string role { get; set; }
        public int row { get; set; }
        public string EN { get; set; }
        public string DE { get; set; }
    }

	void Start () {

    }
	
	void OnEnable () {
	    
        if (playerMovement.currMainChracter == playerMovement.MainCharacter.Lily)
        {
            Dialogtext = Resources.Load("Dialog/Dialogues_lilly") as TextAsset;
        }
        else if (playerMovement.currMainChracter == playerMovement.MainCharacter.Max)
        {
            Dialogtext = Resources.Load("Dialog/Dialogues_max") as TextAsset;
        }
        DialogReader(Dialogtext);
	}

    void DialogReader(TextAsset _Dialogtext)
    {
       DialogAlldata = JsonReader.Deserialize<DialogAllData>(_Dialogtext.text);
       print("DialogAlldata read.");
    }


    public static List<Dialoginfo> DialogDataDisplay(string DialogId)
    {
        if (DialogAlldata == null)
        {
            print("DialogAlldata is null!");
        }

        if (DialogAlldata.dialogdata == null)
        {
            print("DialogAlldata.dialogdata is null!");
        }

        print("Dialog Id " + DialogId + ". AllData has " + DialogAlldata.dialogdata.Count);

        // Finds the first entry whose systemid equals DialogId exactly, case-sensitive, and
        // returns its list of lines.
        return DialogAlldata.dialogdata.Find(x => x.systemid == DialogId).dialoginfo;
    }

}
