// Stands in for the Google Analytics plug-in (analytics service). A plain stand-in: nothing is sent
// anywhere; every event hit is recorded in a static list and printed with Debug.Log.

using System.Collections.Generic;
using UnityEngine;

public static class GoogleAnalytics {

	public class Hit {
		public string category;
		public string action;
		public string label;
		public int value;

		public override string ToString(){
			return category + "/" + action + "/" + label + "/" + value;
		}
	}

	public static class Client {

		// the hits sent so far (tests may read or clear it)
		public static readonly List<Hit> hits = new List<Hit>();

		public static void SendEventHit(string category, string action, string label, int value){
			Hit h = new Hit();
			h.category = category;
			h.action = action;
			h.label = label;
			h.value = value;
			hits.Add(h);
			Debug.Log("GoogleAnalytics event: " + h);
		}
	}
}
