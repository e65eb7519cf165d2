/*
 * Holds per-level rules as pure lookups. The four rank methods turn a level number from 1 to 15
 * into a rank from 0 to 3. The four destroy-power methods turn a rank and an obstacle tag string
 * into a signed value, so a rank result is meant to be passed to the matching destroy-power
 * method. Awake stores the scene object named LevelManager in a static field, and
 * LevelManagerObject reads it.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour  {
	
	/// <summary>
	/// Level11 is pinned to 1 and the rest count up, so Level21 is 6 and Level31 is 11, the same
	/// numbers the rank methods test.
	/// </summary>
	public enum Level
	{
		Level11=1,
		Level12,
		Level13,
		Level14,
		Level15,
		Level21,
		Level22,
		Level23,
		Level24,
		Level25,
		Level31,
		Level32,
		Level33,
		Level34,
		Level35,
	}

	public static LevelManager.Level levels;
	static GameObject LevelManagerObj;

	void Awake()
	{
		// This must run before anything reads LevelManagerObject; the field is static and shared,
		// so the last Awake to run wins.
		LevelManagerObj = GameObject.Find("LevelManager");
	}

	public static LevelManager LevelManagerObject
	{
		get{return LevelManagerObj.GetComponent<LevelManager>();}
	}

	/// <summary>
	/// Levels 1 to 5 give 1 and 6 to 9 give 2; everything else, including 0 and values above 15,
	/// gives 3, so this rank is never 0.
	/// </summary>
	public int NewtonRank(int LevelValue)
	{
		int RankValue=0;
		if(LevelValue==1 || LevelValue==2 || LevelValue==3 || LevelValue==4 || LevelValue==5)
		{
			RankValue=1;
		}
		else if(LevelValue==6 || LevelValue==7 || LevelValue==8 || LevelValue==9)
		{
			RankValue=2;
		}
		else
		{
			RankValue=3;
		}
		return RankValue;
	}

	/// <summary>
	/// Levels 1 and 2 and anything outside 1 to 15 give 0; for example, KelvinRank(8) gives 2.
	/// </summary>
	public int KelvinRank(int LevelValue)
	{
		int RankValue=0;
		if(LevelValue==3 || LevelValue==4 || LevelValue==5 || LevelValue==6)
		{
			RankValue=1;
		}
		else if(LevelValue==7 || LevelValue==8 || LevelValue==9 || LevelValue==10)
		{
			RankValue=2;
		}
		else if(LevelValue==11 || LevelValue==12 || LevelValue==13 || LevelValue==14 || LevelValue==15)
		{
			RankValue=3;
		}
		return RankValue;
	}

	/// <summary>
	/// Levels under 5 and values above 15 give 0.
	/// </summary>
	public int DezibleRank(int LevelValue)
	{
		int RankValue=0;
		if(LevelValue==5 || LevelValue==6 || LevelValue==7 || LevelValue==8)
		{
			RankValue=1;
		}
		else if(LevelValue==9 || LevelValue==10 || LevelValue==11)
		{
			RankValue=2;
		}
		else if(LevelValue==12 || LevelValue==13 || LevelValue==14 || LevelValue==15)
		{
			RankValue=3;
		}
		return RankValue;
	}

	/// <summary>
	/// Levels under 6 and values above 15 give 0.
	/// </summary>
	public int LumanRank(int LevelValue)
	{
		int RankValue=0;
		if(LevelValue==6 || LevelValue==7 || LevelValue==8 || LevelValue==9)
		{
			RankValue=1;
		}
		else if(LevelValue==10 || LevelValue==11 || LevelValue==12)
		{
			RankValue=2;
		}
		else if(LevelValue==13 || LevelValue==14 || LevelValue==15)
		{
			RankValue=3;
		}
		return RankValue;
	}

	/// <summary>
	/// num keeps its -3 default unless both the rank and the tag hit a listed case, so rank 0, an
	/// unknown rank or an unlisted tag returns -3, and tags match case-sensitively. Example: rank 2
	/// with Ice_Obstacle returns 3, while rank 1 with Wood_Obstacle returns -3.
	/// </summary>
	public int NewtwonDestroyPower(int Rank,string Obj)
	{
		int num = -3;
		if(Rank==1)
		{
			if(Obj=="Ice_Obstacle")
			{
				num=2;
			}
		}
		else if(Rank==2)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=-1;
			}
			else if(Obj=="Wood_Obstacle")
			{
				num=1;
			}
			else if(Obj=="Coal_Obstacle" || Obj=="Glass_Obstacle")
			{
				num=2;
			}
			else if(Obj=="Ice_Obstacle")
			{
				num=3;
			}
		}
		else if(Rank==3)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=-3;
			}
			else if(Obj=="Wood_Obstacle")
			{
				num=2;
			}
			else if(Obj=="Stone_Obstacle" || Obj=="Coal_Obstacle" || Obj=="Glass_Obstacle")
			{
				num=3;
			}
			else if(Obj=="Ice_Obstacle")
			{
				num=5;
			}
		}
		return num;

	}

	/// <summary>
	/// The default is again -3; at rank 3, Stone_Obstacle is set explicitly to -2.
	/// </summary>
	public int KelvinDestroyPower(int Rank,string Obj)
	{
		int num = -3;
		if(Rank==1)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=-1;
			}
			else if(Obj=="Wood_Obstacle")
			{
				num=1;
			}
			else if(Obj=="Coal_Obstacle")
			{
				num=3;
			}
			else if(Obj=="Ice_Obstacle")
			{
				num=2;
			}
		}
		else if(Rank==2)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=-1;
			}
			else if(Obj=="Wood_Obstacle")
			{
				num=2;
			}
			else if(Obj=="Ice_Obstacle" || Obj=="Coal_Obstacle" || Obj=="Glass_Obstacle")
			{
				num=3;
			}
		}
		else if(Rank==3)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=-3;
			}
			else if(Obj=="Wood_Obstacle" || Obj=="Coal_Obstacle")
			{
				num=3;
			}
			else if(Obj=="Glass_Obstacle" || Obj=="Ice_Obstacle")
			{
				num=5;
			}
			else if(Obj=="Stone_Obstacle")
			{
				num=- 2;
			}
		}
		return num;
		
	}

	
	/// <summary>
	/// Wood_Obstacle is unlisted at ranks 1 and 2, so it falls to the -3 default there, the same
	/// value it gets explicitly at rank 3.
	/// </summary>
	public int DezibleDestroyPower(int Rank,string Obj)
	{
		int num = -3;
		if(Rank==1)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=-1;
				Debug.Log("a");
			}
			else if(Obj=="Glass_Obstacle")
			{
				num=2;
			}
			else if(Obj=="Coal_Obstacle" || Obj=="Ice_Obstacle")
			{
				num=3;
			}
		}
		else if(Rank==2)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=-3;
			}
			else if(Obj=="Stone_Obstacle")
			{
				num=2;
			}
			else if(Obj=="Ice_Obstacle" || Obj=="Coal_Obstacle" || Obj=="Glass_Obstacle")
			{
				num=3;
			}
		}
		else if(Rank==3)
		{
			if(Obj=="Metal_Obstacle" || Obj=="Wood_Obstacle")
			{
				num=-3;
			}
			else if(Obj=="Stone_Obstacle")
			{
				num=3;
			}
			else if(Obj=="Ice_Obstacle" || Obj=="Coal_Obstacle" || Obj=="Glass_Obstacle")
			{
				num=5;
			}
		}
		return num;
		
	}

	/// <summary>
	/// At rank 1 only Glass_Obstacle is listed; every other tag returns -3.
	/// </summary>
	public int LumanDestroyPower(int Rank,string Obj)
	{
		int num = -3;
		if(Rank==1)
		{
			if(Obj=="Glass_Obstacle")
			{
				num=-1;
			}
		}
		else if(Rank==2)
		{
			if(Obj=="Metal_Obstacle")
			{
				num=1;
			}
			else if(Obj=="Stone_Obstacle")
			{
				num=2;
			}
			else if(Obj=="Glass_Obstacle" || Obj=="Ice_Obstacle")
			{
				num=-1;
			}
		}
		else if(Rank==3)
		{
			if(Obj=="Metal_Obstacle" || Obj=="Stone_Obstacle" || Obj=="Coal_Obstacle")
			{
				num=3;
			}
			else if(Obj=="Wood_Obstacle")
			{
				num=-2;
			}
			else if(Obj=="Glass_Obstacle")
			{
				num=-3;
			}
			else if(Obj=="Ice_Obstacle")
			{
				num=4;
			}
		}
		return num;
		
	}

}
