/*
 * Drives the start menu: a combined character and level selection panel slides sideways, and the
 * chosen toggle sets the static playerMovement.currMainChracter. LevelSet then activates gameplay,
 * prepares the player and instantiates one of three level prefabs. Objects are located by name
 * with GameObject.Find, which only returns active objects, so each named object must be active
 * when it is looked up. The order of steps in LevelSet therefore matters.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class GamePlayUI : MonoBehaviour {

    public GameObject LevelAndChracterSelection;
    public GameObject gameplay;
	void Start () 
	{
		LevelAndChracterSelection.SetActive (true);
	}
	
	public void CharacterSelectionNextButton()
	{
        CharacterSelectionAndLevelSelectionMenu(false);
	}

	public void LevelSelectionBackButton()
	{
        CharacterSelectionAndLevelSelectionMenu(true);
	}

    /// <summary>
    /// Animates the panel's anchored x by 1900 units over 0.5 seconds, to the right when back is
    /// true and to the left otherwise. iTween passes each interpolated value to the callback, which
    /// keeps y unchanged. When the tween ends, iTween calls CharacterSelecteion by name on this
    /// object, so the character is read again after either direction.
    /// </summary>
    void CharacterSelectionAndLevelSelectionMenu(bool back)
    {
        GameObject go = GameObject.Find("Level And Chracter Selection");
        RectTransform rect = go.GetComponent<RectTransform>();

        iTween.ValueTo(go,
            iTween.Hash("from", rect.anchoredPosition.x,
                "to", back == true ? rect.anchoredPosition.x + 1900f : rect.anchoredPosition.x - 1900f,
                "time", 0.5f,
                "onupdate", (Action<object>)((val) =>
                {
                    rect.anchoredPosition = new Vector2((float)val, rect.anchoredPosition.y);
                }),
                "oncomplete", "CharacterSelecteion",
                "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Checks every active toggle in the CharacterSelection group. A name containing Max selects
    /// Max before Lily is tested, a name containing Lily selects Lily, and with no match the
    /// current character is left unchanged.
    /// </summary>
    void CharacterSelecteion()
    {
        var toggles = GameObject.Find("CharacterSelection").GetComponent<ToggleGroup>().ActiveToggles();
        foreach (var toggle in toggles)
        {
            if (toggle.isOn)
            {
                if (toggle.name.ToString().Contains("Max"))
                {
                    playerMovement.currMainChracter = playerMovement.MainCharacter.Max;
                }
                else if (toggle.name.ToString().Contains("Lily"))
                {
                    playerMovement.currMainChracter = playerMovement.MainCharacter.Lily;
                }
            }
        }

    }

    public void LevelSet(int no)
    {
		gameplay.SetActive (true);
		// MainCharacterSet runs before the selection panel is hidden and before the level loads,
		// using the character chosen by CharacterSelecteion.
		GameObject.Find ("Player").GetComponent<playerMovement> ().MainCharacterSet ();
        this.LevelLoad(no.ToString());
        GameObject.Find("Level And Chracter Selection").SetActive(false);
        GameObject.Find("UICamera2").GetComponent<Camera>().enabled = false;
        // After the level is loaded, hides the intro object of the chosen character and the player
        // model of the other one.
        if (playerMovement.currMainChracter == playerMovement.MainCharacter.Max)
        {
            GameObject.Find("Max_in").SetActive(false);
            GameObject.Find("01_PlayerLily_new").SetActive(false);
        }
        else if (playerMovement.currMainChracter == playerMovement.MainCharacter.Lily)
        {
            GameObject.Find("Lily_in").SetActive(false);
            GameObject.Find("01_PlayerMax_new").SetActive(false);
        }
    }

   /// <summary>
   /// Only the first character of levelno is checked, so LevelSet(1) and LevelSet(12) both load
   /// Level_1, and a first character other than 1, 2 or 3 loads nothing. Each branch passes the
   /// level number to floorTextureRandomization on the main camera and enables the layerManager on
   /// the instance's frontGrass Manager child.
   /// </summary>
   void LevelLoad(string levelno)
   {
       GameObject go;
       if (levelno[0] == '1')
       {
           go = Resources.Load("Prefabs/Levels/Level_1") as GameObject;
           if (go != null)
           {
               go = Instantiate(go) as GameObject;
           }
           Camera.main.GetComponent<floorTextureRandomization>().TextureLoad(1);
           go.transform.FindChild("frontGrass Manager").GetComponent<layerManager>().enabled = true ;
       }
       else if (levelno[0] == '2')
       {
           go = Resources.Load("Prefabs/Levels/Level_2") as GameObject;
           if (go != null)
           {
               go = Instantiate(go) as GameObject;
           }
           Camera.main.GetComponent<floorTextureRandomization>().TextureLoad(2);
            go.transform.FindChild("frontGrass Manager").GetComponent<layerManager>().enabled = true ;
        }
       else if (levelno[0] == '3')
       {
           go = Resources.Load("Prefabs/Levels/Level_3") as GameObject;
           if (go != null)
           {
               go = Instantiate(go) as GameObject;
           }
           Camera.main.GetComponent<floorTextureRandomization>().TextureLoad(3);
            go.transform.FindChild("frontGrass Manager").GetComponent<layerManager>().enabled = true ;
        }
   }
	

}
