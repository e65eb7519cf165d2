/*
 * Builds a serializable description of the current level from the objects under the "Platforms"
 * scene object, writes it as JSON to a local text file and sends it to Backend. The level header
 * comes from static fields (levelname, levelsize, levelact, miniGameDifficultyeditor) plus the
 * instance field levelid. LevelDataSave and LevelDataget are coroutines, so they must be started
 * with StartCoroutine. LevelRead returns the locally saved file for level id 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
using System.IO;
using Random = UnityEngine.Random;
using ParseX;

public class LevelEditor : MonoBehaviour
{
    /// <summary>
    /// Saved level shape: header values plus one entry per placed object; the empty constructor
    /// allows filling by property, as LevelDataSave does.
    /// </summary>
    public class LevelEditorObj
    {
        public int LevelId { get; set; }
        public string LevelName { get; set; }
        public DateTime Date { get; set; }
        
        public string LevelSize { get; set; }
        public string LevelAct { get; set; }
        public int MiniGameDifficulty { get; set; } 
        
        public List<ObjectDetailsClone> ObjectDetails { get; set; }

        public LevelEditorObj()
        {

        }
        public LevelEditorObj(int _LevelId, string _LevelName, DateTime _Date,string _LevelSize, string _LevelAct,int _MiniGameDifficulty, List<ObjectDetailsClone> _ObjectDetails)
        {
            LevelId = _LevelId;
            LevelName = _LevelName;
            Date = _Date;
            LevelSize = _LevelSize;
            LevelAct = _LevelAct;
            MiniGameDifficulty = _MiniGameDifficulty; 
            ObjectDetails = _ObjectDetails;
        }

    }
    /// <summary>
    /// One placed object: the stored name, the scene tag and its grid cell as returned by
    /// MoveObj.Getarrayindex.
    /// </summary>
    public class ObjectDetailsClone
    {

        public string ObjectName { get; set; }
        public string ObjectTag { get; set; }
        public int X { get; set; }

        public int Y { get; set; }

        public ObjectDetailsClone()
        {
            
        }
        public ObjectDetailsClone(string _ObjectName, string _ObjectTag, int _X, int _Y)
        {
            ObjectName = _ObjectName;
            ObjectTag = _ObjectTag;
            X = _X;
            Y = _Y;
        }
    }

    public static LevelEditorObj LevelObj;
    [HideInInspector] 
    public string leveldata;
    public static string levelsize;
    public static string levelact;
    public static string levelname;
    [HideInInspector]
    public int levelid = 1;
    [HideInInspector]
    public string leveldataparse;
    public static int miniGameDifficultyeditor;

    /// <summary>
    /// True only for carrier-data or local-network reachability; NotReachable gives false.
    /// </summary>
    public static bool IsInternetConnection()
    {

        var isconnection = false;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            isconnection = true;
        }

        return isconnection;
    }

    /// <summary>
    /// The testData folder sits one level above Application.dataPath; the trailing slash lets
    /// callers append a file name directly.
    /// </summary>
    private string Path()
    {


        return Application.dataPath + "/../" + "testData/";
    }
    
    /// <summary>
    /// Collects the level, writes it to disk, then sends it and waits for the backend reply before
    /// the coroutine ends.
    /// </summary>
    public IEnumerator LevelDataSave()
    {
        string datasave = null;

        GameObject.Find("DataText").GetComponent<Text>().text = "Enter Saving..";
        LevelEditorObj LevelTest = new LevelEditorObj();

           
        LevelTest.LevelId = levelid;
        LevelTest.LevelName = levelname;
        LevelTest.LevelSize = levelsize;
        LevelTest.LevelAct = levelact;
        LevelTest.MiniGameDifficulty = miniGameDifficultyeditor;
        LevelTest.Date = DateTime.Today;
        LevelTest.ObjectDetails = new List<ObjectDetailsClone>();
                
        // GetComponentsInChildren includes the Platforms transform itself; only transforms
        // carrying ObjectManager are recorded, so containers are skipped.
        foreach (var obj in GameObject.Find("Platforms").GetComponentsInChildren<Transform>())
        {
            if (obj.GetComponent<ObjectManager>())
            {
                string nameobj;
                // Code monsters are stored by their currcodemonster value instead of the shared
                // type name, so the saved entry keeps which monster was placed.
                if (obj.GetComponent<ObjectManager>().ObjType.ToString() == "CodeMonsters")
                {
                    nameobj = obj.GetComponent<ObjectManager>().currcodemonster.ToString();
                }
                else
                {
                    nameobj = obj.GetComponent<ObjectManager>().ObjType.ToString();
                }
                LevelTest.ObjectDetails.Add(new ObjectDetailsClone(nameobj, obj.tag, MoveObj.Getarrayindex(obj.gameObject).X, MoveObj.Getarrayindex(obj.gameObject).Y));
            }
        }

        leveldata = JsonWriter.Serialize(LevelTest);

        GameObject.Find("DataText").GetComponent<Text>().text = "Enter Saving2.....";
        print("Saved.");
        if (!Directory.Exists(Path()))
        {
            Directory.CreateDirectory(Path());
        }

        // The file is named by levelid, e.g. levelid 1 gives testData/1.txt; an existing file is
        // overwritten.
        StreamWriter sw = new StreamWriter(Path() + levelid + ".txt");
        sw.Write(leveldata);
        sw.Close();


		Dictionary<string,string> metaData=new Dictionary<string, string>();


		metaData["creator"] = "Jane Doe";
		metaData["device"] = SystemInfo.deviceUniqueIdentifier;


		// The callback stores the reply in datasave, which the loop below polls.
		Backend.SaveLevel(levelname, levelact, levelsize, leveldata,
			(data =>
			{
				datasave = data;
			}), metaData);
		  
        // Yields one frame per pass until the callback sets a non-null value; if no non-null reply
        // arrives, the coroutine never ends.
        while (datasave == null)
        {
            GameObject.Find("DataText").GetComponent<Text>().text = "Saving..";
            yield return null;
        }

    }


    /// <summary>
    /// Starts the load and yields once without waiting for the callback, so callers must check
    /// leveldataparse rather than rely on the coroutine finishing.
    /// </summary>
    public IEnumerator LevelDataget(string Id)
    {
		Backend.LoadLevel(Id, (data, md) =>
		{
			leveldataparse = data;
		});


		yield return null;
    }


    /// <summary>
    /// Resets levelid to 1 before reading, so it always reads testData/1.txt; a missing file makes
    /// StreamReader throw.
    /// </summary>
    public string LevelRead()
    {
        levelid = 1;
        var readData = new StreamReader(Path() + levelid + ".txt");
        var dataResult = readData.ReadToEnd();
        readData.Close();
        return dataResult;
    }

}
