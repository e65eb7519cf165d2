/*
 * Shows one hardware slide at a time from HardwareObj, with HardwareId as the index of the visible
 * slide, and fills all slide labels with localized strings each time the menu is enabled.
 * HardwareObjActive jumps straight to a slide, while the next and back handlers step within fixed
 * groups of indices and never cross a group boundary. Every navigation path ends in
 * HardwareObjSet, which hides all slides and shows one, so HardwareId must stay a valid index into
 * HardwareObj.
 */
using UnityEngine .UI;
using UnityEngine;

public class HardwareMenu : MonoBehaviour {
	/// <summary>
	/// HardwareObjActive(16) indexes element 16 directly and the group limits go up to 16, so the
	/// array needs at least 17 entries for every slide to be reachable.
	/// </summary>
	public GameObject [] HardwareObj;
	public int HardwareId;

    public Text HardwareTitletxt;
    public Text HardwareKelvintxt;
    public Text HardwareNewtontxt;
    public Text HardwareLumentxt;
    public Text HardwareDezibletxt;
    public Text HardwareGamepadtxt;
    public Text HardwareExprimenttxt;

    public Text Kelvin1Titletxt;
    public Text Kelvin2Titletxt;
    public Text Kelvin3Titletxt;

    public Text Lumen1Titletxt;
    public Text Lumen2Titletxt;
    public Text Lumen3Titletxt;

    public Text Newton1Titletxt;
    public Text Newton2Titletxt;
    public Text Newton3Titletxt;

    public Text Dezible1Titletxt;
    public Text Dezible2Titletxt;
    public Text Dezible3Titletxt;

    public Text KelvinDatatxt1;
    public Text KelvinDatatxt2;
    public Text KelvinDatatxt3;
    public Text KelvinDatatxt4;

    public Text NewtonDatatxt1;
    public Text NewtonDatatxt2;
    public Text NewtonDatatxt3;
    public Text NewtonDatatxt4;

    public Text LumenDatatxt1;
    public Text LumenDatatxt2;
    public Text LumenDatatxt3;
    public Text LumenDatatxt4;

    public Text DezibleDatatxt1;
    public Text DezibleDatatxt2;
    public Text DezibleDatatxt3;
    public Text DezibleDatatxt4;

    public Text GamePadDatatxt;

    public Text ZenrerioDatatxt11;
    public Text ZenrerioDataText12;

    public Text IntreactionBoardDatatxt;

    public Text ExpreminetDatatxt;

   
	public Text Exprementtitletxt;

    public Text ControllerBoardHeadline;

    public Text InteractionBoardHeadline;

    /// <summary>
    /// Optional arrow buttons; HardwareObjActive checks each one for null before toggling it.
    /// </summary>
    public Transform back;
    public Transform next;
	void Start () {
	
	}

	/// <summary>
	/// Resets the index to 0 and refreshes every label on each enable. It does not call
	/// HardwareObjSet, so the slide that is visible stays as it was.
	/// </summary>
	void OnEnable(){
		HardwareId = 0;
        LanguageSet();
	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shows the slide with the given id. Slide 16 hides both arrow buttons, and any other id shows
	/// them.
	/// </summary>
	public void HardwareObjActive(int id)
	{
        HardwareId = id;
        HardwareObjSet(HardwareId);
		if (back)
		back.gameObject.SetActive (id != 16);
		if (next)
		next.gameObject.SetActive (id != 16);
	}

	/// <summary>
	/// Next stops at the last slide of each group, so the groups are 0 to 2, 3 to 5, 6 to 8, 9 to
	/// 11, 12 to 15, and 16 on its own. From 3, two presses give 4 and then 5, and a third press
	/// does nothing.
	/// </summary>
	public void HardwareObjNextbtn(){
		if (HardwareId == 2 || HardwareId == 5 || HardwareId == 8 || HardwareId == 11 || HardwareId == 15 || HardwareId == 16)
			return; 
		HardwareId ++;
		// Wraps to the first slide if the increment passes the end of the array.
		if (HardwareId > HardwareObj.Length - 1)
			HardwareId = 0;
		HardwareObjSet (HardwareId);
	}

	/// <summary>
	/// Back stops at the first slide of each group (0, 3, 6, 9, 12) and at 16, matching
	/// HardwareObjNextbtn. From 14, back gives 13 and then 12, and then the index stays there.
	/// </summary>
	public void HardwareObjBackbtn(){
		if (HardwareId == 3 || HardwareId == 6 || HardwareId == 9 || HardwareId == 12 || HardwareId == 16 || HardwareId == 0)
			return; 
		HardwareId --;
		if (HardwareId < 0)
			HardwareId = HardwareObj.Length-1;
		HardwareObjSet (HardwareId);
	}

    /// <summary>
    /// Deactivates every slide before activating the one at id, so only that one is left active.
    /// The id must lie between 0 and Length - 1, and every element must be assigned.
    /// </summary>
    void HardwareObjSet(int id)
    {
        for (int i = 0; i < HardwareObj.Length; i++)
        {
            HardwareObj[i].SetActive(false);
        }
        HardwareObj[id].SetActive(true);
    }

    /// <summary>
    /// Fills every label from LanguageController.LanguageControllerObj.GetString; each Text field
    /// must be assigned in the Inspector or setting its text fails.
    /// </summary>
    void LanguageSet()
    {
        Kelvin1Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Kelvin_13");
        Kelvin2Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Kelvin_23");
        Kelvin3Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Kelvin_33");

        Lumen1Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Lumen_13");
        Lumen2Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Lumen_23");
        Lumen3Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Lumen_33");

        Newton1Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Newton_13");
        Newton2Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Newton_23");
        Newton3Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Newton_33");

        Dezible1Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Dezibel_13");
        Dezible2Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Dezibel_23");
        Dezible3Titletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Dezibel_33");

        KelvinDatatxt1.text = LanguageController.LanguageControllerObj.GetString("hw_bots_kelvin_t1");
        KelvinDatatxt2.text = LanguageController.LanguageControllerObj.GetString("hw_bots_kelvin_t2");
        KelvinDatatxt3.text = LanguageController.LanguageControllerObj.GetString("hw_bots_kelvin_t3");
        KelvinDatatxt4.text = LanguageController.LanguageControllerObj.GetString("hw_bots_kelvin_t4");

        NewtonDatatxt1.text = LanguageController.LanguageControllerObj.GetString("hw_bots_newton_t1");
        NewtonDatatxt2.text = LanguageController.LanguageControllerObj.GetString("hw_bots_newton_t2");
        NewtonDatatxt3.text = LanguageController.LanguageControllerObj.GetString("hw_bots_newton_t3");
        NewtonDatatxt4.text = LanguageController.LanguageControllerObj.GetString("hw_bots_newton_t4");

        LumenDatatxt1.text = LanguageController.LanguageControllerObj.GetString("hw_bots_lumen_t1");
        LumenDatatxt2.text = LanguageController.LanguageControllerObj.GetString("hw_bots_lumen_t2");
        LumenDatatxt3.text = LanguageController.LanguageControllerObj.GetString("hw_bots_lumen_t3");
        LumenDatatxt4.text = LanguageController.LanguageControllerObj.GetString("hw_bots_lumen_t4");

        DezibleDatatxt1.text = LanguageController.LanguageControllerObj.GetString("hw_bots_dezibel_t1");
        DezibleDatatxt2.text = LanguageController.LanguageControllerObj.GetString("hw_bots_dezibel_t2");
        DezibleDatatxt3.text = LanguageController.LanguageControllerObj.GetString("hw_bots_dezibel_t3");
        DezibleDatatxt4.text = LanguageController.LanguageControllerObj.GetString("hw_bots_dezibel_t4");

        GamePadDatatxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_GamePad");

        ZenrerioDatatxt11.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Zenrerio_12");
        ZenrerioDataText12.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Zenrerio_22");

        IntreactionBoardDatatxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_InteractionBoard_1");

        ExpreminetDatatxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_Experimentierkasten");

        ControllerBoardHeadline.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_ControllerBoard_Headline_1");

        InteractionBoardHeadline.text = LanguageController.LanguageControllerObj.GetString("Hardware_Slide_InteractionBoard_Headline_1");

        HardwareTitletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_Headline");
        HardwareKelvintxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_Kelvin");
        HardwareNewtontxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_Newton");
        HardwareLumentxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_Lumen");
        HardwareDezibletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_Dezibel");
        HardwareGamepadtxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_ControllerBoard");
        HardwareExprimenttxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_InteractionBoard");

        // Reads the same key as HardwareExprimenttxt, so both labels always show the same string.
        Exprementtitletxt.text = LanguageController.LanguageControllerObj.GetString("Hardware_Overview_InteractionBoard");
    }
}
