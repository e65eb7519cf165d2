/*
 * Maps each code monster, identified by the integer position of its CodeMonsterType value, to the
 * texts shown for it: a short card with its localized name and a code snippet, a localized
 * description, a name, a subline, and a plain keyword. The name, description and subline lookups,
 * and the short card through its embedded name, read strings from
 * LanguageController.LanguageControllerObj, so that object must exist before they are called. The
 * five per-type methods use the same numbering, so adding or reordering enum values means updating
 * every if-chain. Any number outside 0 to 16 falls through every branch and yields an empty
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class CodeMonsterManager : MonoBehaviour {

	/// <summary>
	/// The implicit values run from 0 (CodeMonstersCogwheel) to 16 (CodeMonstersSleepcap), and the
	/// int-based methods below rely on this order. For example, 10 is CodeMonstersCards, and 5 is
	/// CodeMonstersEdding, whose texts come from the Pen keys.
	/// </summary>
	public enum CodeMonsterType { CodeMonstersCogwheel, CodeMonstersSkippingrope, CodeMonstersScrewdriver, CodeMonstersDigits, CodeMonstersClock, CodeMonstersEdding,
        CodeMonstersMonocle, CodeMonstersRibbon, CodeMonstersQuestionPaper, CodeMonstersHeadband, CodeMonstersCards, CodeMonstersMask, CodeMonstersMap, CodeMonstersPhone, 
        CodeMonstersHammer, CodeMonstersCoffee, CodeMonstersSleepcap}
	/// <summary>
	/// Per-instance type, public so Unity serializes it and shows it in the Inspector; the methods
	/// in this class take an int instead and do not read it.
	/// </summary>
	public CodeMonsterManager.CodeMonsterType codemonstertype;
	/// <summary>
	/// Static, so one list is shared by every instance and outlives any single scene object; it
	/// starts empty and nothing in this class adds to it.
	/// </summary>
	public static List<CodeMonsterManager.CodeMonsterType> CodeMonsterTypeList = new List<CodeMonsterManager.CodeMonsterType>();

    public string CodeMonsterShortText(int type)
    {
        // Starting from an empty string means an unmatched type returns empty text rather than
        // null.
        string txt = string.Empty;

        // Only type 10 (Cards) has two wordings: LANGUAGEID 0 selects the first and any other id
        // the second, while every other snippet is the same in all languages.
        if (type == 10)
        {
            txt =  LanguageController.LANGUAGEID == 0 ? "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nint or const int" 
                : "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nint bzw. const int";
        }
        else if (type == 4)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\ndelay();";
        }
        else if (type == 15)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nHIGH (true)";
        }
        else if (type == 0)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nvoid setup(){ }";
        }
        else if (type == 3)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\ndigitalWrite();";
        }
        else if (type == 5)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nanalogWrite();";
        }
        else if (type == 14)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nserial.println();";
        }
        else if (type == 9)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nwhile(i){}";
        }
        else if (type == 12)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nmap()";
        }
        else if (type == 11)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nboolean";
        }
        else if (type == 6)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nanalogRead();";
        }
        else if (type == 13)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nserial.begin();";
        }
        else if (type == 8)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nif(){}else{}";
        }
        else if (type == 7)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nfor(i=0;i<10;i++){}";
        }
        else if (type == 2)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\npinMode(PIN, MODE);";
        }
        else if (type == 1)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nvoid loop(){ }";
        }
        else if (type == 16)
        {
            txt = "Name:\n" + CodeMonsterName(type) + "\n----------------------\u0003\nLOW (false)";
        }

        return txt;
    }


    /// <summary>
    /// Returns the localized description by looking up Single_Player_CM_&lt;Name&gt;_Description,
    /// where the name part follows the enum name except for type 5, which uses Pen. The branches
    /// test distinct numbers, so their order does not change the result.
    /// </summary>
    public string CodeMonsterLongText(int type)
    {
        string txt = string.Empty;

        if (type == 10)
        {
            // Each branch passes a fixed key; a new monster needs its own key here and in the
            // Headline and Subline lookups.
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Cards_Description"); ;
        }
        else if (type == 4)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Clock_Description"); ;
        }
        else if (type == 15)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Coffee_Description"); ;
        }
        else if (type == 0)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Cogwheel_Description"); ;
        }
        else if (type == 3)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Digits_Description"); ;
        }
        else if (type == 5)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Pen_Description"); ;
        }
        else if (type == 14)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Hammer_Description"); ;
        }
        else if (type == 9)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Headband_Description"); ;
        }
        else if (type == 12)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Map_Description"); ;
        }
        else if (type == 11)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Mask_Description"); ;
        }
        else if (type == 6)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Monocle_Description"); ;
        }
        else if (type == 13)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Phone_Description"); ;
        }
        else if (type == 8)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Questionpaper_Description"); ;
        }
        else if (type == 7)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Ribbon_Description"); ;
        }
        else if (type == 2)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Screwdriver_Description"); ;
        }
        else if (type == 1)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Skippingrope_Description"); ;
        }
        else if (type == 16)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Sleepcap_Description"); ;
        }

        return txt;
    }

    /// <summary>
    /// Returns a fixed, unlocalized keyword that is a shortened form of the snippet from
    /// CodeMonsterShortText. For example, type 3 gives digitalWrite, type 8 gives if and type 10
    /// gives only int. Types 0 and 1 keep their void and parentheses, and types 15 and 16 drop the
    /// bracketed true or false.
    /// </summary>
    public string CodeMonsterValue(int type)
    {
        string txt = string.Empty;

        if (type == 10)
        {
            txt = "int";
        }
        else if (type == 15)
        {
            txt = "HIGH";
        }
        else if (type == 4)
        {
            txt = "delay";
        }
        else if (type == 0)
        {
            txt = "void setup()";
        }
        else if (type == 3)
        {
            txt = "digitalWrite";
        }
        else if (type == 5)
        {
            txt = "analogWrite";
        }
        else if (type == 14)
        {
            txt = "serial.println";
        }
        else if (type == 9)
        {
            txt = "while";
        }
        else if (type == 12)
        {
            txt = "map";
        }
        else if (type == 11)
        {
            txt = "boolean";
        }
        else if (type == 6)
        {
            txt = "analogRead";
        }
        else if (type == 13)
        {
            txt = "serial.begin";
        }
        else if (type == 8)
        {
            txt = "if";
        }
        else if (type == 7)
        {
            txt = "for";
        }
        else if (type == 2)
        {
            txt = "pinMode";
        }
        else if (type == 1)
        {
            txt = "void loop()";
        }
        else if (type == 16)
        {
            txt = "LOW";
        }

        return txt;
    }


    /// <summary>
    /// Returns the localized headline from the Single_Player_CM_&lt;Name&gt;_Headline key.
    /// CodeMonsterShortText embeds this result, so the short card shows whatever this lookup
    /// returns at the time it is built.
    /// </summary>
    public string CodeMonsterName(int type)
    {
        string txt = string.Empty;

        if (type == 10)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Cards_Headline");
        }
        else if (type == 4)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Clock_Headline");
        }
        else if (type == 15)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Coffee_Headline");
        }
        else if (type == 0)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Cogwheel_Headline");
        }
        else if (type == 3)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Digits_Headline");
        }
        else if (type == 5)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Pen_Headline");
        }
        else if (type == 14)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Hammer_Headline");
        }
        else if (type == 9)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Headband_Headline");
        }
        else if (type == 12)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Map_Headline");
        }
        else if (type == 11)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Mask_Headline");
        }
        else if (type == 6)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Monocle_Headline");
        }
        else if (type == 13)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Phone_Headline");
        }
        else if (type == 8)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Questionpaper_Headline");
        }
        else if (type == 7)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Ribbon_Headline");
        }
        else if (type == 2)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Screwdriver_Headline");
        }
        else if (type == 1)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Skippingrope_Headline");
        }
        else if (type == 16)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Sleepcap_Headline");
        }

        return txt;
    }


    /// <summary>
    /// Uses the same lookup pattern as CodeMonsterName but with the _Subline keys, giving a second
    /// localized line for each monster.
    /// </summary>
    public string CodeMonsterSubline(int type)
    {
        string txt = string.Empty;

        if (type == 10)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Cards_Subline");
        }
        else if (type == 4)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Clock_Subline");
        }
        else if (type == 15)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Coffee_Subline");
        }
        else if (type == 0)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Cogwheel_Subline");
        }
        else if (type == 3)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Digits_Subline");
        }
        else if (type == 5)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Pen_Subline");
        }
        else if (type == 14)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Hammer_Subline");
        }
        else if (type == 9)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Headband_Subline");
        }
        else if (type == 12)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Map_Subline");
        }
        else if (type == 11)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Mask_Subline");
        }
        else if (type == 6)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Monocle_Subline");
        }
        else if (type == 13)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Phone_Subline");
        }
        else if (type == 8)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Questionpaper_Subline");
        }
        else if (type == 7)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Ribbon_Subline");
        }
        else if (type == 2)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Screwdriver_Subline");
        }
        else if (type == 1)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Skippingrope_Subline");
        }
        else if (type == 16)
        {
            txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Sleepcap_Subline");
        }

        return txt;
    }


    /// <summary>
    /// Returns the general code monster headline; it takes no type and is the same for every
    /// monster.
    /// </summary>
    public string Informations()
    {
        string txt = string.Empty;

        txt = LanguageController.LanguageControllerObj.GetString("Single_Player_CM_Headline"); ;

        return txt;
    }

}
