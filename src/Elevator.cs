/*
 * Plays the elevator animations and moves the player to the next level. A trigger entry plays
 * Close and sets timer to 4, provided no living boss is linked and no animation is playing. Update
 * counts the timer down. At zero, it either starts dialogue first (wordsFirst) or saves the
 * level's records to PlayerPrefs, grants achievements and starts loading the next scene, once per
 * elevator. Open plays the opening animation, after which Update holds StayOpen.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {

	/// <summary>
	/// The value 20 means the countdown has not started: Update skips exactly 20, so nothing
	/// happens until a trigger entry sets timer to 4.
	/// </summary>
	public float timer = 20f;
	public GameObject anim;
	private GameObject Player;
	private PC1 pcscr;
	public bool wordsFirst;
	private float musicFade = 1f;
	public int wordSet;
	public int wordGroupSet;
	private Elevator elscr;
	private bool isPreLoad;
	public string levelToLoad;
	private float startLoadTime;
	private float lastVolChange;
	private bool hasStartedLoad;
	public HammerBoss boss;
	private bool startedOpening;
	public bool isTheTrigger;
	private bool triggered;



	void Start () {
		Player = GameObject.Find("Player");
		pcscr = Player.GetComponent<PC1>();
		elscr = gameObject.GetComponent<Elevator>();
		anim.animation.Play("StayClosed");
	}

	void Update () {

		// Once Open has run, any frame in which neither Open nor Close is playing cross-fades to
		// StayOpen.
		if(startedOpening == true && anim.animation.IsPlaying("Open") == false && anim.animation.IsPlaying("Close") == false){
			anim.animation.CrossFade("StayOpen", 0.3f);
		}
	
		// For example, 4 reaches 0 after about four seconds; the else branch also runs at 20, but
		// then both of its conditions fail.
		if(timer > 0 && timer != 20){
			timer -= 1 * Time.deltaTime;
		}else{
	
			// With wordsFirst, loading waits until the player's dialogue is 0; hasStartedLoad
			// keeps the loading code to a single run.
			if(timer <= 0 && (wordsFirst == false || pcscr.dialogue == 0) && hasStartedLoad == false){
				PC1 pcScr = Player.GetComponent<PC1>();
				// The level number is raised first, so finishing level 1 stores Level1 records and
				// loads Level_2. Both pcScr and pcscr are fetched as the PC1 on the Player object.
				pcScr.CurrentLevel += 1;
				if(pcScr.CurrentLevel == 1){
					// A record is written when it beats the stored one, or when this level is
					// higher than SetDetections (the first completion), because a missing key
					// reads as 0.
					if(PlayerPrefs.GetInt("Level1Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level1Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 2){
					if(PlayerPrefs.GetInt("Level2Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level2Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 3){
					if(PlayerPrefs.GetInt("Level3Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level3Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 4){
					if(PlayerPrefs.GetInt("Level4Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level4Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 5){
					if(PlayerPrefs.GetInt("Level5Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level5Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 6){
					if(PlayerPrefs.GetInt("Level6Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level6Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 7){
					if(PlayerPrefs.GetInt("Level7Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level7Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 8){
					if(PlayerPrefs.GetInt("Level8Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level8Detections", pcScr.Detections);
					}
				}else if(pcScr.CurrentLevel == 9){
					if(PlayerPrefs.GetInt("Level9Detections") > (pcscr.Detections) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetInt("Level9Detections", pcScr.Detections);
					}
				}
				
				if(pcScr.CurrentLevel == 1){
					// The times use the same SetDetections test, so this block must run before
					// SetDetections is raised below.
					if(PlayerPrefs.GetFloat("Level1Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level1Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 2){
					if(PlayerPrefs.GetFloat("Level2Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level2Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 3){
					if(PlayerPrefs.GetFloat("Level3Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level3Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 4){
					if(PlayerPrefs.GetFloat("Level4Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level4Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 5){
					if(PlayerPrefs.GetFloat("Level5Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level5Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 6){
					if(PlayerPrefs.GetFloat("Level6Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level6Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 7){
					if(PlayerPrefs.GetFloat("Level7Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level7Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 8){
					if(PlayerPrefs.GetFloat("Level8Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level8Time", pcScr.LevelRunTime);
					}
				}else if(pcScr.CurrentLevel == 9){
					if(PlayerPrefs.GetFloat("Level9Time") > (pcscr.LevelRunTime) || pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
						PlayerPrefs.SetFloat("Level9Time", pcScr.LevelRunTime);
					}
				}
			
				PlayerPrefs.SetInt("Detections", 0);
				PlayerPrefs.SetInt("LevelRunTime", 0);
				
				if(pcScr.CurrentLevel > PlayerPrefs.GetInt("SetDetections")){
					PlayerPrefs.SetInt("SetDetections", pcScr.CurrentLevel);
				}
				// In a new run-through, the total PlayTime grows by this level's time; at the end
				// it must be 1500 or less for SpeedAchieve.
				if(PlayerPrefs.GetInt("NewRunThrough") == 1){
					PlayerPrefs.SetInt("FurthestLevel", pcScr.CurrentLevel);
					float playTime = PlayerPrefs.GetFloat("PlayTime");
					PlayerPrefs.SetFloat("PlayTime", playTime + pcScr.LevelLongRunTime);
				}
				// Ammo is saved only the first time a new latest level is reached.
				if(pcScr.CurrentLevel > PlayerPrefs.GetInt("LatestLevel")){
					PlayerPrefs.SetInt("LatestLevel", pcScr.CurrentLevel);
					PlayerPrefs.SetInt("PistolAmmo", pcScr.ammo[2]);
					PlayerPrefs.SetInt("ShotgunAmmo", pcScr.ammo[3]);
				}
				if(pcScr.CurrentLevel < 10){
					// A stored 11 is replaced by the current level once the player holds the
					// weapon.
					if(PlayerPrefs.GetInt("PistolLevel") == 11 && pcscr.hasPistol == true){
						PlayerPrefs.SetInt("PistolLevel", pcscr.CurrentLevel);
					}
					if(PlayerPrefs.GetInt("ShotgunLevel") == 11 && pcscr.hasShotgun == true){
						PlayerPrefs.SetInt("ShotgunLevel", pcscr.CurrentLevel);
					}
					PlayerPrefs.SetInt("StartWords", 1);
					pcscr.loadDelay = 10f;
					// Levels 1 to 8 load the next numbered scene, with levels 6 to 8 also clearing
					// an AtWraith flag; level 9 loads PreBoss, and level 10 or above goes to the
					// Epilogue.
					if(pcScr.CurrentLevel == 1){
						GainAchievement("Level1Achieve");
						pcscr.StartLoad("Level_2");
					}else if(pcScr.CurrentLevel == 2){
						GainAchievement("Level2Achieve");
						pcscr.StartLoad("Level_3");
					}else if(pcScr.CurrentLevel == 3){
						GainAchievement("Level3Achieve");
						pcscr.StartLoad("Level_4");
					}else if(pcScr.CurrentLevel == 4){
						GainAchievement("Level4Achieve");
						pcscr.StartLoad("Level_5");
					}else if(pcScr.CurrentLevel == 5){
						GainAchievement("Level5Achieve");
						pcscr.StartLoad("Level_6");
					}else if(pcScr.CurrentLevel == 6){
						GainAchievement("Level6Achieve");
						PlayerPrefs.SetInt("AtWraith1", 0);
						pcscr.StartLoad("Level_7");
					}else if(pcScr.CurrentLevel == 7){
						GainAchievement("Level7Achieve");
						PlayerPrefs.SetInt("AtWraith2", 0);
						pcscr.StartLoad("Level_8");
					}else if(pcScr.CurrentLevel == 8){
						GainAchievement("Level8Achieve");
						PlayerPrefs.SetInt("AtWraith3", 0);
						pcscr.StartLoad("Level_9");
					}else if(pcScr.CurrentLevel == 9){
						GainAchievement("Level9Achieve");
						pcscr.StartLoad("PreBoss");
					}
				}else{
					GainAchievement("Level10Achieve");
					if(PlayerPrefs.GetInt("NewRunThrough") == 1 && PlayerPrefs.GetFloat("PlayTime") <= 1500){
						GainAchievement("SpeedAchieve");
					}
					// The end-of-run achievements need a new run-through with no deaths or no
					// detections.
					if(PlayerPrefs.GetInt("NewRunThrough") == 1 && PlayerPrefs.GetInt("HasDied") == 0){
						GainAchievement("PlotAchieve");
					}
					if(PlayerPrefs.GetInt("NewRunThrough") == 1 && PlayerPrefs.GetInt("HasBeenDetected") == 0){
						GainAchievement("StealthRun");
					}
					PlayerPrefs.SetInt("StartWords", 1);
					
					pcscr.StartLoad("Epilogue");
				}
				hasStartedLoad = true;
				
			}else if(timer <= 0 && wordsFirst == true && pcscr.isShellTalking == false){
				pcscr.elscr = gameObject.GetComponent<Elevator>();
				pcscr.BeginShellTalk(wordSet, wordGroupSet);
				pcscr.SetByElevator = true;
			}
		}
		// This retries a trigger entry whose close was blocked because an animation was playing.
		// triggered is cleared even when a living boss blocks the close, so a new entry is needed.
		if(triggered == true && anim.animation.IsPlaying("Close") == false && anim.animation.IsPlaying("Open") == false && anim.animation.IsPlaying("StayClosed") == false && isTheTrigger == true){
			bool canClose = true;
			if(boss != null && boss.health > 0){
				canClose = false;
			}
			if(canClose == true){
				timer = 4;
				if(anim != null){
					anim.animation.Play("Close");
				}
				
				if(pcscr != null){
					pcscr.MakeNoise(transform.position,true,0.7f,pcscr.sounds[22],false);
				}
			}
			triggered = false;
		}
	}

	public void Open(){
		// Open plays only when no Open, Close or StayOpen animation is running and the animation
		// component is enabled.
		if(anim.animation != null && anim.animation.IsPlaying("Open") == false && anim.animation.IsPlaying("Close") == false && anim.animation.IsPlaying("StayOpen") == false && anim.animation.enabled == true){
			anim.animation.Play("Open");
			startedOpening = true;
			pcscr.MakeNoise(transform.position,true,0.7f,pcscr.sounds[21],false);
			
		}
	}

	/// <summary>
	/// triggered is set before the test, so a close that cannot start now is retried by Update.
	/// </summary>
	void OnTriggerEnter(Collider hit){
		triggered = true;
		if(anim.animation.IsPlaying("Close") == false && anim.animation.IsPlaying("Open") == false && anim.animation.IsPlaying("StayClosed") == false && isTheTrigger == true){
			bool canClose = true;
			if(boss != null && boss.health > 0){
				canClose = false;
			}
			if(canClose == true){
				timer = 4;
				if(anim != null){
					anim.animation.Play("Close");
				}
				
				if(pcscr != null){
					pcscr.MakeNoise(transform.position,true,0.7f,pcscr.sounds[22],false);
				}
			}
			triggered = false;
		}
	}

	
	

	void SetLeaderboard(string boardName, float record){
		if(pcscr.pubIsSteamBuild == true && SteamManager.Initialized) {
			Steamworks.SteamAPI.RunCallbacks(); 
			print("Set leaderboard time - " + pcscr.LevelRunTime);
		}
	}
	
	/// <summary>
	/// Achievements are forwarded to the player only in Steam builds.
	/// </summary>
	void GainAchievement(string achieveName){
		if(pcscr.pubIsSteamBuild == true){
			pcscr.GainAchievement(achieveName);
		}
	}
}
