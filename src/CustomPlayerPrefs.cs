/*
 * Supplies default preference values as typed Hashtables mapping a key to its default, plus
 * per-platform identifier strings exposed as inspector fields. Each pref method builds a new table
 * on every call, so a caller can change the result without affecting later calls. Strings, ints
 * and bools have defaults; the float and achievement tables come back empty.
 */
using UnityEngine;
using System.Collections;

public class CustomPlayerPrefs : MonoBehaviour {


	public int idGameKAGN = 4;

	public string rateAppIDios = "YOUR_IOS_APP_ID";
	public string rateAppIDand = "market://details?id=com.example.spacebattleship";

	public string videoAdsAppIos = "YOUR_VIDEO_ADS_APP_ID";
	public string videoAdsAppAnd = "YOUR_VIDEO_ADS_APP_ID";

	public string videoAdsIDios = "YOUR_VIDEO_ADS_ZONE_ID";
	public string videoAdsIDand = "YOUR_VIDEO_ADS_ZONE_ID";
	
	public string likedUsPageId = "YOUR_FACEBOOK_PAGE_ID";
	public string likedUsPageUrl = "https://www.facebook.com/ExampleGamesStudio";
	
	public Hashtable prefStrings()  
	{  
		// Hashtable.Add throws on a duplicate key, so each key may appear only once per table.
		Hashtable localTable = new Hashtable ();  
		localTable.Add("game_noFinish", System.String.Empty);
		localTable.Add("weapon", "000");
		// Builds the msgSingle default from two runs of 10 × 10 = 100 '0' characters joined by
		// '-', a 201-character string.
		string a = string.Empty;
		for (int i =0; i<10; i++){
			for (int j=0; j<10; j++)
				a+="0";
		}
		a+='-';
		for (int i =0; i<10; i++){
			for (int j=0; j<10; j++)
				a+="0";
		}
		localTable.Add("msgSingle", a);
		localTable.Add("ultimoColpo", System.String.Empty);
		return localTable;  
	}  


	public Hashtable prefInts()  
	{  
		Hashtable localTable = new Hashtable ();  
		// A new profile starts with 100 money, level 1 and all counters at zero.
		localTable.Add("money", 100); 
		localTable.Add("level", 1); 
		localTable.Add("exp", 0); 
		localTable.Add("win", 0); 
		localTable.Add("lose", 0); 
		localTable.Add("water", 0); 
		localTable.Add("fire", 0);
		return localTable;  
	} 
	
	
	public Hashtable prefBools()  
	{  
		Hashtable localTable = new Hashtable ();  
		localTable.Add("music", true);
		localTable.Add("sound", true);
		localTable.Add("noads", false);
		localTable.Add("likedus", false);
		localTable.Add("doubleWinning", false);
		localTable.Add("new", true);
		localTable.Add("multiplayer", true);
		return localTable;  
	}
	
	/// <summary>
	/// Empty, like prefAchievements and prefAchievementsCounters, so these kinds have no defaults.
	/// </summary>
	public Hashtable prefFloats()  
	{  
		Hashtable localTable = new Hashtable ();  
		return localTable;  
	}
	
	public Hashtable prefAchievements()  
	{  
		Hashtable localTable = new Hashtable ();  
		return localTable;  
	}
	
	public Hashtable prefAchievementsCounters()  
	{  
		Hashtable localTable = new Hashtable ();  
		return localTable;  
	}
}
