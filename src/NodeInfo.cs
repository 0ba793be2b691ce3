using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class NodeInfo {

	public static Dictionary<string, Dictionary<string, string>> nodes;
	
	public int intCat, intSub;
	
	public bool hasSkeleton;
	
	public string category = "none";
	
	public string subCategory = "none";
	
	string mCat = string.Empty;
	string mSub = string.Empty;
	string mDefi = string.Empty;

	public static bool ready = false;
	public static void PopulateDictionary()
	{
		string path = Path.Combine(Application.streamingAssetsPath, "data.csv");
		
		WWW www = new WWW(path);
		
		float timeoutTime = Time.realtimeSinceStartup;
		
		while(!www.isDone) {
			if(www.error != null) {
				Debug.LogError("wwwerror\n\n" + www.error + "\n\n" + path);
				return;
			}
			if(Time.realtimeSinceStartup - timeoutTime > 5) {
				Debug.Log("timed out");
				return;
			}
		}
		
		StringReader reader = new StringReader(www.text);
		
		string currentParsing = string.Empty;
		string key = string.Empty;
		nodes = new Dictionary<string, Dictionary<string, string>>();
		
		while((currentParsing = reader.ReadLine()) != null) {
			string[] pars = currentParsing.Split('=');
			
			if(key == string.Empty && pars[0] == string.Empty) continue;
			
			if(pars[0] != string.Empty && pars[0] != string.Empty) {
				key = pars[0];
				if(!nodes.ContainsKey(key)) {
					nodes.Add(key, new Dictionary<string, string>());
				}
			}
			
			if(pars.Length > 2 && pars[1] != string.Empty && !nodes[key].ContainsKey(pars[1])) {
				
				nodes[key].Add(pars[1], pars[2]);
				
			}
		}
		ready = true;
	}
	
	public string definition {
		get {
			if(!ready) {
				PopulateDictionary();
			}
			//if cat and sub haven't changed, return the old definition
			if(category == mCat && subCategory == mSub) {
				return mDefi;
			}
			
			SetDefinition();
			
			return mDefi;
		}
	}
	
	void RepairCategories() {
		bool repCat = false, repSub = false;
		
		//if the cat doesn't exist in our dictionary
		if(!nodes.ContainsKey(category)) {
			//if category isn't set... just give up
			if(intCat == 0) {
				Debug.LogWarning("cat set to int0");
				mCat = category = mSub = subCategory = "none";
				mDefi = string.Empty;
				return;
			}
			
			List<string> cats = new List<string>();
			foreach(string c in nodes.Keys) {
				cats.Add(c);
			}
			cats.Insert(0, "none");
			
			//fix index value
			intCat = Mathf.Clamp(intCat, 0, cats.Count - 1);
			
			//change cat to correct value
			category = cats[intCat];
			
			//check if specific category exists still 
			if(!nodes.ContainsKey(category)) {
				Debug.LogError("missing category: " + category);
				mDefi = string.Empty;
				return;
			}
			
			repCat = true;
			
			Debug.LogWarning("category changed: '" + mCat + "' to '" + category + "'");
		}
		else {
			repCat = true;
		}
		
		//if none of the above failed, cat is good
		if(!repCat) return;
		
		//if sub doesn't exist, put in the default value
		if(!nodes[category].ContainsKey(subCategory)) {
			if(intSub == 0) {
				Debug.LogWarning("subCat set to int0");
				mSub = subCategory = "none";
				mDefi = string.Empty;
			}
			
			List<string> subs = new List<string>();
			foreach(string s in nodes[category].Keys) {
				subs.Add(s);
			}
			
			subs.Insert(0, "none");
			
			intSub = Mathf.Clamp(intSub, 0, subs.Count - 1);
			
			//change sub to correct value
			subCategory = subs[intSub];
			
			//check if specific subcategory exists still 
			if(!nodes[category].ContainsKey(subCategory)) {
				Debug.LogError("Misisng subcategory: " + category + " > " + subCategory);
				mDefi = string.Empty;
				return;
			}
			
			repSub = true;
			
			Debug.LogWarning("subcategory changed: '" + mCat + " > " + mSub + "' to '" + category + " > " + subCategory + "'");
		}
		else {
			repSub = true;
		}
		
		//if none of the above failed, all good
		if(repCat && repSub) {
			mCat = category;
			mSub = subCategory;
			Debug.LogWarning("Definiton repaired successfully for " + category + " > " + subCategory);
			mDefi = nodes[mCat][mSub];
		}
	}
	
	void SetDefinition() {
		//we need to store strings in public vars, but i want to compare cat and sub
		//to the "current" definitions which are mCat and mSub
		mCat = category;
		mSub = subCategory;
		
		if(mCat != "none" && mSub != "none") {
			
			//try to store definition
			try {
				mDefi = nodes[mCat][mSub];
			}
			catch(System.Exception oldDefiEx) {
				Debug.LogWarning("couldn't find old defintion.\n" + oldDefiEx.Message);
				
				RepairCategories();
			}
		}
		else {
			mDefi = string.Empty;
		}
	}
}
