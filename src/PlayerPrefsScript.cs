/*
 * Reads and writes int, string and bool preferences. A read takes the PlayerPrefs value when the
 * key exists; otherwise it takes the entry from the matching default table of the
 * CustomPlayerPrefs on the same object; otherwise it gives 0, an empty string or false. Every
 * write goes to PlayerPrefs and then through Fine.
 */
using UnityEngine;
using System.Collections;

// Lettura e scrittura delle preferenze: PlayerPrefs, altrimenti i default di CustomPlayerPrefs
public class PlayerPrefsScript : MonoBehaviour {

	private CustomPlayerPrefs cpp;

	void Awake(){
		// Reads of keys not yet in PlayerPrefs go through cpp, so they need Awake to have run and
		// a CustomPlayerPrefs on this object.
		cpp = GetComponent<CustomPlayerPrefs>();
	}

	//GET
	public int GetInt(string key, bool debug = false){
		int v = 0;
		if (PlayerPrefs.HasKey(key)){
			v = PlayerPrefs.GetInt(key);
		}
		else {
			Hashtable t = cpp.prefInts();
			if (t.ContainsKey(key))
				v = (int)t[key];
		}
		if (debug)
			Debug.Log("GetInt " + key + " = " + v);
		return v;
	}

	public string GetString(string key, bool debug = false){
		string v = string.Empty;
		if (PlayerPrefs.HasKey(key)){
			v = PlayerPrefs.GetString(key);
		}
		else {
			Hashtable t = cpp.prefStrings();
			if (t.ContainsKey(key))
				v = (string)t[key];
		}
		if (debug)
			Debug.Log("GetString " + key + " = " + v);
		return v;
	}

	public bool GetBool(string key, bool debug = false){
		bool v = false;
		if (PlayerPrefs.HasKey(key)){
			// SetBool stores bools as 0 or 1, so any nonzero int reads as true.
			v = PlayerPrefs.GetInt(key) != 0;
		}
		else {
			Hashtable t = cpp.prefBools();
			if (t.ContainsKey(key))
				v = (bool)t[key];
		}
		if (debug)
			Debug.Log("GetBool " + key + " = " + v);
		return v;
	}

	//SET
	public void SetInt(string key, int value, bool save = false, bool debug = false){
		PlayerPrefs.SetInt(key, value);
		Fine(key, value.ToString(), save, debug);
	}

	public void SetString(string key, string value, bool save = false, bool debug = false){
		PlayerPrefs.SetString(key, value);
		Fine(key, value, save, debug);
	}

	// i bool sono salvati come 0/1
	public void SetBool(string key, bool value, bool save = false, bool debug = false){
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		Fine(key, value.ToString(), save, debug);
	}

	private void Fine(string key, string value, bool save, bool debug){
		// With save set to true, PlayerPrefs.Save writes all pending changes to disk at once.
		if (save)
			PlayerPrefs.Save();
		if (debug)
			Debug.Log("Set " + key + " = " + value);
	}
}
