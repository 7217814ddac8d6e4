/*
 * When any collider enters, optionally grants a Steam achievement, starts the player's shell
 * dialogue with the configured words and group, destroys the listed extra objects and then itself,
 * so it fires only once.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour {
	private PC1 pcscr;
	public int words;
	public int newGroup;
	public GameObject[] OtherDestroy;
	public bool isEnd;
	public EndTutorial endscr;
	public bool GiveAchievement;
	public string AchievementName;

	// Use this for initialization
	void Start () {
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void OnTriggerEnter () {
		if (GiveAchievement == true) {
			GainAchievement(AchievementName);
			print ("Got vent achievement");	
		}
		pcscr.BeginShellTalk(words, newGroup);
		// Null slots are skipped, so objects already destroyed elsewhere cause no harm here.
		if (OtherDestroy.Length > 0) {
			for (int i = 0; i < OtherDestroy.Length; i++) {
				if (OtherDestroy[i] != null) {
					Destroy(OtherDestroy[i]);	
				}
			}
		}
		
		Destroy(gameObject);
	}
	
	public void GainAchievement(string achieveName) {
	  // Nothing is set or stored unless the Steam manager reports it is initialized.
	  if(SteamManager.Initialized) {
	    Steamworks.SteamUserStats.SetAchievement(achieveName);
	    Steamworks.SteamUserStats.StoreStats();
	    Steamworks.SteamAPI.RunCallbacks();
	  }
	}
}
