/*
 * Shows the online level browser. On start it checks connectivity, fetches level summaries from
 * Backend while animating a loading label, and then builds one button row per level under the Data
 * object. The sort buttons reorder the cached list and rebuild the rows. Clicking a row fills the
 * shared detail popup, and its Yes button downloads that level's data. The data is stored in
 * static fields, which survive the scene change, and then the LevelLoad scene is loaded. The
 * only-own toggle refetches the list filtered by this device's identifier.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using ParseX;

using System;

using JsonFx.Json;


public class LevelBrowserUI : MonoBehaviour
{

    public GameObject Loading;
    public GameObject LevelBrowserUIObj;
    public GameObject LevelBrowserPopup;
    public GameObject LoadingText;
    public GameObject IntenectionConnectionPopup;
    /// <summary>
    /// Stays null until the first Backend callback arrives; LevelListLoad waits on that null. Row
    /// indices and popup ids are positions in this list.
    /// </summary>
    List<LevelData> Levellist;
    GameObject DataObj;

    GameObject LevelDataObj;
    public GameObject LevelDatashow;
    public Sprite Rating_y;
    public Sprite Rating_n;

    public Sprite Act1_s;
    public Sprite Act2_s;
    public Sprite Act3_s;

    /// <summary>
    /// Raw level data from the last download. It is static so it outlives the switch to the
    /// LevelLoad scene. It is nulled at start so that LevelReadData's wait loop has something to
    /// wait on.
    /// </summary>
    public static string LevelDataParse;

    /// <summary>
    /// Id of the level that was actually loaded. It is set only after its data has arrived.
    /// </summary>
    public static string LevelId;
    public Text Loadingtxt;
    public Text Titletxt;
    public Text Nametxt;
    public Text Datetxt;
    public Text Ratingtxt;
    public Text Createdtxt;
    public Text InternetConnectiontxt;
    public Text OnlyOwntxt;


    public Toggle onlyOwn;
    public Image onlyOwnImage;

    public static Dictionary<string, string> levelMetaData;

    /// <summary>
    /// One backend level: its id plus string details such as name, createdAt, rating, creator, type
    /// and size.
    /// </summary>
    public class LevelData
    {
        public string LevelId;
        public Dictionary<string, string> LevelDetails;

        public LevelData(string _LevelId, Dictionary<string, string> _LevelDetails)
        {
            LevelId = _LevelId;
            LevelDetails = _LevelDetails;
        }
    }

    /// <summary>
    /// Sorts by name in ascending order. A level without a name key makes the dictionary indexer
    /// throw.
    /// </summary>
    public int sortbyname(LevelData leveldata1, LevelData leveldata2)
    {
        return string.Compare(leveldata1.LevelDetails["name"], leveldata2.LevelDetails["name"]);
    }

    /// <summary>
    /// Negating the comparison puts the newest date first. DateTime.Parse throws if createdAt
    /// cannot be parsed.
    /// </summary>
    public int sortbydate(LevelData leveldata1, LevelData leveldata2)
    {
        return -1 * DateTime.Parse(leveldata1.LevelDetails["createdAt"]).CompareTo(DateTime.Parse(leveldata2.LevelDetails["createdAt"]));
    }

    /// <summary>
    /// Subtracts the first rating from the second, which gives descending order: ratings 4 and 2
    /// return 2 - 4 = -2, so the 4 comes first.
    /// </summary>
    public int sortbyrating(LevelData leveldata1, LevelData leveldata2)
    {
        return int.Parse(leveldata2.LevelDetails["rating"]) - int.Parse(leveldata1.LevelDetails["rating"]);
    }

    public void sortrating()
    {
        Levellist.Sort(sortbyrating);
        ListFill();
    }

    public void sortname()
    {
        Levellist.Sort(sortbyname);
        ListFill();
    }

    public void sortdate()
    {
        Levellist.Sort(sortbydate);
        ListFill();
    }


    void Awake() { }

    /// <summary>
    /// Stopping every coroutine on re-enable ends any loading-text loop or pending load left from
    /// an earlier visit before the loading overlay is shown again.
    /// </summary>
    void OnEnable()
    {
        StopAllCoroutines();
        LanguageSet();
        Loading.SetActive(true);
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        SoundManager.soundManagerObject.playMainMenuBackGround();

        if (LevelEditor.IsInternetConnection())
        {
            Debug.Log("Comming fot teset");
            // Clearing both statics before any fetch means a later LevelReadData waits for fresh
            // data and not for a value left from a previous download.
            LevelDataParse = null;
            LevelId = null;
            StartCoroutine("textchnage");
            yield return new WaitForEndOfFrame();
            // Waits until the level list has arrived. Only then is the browser shown, the dot
            // animation stopped and the rows built.
            yield return StartCoroutine("LevelListLoad");
            Debug.Log("wait data load");
            LevelBrowserUIObj.SetActive(true);
            StopCoroutine("textchnage");

            Loading.SetActive(false);
            // The scrollbar is reset 0.1 seconds later. By then ListFill, which runs in this same
            // frame after the coroutine's first yield, has built the rows.
            StartCoroutine("SetScorllBarSize");

            DataObj = GameObject.Find("Data");
            ListFill();
        }
        else
        {
            Loading.SetActive(false);
            IntenectionConnectionPopup.SetActive(true);
        }
        LanguageSet();

    }

    /// <summary>
    /// Cycles the loading label through 0 to 3 trailing dots, with pauses of 0.4, 0.8, 1.2 and 1.6
    /// seconds after the four updates and 0.1 seconds before the first. One round takes about 4.1
    /// seconds.
    /// </summary>
    IEnumerator textchnage()
    {
        yield return new WaitForSeconds(0.1f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") + string.Empty;
        yield return new WaitForSeconds(0.4f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") + ".";
        yield return new WaitForSeconds(0.8f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") + "..";
        yield return new WaitForSeconds(1.2f);
        LoadingText.GetComponent<Text>().text = LanguageController.LanguageControllerObj.GetString("Loading_Screen") + "...";
        yield return new WaitForSeconds(1.6f);
        // Restarts itself by name, so StopCoroutine("textchnage") in Start is what ends the loop.
        StartCoroutine("textchnage");
    }

    IEnumerator SetScorllBarSize()
    {
        yield return new WaitForSeconds(0.1f);
        GameObject.Find("LevelBrowserScrollbar").GetComponent<Scrollbar>().size = 0;
    }


    /// <summary>
    /// Builds the optional device filter, asks Backend for levels and polls each frame until the
    /// callback assigns Levellist. The callback result is keyed by level id.
    /// </summary>
    IEnumerator LevelListLoad()
    {

        var filter = new Dictionary<string, string>();
        if (onlyOwn != null && onlyOwn.isOn)
        {
            filter["device"] = SystemInfo.deviceUniqueIdentifier;
        }

        Backend.GetLevels(filter, levels =>
        {
            Levellist = new List<LevelData>();
            foreach (var id in levels.Keys)
            {
                Levellist.Add(new LevelData(id, levels[id]));
            }
        });
        while (Levellist == null)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Shows the toggle's image only while the toggle is on, then refetches the list with or
    /// without the device filter.
    /// </summary>
    public void OwnToggleSwitch()
    {
        if (onlyOwnImage != null)
            onlyOwnImage.gameObject.SetActive(onlyOwn.isOn);
        StartCoroutine("updateLevelList");
    }

    /// <summary>
    /// Uses a local done-flag rather than Levellist == null, because Levellist is already filled by
    /// the first load. The rows are rebuilt only after the callback has replaced the list.
    /// </summary>
    IEnumerator updateLevelList()
    {

        bool updated = false;
        var filter = new Dictionary<string, string>();
        if (onlyOwn != null && onlyOwn.isOn)
        {
            filter["device"] = SystemInfo.deviceUniqueIdentifier;
        }

        Backend.GetLevels(filter, levels =>
        {
            Levellist = new List<LevelData>();
            foreach (var id in levels.Keys)
            {
                Levellist.Add(new LevelData(id, levels[id]));
            }
            updated = true;
        });
        while (!updated)
        {
            yield return null;
        }

        ListFill();

    }

    /// <summary>
    /// Destroys every existing row, then creates one row per list entry in the current list order,
    /// setting its name, date and filled stars.
    /// </summary>
    public void ListFill()
    {
        // GetComponentsInChildren also returns DataObj's own transform, so it is skipped to keep
        // the container.
        foreach (Transform child in DataObj.GetComponentsInChildren<Transform>())
        {
            if (child != DataObj.transform)
            {
                Destroy(child.gameObject);
            }
        }
        for (int i = 0; i < Levellist.Count; i++)
        {
            LevelDataObj = Instantiate(LevelDatashow) as GameObject;
            for (var j = 0; j < Levellist[i].LevelDetails.Count; j++)
            {
                if (Levellist[i].LevelDetails.Keys.ElementAt(j).ToString() == "name")
                {
                    LevelDataObj.transform.FindChild("Level_Name").GetComponent<Text>().text = Levellist[i].LevelDetails.Values.ElementAt(j).ToString();
                }
                if (Levellist[i].LevelDetails.Keys.ElementAt(j).ToString() == "createdAt")
                {
                    LevelDataObj.transform.FindChild("Level_Date").GetComponent<Text>().text = System.Convert.ToDateTime(Levellist[i].LevelDetails.Values.ElementAt(j).ToString()).ToString("dd/MM/yyyy");
                }
                if (Levellist[i].LevelDetails.Keys.ElementAt(j).ToString() == "rating")
                {
                    int ratingnum = -1;
                    // A failed parse sets ratingnum to 0. With a rating of 3, stars 0 to 2 get
                    // Rating_y. Stars that are not filled keep the prefab's sprite, and values
                    // above 5 fill all five.
                    int.TryParse(Levellist[i].LevelDetails.Values.ElementAt(j).ToString(), out ratingnum);
                    for (var k = 0; k < 5; k++)
                    {
                        if (ratingnum > k)
                        {
                            LevelDataObj.transform.FindChild("Ratings").GetChild(k).GetComponent<Image>().sprite = Rating_y;
                        }
                    }
                }
            }
            AddListener(LevelDataObj.GetComponent<Button>(), i);
            LevelDataObj.transform.SetParent(DataObj.transform, false);
        }
        // Each row is 55 units tall: 20 levels give a container height of 1100 and an anchored y
        // of -550, which keeps the top edge in place.
        DataObj.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -((Levellist.Count) * 55f) / 2f);
        DataObj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (Levellist.Count) * 55);

        // Scrolling is switched off below 12 rows.
        if (Levellist.Count < 12)
        {
            DataObj.GetComponentInParent<ScrollRect>().enabled = false;
        }
        else
        {
            DataObj.GetComponentInParent<ScrollRect>().enabled = true;
        }
    }

    /// <summary>
    /// The index goes through a method parameter so that each lambda captures its own copy rather
    /// than the shared loop variable.
    /// </summary>
    void AddListener(Button b, int value)
    {
        b.onClick.AddListener(() =>
          LevelDataObjButton(value)
          );
    }


    void LevelDataObjButton(int Id)
    {
        LevelBrowserPopUpOpen(Id);
    }

    /// <summary>
    /// The same popup object is reused for every level. Stars are set both ways so that none carry
    /// over, while type and size change only for the values they recognize.
    /// </summary>
    void LevelBrowserPopUpOpen(int Id)
    {
        LevelBrowserPopup.SetActive(true);

        for (var j = 0; j < Levellist[Id].LevelDetails.Count; j++)
        {
            if (Levellist[Id].LevelDetails.Keys.ElementAt(j).ToString() == "createdAt")
            {
                LevelBrowserPopup.transform.FindChild("LevelDate").GetComponent<Text>().text = System.Convert.ToDateTime(Levellist[Id].LevelDetails.Values.ElementAt(j).ToString()).ToString("dd/MM/yyyy");

            }
            if (Levellist[Id].LevelDetails.Keys.ElementAt(j).ToString() == "creator")
            {
                LevelBrowserPopup.transform.FindChild("CreatedUser").GetComponent<Text>().text = Levellist[Id].LevelDetails.Values.ElementAt(j).ToString();

            }
            if (Levellist[Id].LevelDetails.Keys.ElementAt(j).ToString() == "name")
            {
                LevelBrowserPopup.transform.FindChild("LevelName").GetComponent<Text>().text = Levellist[Id].LevelDetails.Values.ElementAt(j).ToString();
            }
            if (Levellist[Id].LevelDetails.Keys.ElementAt(j).ToString() == "rating")
            {
                int ratingnum = -1;
                int.TryParse(Levellist[Id].LevelDetails.Values.ElementAt(j).ToString(), out ratingnum);
                for (var k = 0; k < 5; k++)
                {
                    if (ratingnum > k)
                    {
                        LevelBrowserPopup.transform.FindChild("Ratings").GetChild(k).GetComponent<Image>().sprite = Rating_y;
                    }
                    else
                    {
                        LevelBrowserPopup.transform.FindChild("Ratings").GetChild(k).GetComponent<Image>().sprite = Rating_n;
                    }
                }
            }
            if (Levellist[Id].LevelDetails.Keys.ElementAt(j).ToString() == "type")
            {

                if (Levellist[Id].LevelDetails.Values.ElementAt(j).ToString() == "Act1")
                {
                    LevelBrowserPopup.transform.FindChild("Type").GetChild(0).GetComponent<Image>().sprite = Act1_s;
                    LevelBrowserPopup.transform.FindChild("Type").GetComponentInChildren<Text>().text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Popup_Act1");
                }
                if (Levellist[Id].LevelDetails.Values.ElementAt(j).ToString() == "Act2")
                {
                    LevelBrowserPopup.transform.FindChild("Type").GetChild(0).GetComponent<Image>().sprite = Act2_s;
                    LevelBrowserPopup.transform.FindChild("Type").GetComponentInChildren<Text>().text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Popup_Act2"); ;
                }
                if (Levellist[Id].LevelDetails.Values.ElementAt(j).ToString() == "Act3")
                {
                    LevelBrowserPopup.transform.FindChild("Type").GetChild(0).GetComponent<Image>().sprite = Act3_s;
                    LevelBrowserPopup.transform.FindChild("Type").GetComponentInChildren<Text>().text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Popup_Act3"); ;
                }

            }

            if (Levellist[Id].LevelDetails.Keys.ElementAt(j).ToString() == "size")
            {

                // Size maps Small, Medium and Large to S, M and L at font sizes 80, 90 and 110.
                // Any other value leaves the previous text.
                if (Levellist[Id].LevelDetails.Values.ElementAt(j).ToString() == "Small")
                {
                    LevelBrowserPopup.transform.FindChild("Size").GetComponentInChildren<Text>().text = "S";
                    LevelBrowserPopup.transform.FindChild("Size").GetComponentInChildren<Text>().fontSize = 80;
                }
                if (Levellist[Id].LevelDetails.Values.ElementAt(j).ToString() == "Medium")
                {
                    LevelBrowserPopup.transform.FindChild("Size").GetComponentInChildren<Text>().text = "M";
                    LevelBrowserPopup.transform.FindChild("Size").GetComponentInChildren<Text>().fontSize = 90;
                }
                if (Levellist[Id].LevelDetails.Values.ElementAt(j).ToString() == "Large")
                {
                    LevelBrowserPopup.transform.FindChild("Size").GetComponentInChildren<Text>().text = "L";
                    LevelBrowserPopup.transform.FindChild("Size").GetComponentInChildren<Text>().fontSize = 110;
                }

            }

        }
        // The Yes button is bound to the level's backend id, not to its list index.
        LevelBrowserPopUpLisnter(LevelBrowserPopup.transform.FindChild("Yes").GetComponent<Button>(), Levellist[Id].LevelId);
    }

    /// <summary>
    /// Old listeners are removed first, so Yes loads only the level that was opened last rather
    /// than every level viewed before it.
    /// </summary>
    void LevelBrowserPopUpLisnter(Button b, string value)
    {
        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(() =>
            LoadLevelData(value)
            );

    }

    /// <summary>
    /// Without a connection, the loading overlay is hidden and the connection warning popup is
    /// shown.
    /// </summary>
    void LoadLevelData(string Id)
    {
        if (LevelEditor.IsInternetConnection())
        {
            StartCoroutine("Leveldataload", Id);
        }
        else
        {
            Loading.SetActive(false);
            IntenectionConnectionPopup.SetActive(true);
        }

    }

    /// <summary>
    /// The browser is hidden and the popup closed before the download. LevelId is set only once
    /// LevelReadData has finished, and then the LevelLoad scene replaces this one.
    /// </summary>
    IEnumerator Leveldataload(string Id)
    {
        Loading.SetActive(true);
        LevelBrowserUIObj.SetActive(false);
        LevelBrowserPopUpClose();
        yield return StartCoroutine("LevelReadData", Id);
        LevelId = Id;
        Debug.Log("come here ");
        Application.LoadLevel("LevelLoad");

    }

    /// <summary>
    /// Polls each frame until the Backend.LoadLevel callback stores the data. The metadata is kept
    /// in levelMetaData for the next scene.
    /// </summary>
    IEnumerator LevelReadData(string Id)
    {
        Backend.LoadLevel(Id, (data, metadata) =>
        {
            LevelDataParse = data;
            levelMetaData = metadata;
            Debug.Log("Parse==>" + LevelDataParse);
        });

        while (LevelDataParse == null)
        {
            yield return null;
        }

    }

    public void LevelBrowserPopUpClose()
    {
        LevelBrowserPopup.SetActive(false);
    }

    public void BackButton()
    {
        Application.LoadLevel("MainMenu");
    }

    void LanguageSet()
    {
        Loadingtxt.text = LanguageController.LanguageControllerObj.GetString("Loading_Screen");
        Titletxt.text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Headline");
        Nametxt.text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Name");
        Datetxt.text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Date");
        Ratingtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Rating");
        Createdtxt.text = LanguageController.LanguageControllerObj.GetString("Level_Browser_Popup_Created");
        InternetConnectiontxt.text = LanguageController.LanguageControllerObj.GetString("Warning_Internet_Connection");
        OnlyOwntxt.text = LanguageController.LanguageControllerObj.GetString("Level_Browser_OnlyOwn");
    }

}
