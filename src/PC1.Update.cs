/*
 * Runs the player's whole per-frame loop as one Unity Update on the PC1 partial class. Before
 * gameplay it handles death and respawn scene loading, pause and menu back-navigation, the load
 * delay, logo, title and fade sequences, and music and ambient fades. A gameplay section follows
 * that runs only while unpaused, alive, past the load delay, outside the dialogue lockout and
 * outside the opening sequence. That section covers footsteps, weapon animation state, shotgun
 * loading, leaning, run and sneak modes, crouching, dodging, jumping with air control, shooting,
 * melee, weapon switching, movement through the CharacterController and mouse look. Most steps are
 * countdowns on Time.deltaTime that fire once at zero, and flags set by earlier blocks are read by
 * later ones in the same frame, so the order of blocks matters.
 */
using UnityEngine;

public partial class PC1 : MonoBehaviour
{
	/// <summary>
	/// Unity calls this once per rendered frame. While paused Time.timeScale is 0, so every
	/// deltaTime countdown here freezes, but frame counters such as UnpauseFXDelay and isNewTalk
	/// and the realtimeSinceStartup checks keep running.
	/// </summary>
	private void Update()
	{
		// Death is latched here and nothing in this method clears it. The jump decay, respawn
		// input, weapon put-away and look lock further down all key off this flag.
		if (health <= 0)
		{
			dead = true;
			DisableHUD();
			lockVerticalLooking = true;
			Screen.lockCursor = false;
		}
		// Health is clamped after the death check, so a hit that takes health from 10 to -5 still
		// marks death this frame and then leaves health at 0.
		if (health < 0)
		{
			health = 0;
		}
		// While dead, or during dialogue at CurrentLevel -20, the vertical velocity Jump decays at
		// 2 per second and stops at -1. Starting from 0.8 it reaches that floor after 0.9 seconds.
		if (dead || CurrentLevel == -20 && isShellTalking)
		{
			if (Jump > -1)
			{
				Jump -= (2 * Time.deltaTime);
				if (Jump < -1)
				{
					Jump = -1;
				}
			}
		}
		// edsdeadTimer delays the death screen and does not count while a scene load has begun
		// (isPreLoad). The outer check needs the timer above zero, so the screen opens only on the
		// frame it crosses zero.
		if (dead && edsdeadTimer > 0 && isPreLoad == false)
		{
			edsdeadTimer -= (1 * Time.deltaTime);
			if (edsdeadTimer <= 0)
			{
				ConfigMaster.SetActive(true);
				GUIscr.OpenEdsDead();
				if (LevelHeader.activeSelf)
				{
					LevelHeader.SetActive(false);
				}
			}
		}
		// Respawn: once loadDelay and justDiedTimer have both run out, any key reloads the scene
		// that matches CurrentLevel. Setting loadDelay to 10 closes this branch for later frames,
		// because the loadDelay countdown further down only runs while not dead.
		if (dead && loadDelay <= 0 && justDiedTimer <= 0 && Input.anyKeyDown)
		{
			// StartWords is reset to 0 for the reload and switched to 1 for levels -2, -3 and -4.
			// When the load delay expires further down, 0 (or no ElevatorAnim) leads to the
			// pause-menu path and 1 leads to the title-and-fade path.
			PlayerPrefs.SetInt("StartWords", 0);
			loadDelay = 10;
			if (CurrentLevel == -1)
			{
				StartLoad("Movement");
			}
			else if (CurrentLevel == -2)
			{
				PlayerPrefs.SetInt("StartWords", 1);
				StartLoad("Simple Sneak");
			}
			else if (CurrentLevel == -3)
			{
				PlayerPrefs.SetInt("StartWords", 1);
				StartLoad("Harder Sneak");
			}
			else if (CurrentLevel == -4)
			{
				PlayerPrefs.SetInt("StartWords", 1);
				StartLoad("Knockout");
			}
			else if (CurrentLevel == -5)
			{
				StartLoad("Shooting");
			}
			else if (CurrentLevel == -6)
			{
				StartLoad("Bathroom");
			}
			else if (CurrentLevel == 0)
			{
				StartLoad("Level_1");
			}
			else if (CurrentLevel == 1)
			{
				StartLoad("Level_2");
			}
			else if (CurrentLevel == 2)
			{
				StartLoad("Level_3");
			}
			else if (CurrentLevel == 3)
			{
				StartLoad("Level_4");
			}
			else if (CurrentLevel == 4)
			{
				StartLoad("Level_5");
			}
			else if (CurrentLevel == 5)
			{
				StartLoad("Level_6");
			}
			else if (CurrentLevel == 6)
			{
				// Levels 6 and 7 pick a scene variant from the saved AtWraith1 and AtWraith2
				// values. For level 7 only the values 0, 1 and 2 lead to a load.
				if (PlayerPrefs.GetInt("AtWraith1") == 0)
				{
					StartLoad("Level_7");
				}
				else
				{
					StartLoad("Level_7Point1");
				}
			}
			else if (CurrentLevel == 7)
			{
				if (PlayerPrefs.GetInt("AtWraith2") == 0)
				{
					StartLoad("Level_8");
				}
				else if (PlayerPrefs.GetInt("AtWraith2") == 1)
				{
					StartLoad("Level_8Point1");
				}
				else if (PlayerPrefs.GetInt("AtWraith2") == 2)
				{
					StartLoad("Level_8Point2");
				}
			}
			else if (CurrentLevel == 8)
			{
				StartLoad("Level_9");
			}
			else if (CurrentLevel == 9)
			{
				StartLoad("Boss");
			}
		}
		// UnpauseFXDelay counts frames, not seconds. Unpausing sets it to 3, and the landing sound
		// in the jump code is suppressed until it reaches 0.
		if (UnpauseFXDelay > 0)
		{
			UnpauseFXDelay--;
		}
		// A value of -20 means the tutorial end timer is idle. Once armed, it calls EndTut on the
		// object named EndTrigger at zero and then restarts from 20 seconds instead of returning
		// to -20.
		if (tutorialEndTimer != -20)
		{
			tutorialEndTimer -= (1 * Time.deltaTime);
			if (tutorialEndTimer <= 0)
			{
				tutorialEndTimer = 20;
				GameObject.Find("EndTrigger").GetComponent<EndTutorial>().EndTut();
			}
		}
		// After the tutorial's last dialogue finishes, the game is forced paused on menu 9 with
		// the cursor released, and this is applied again on every frame.
		if (isShellTalking == false && endTutorial == true)
		{
			isPaused = true;
			Time.timeScale = 0;
			Screen.lockCursor = false;
			menu = 9;
		}
		// Pause key while paused: on the top menu (0) it resumes play, and on a sub-menu it backs
		// out one level. A set dontExit suppresses a single back-out and is cleared afterwards
		// either way.
		if (Input.GetKeyDown(Pause) && isShellTalking == false && isPaused == true && dead == false && isPreLoad == false)
		{
			if (menu == 0)
			{
				UnpauseFXDelay = 3;
				// Music resume applies to level 0 and up and to level -20. These are the same
				// levels where opening the pause menu saved the LoopMusic position and started
				// PauseMusic.
				if (CurrentLevel >= 0 || CurrentLevel == -20)
				{
					PauseMusic.Stop();
					if (musicToUnpause == true)
					{
						// The saved position is assigned before and after Play so LoopMusic
						// carries on from SongPausedPoint. musicToUnpause is false when the track
						// had already reached its end at pause time, and then nothing is resumed.
						LoopMusic.time = SongPausedPoint;
						LoopMusic.Play();
						LoopMusic.time = SongPausedPoint;
						musicToUnpause = false;
					}
				}
				isPaused = false;
				if (noHUD == false && CurrentLevel != -20)
				{
					EnableHUD();
				}
				Time.timeScale = 1;
				ConfigMaster.SetActive(false);
				// justUnpaused stops the pause-open check in the gameplay section from seeing this
				// same key press and pausing again in this frame. It is cleared at the end of that
				// section.
				justUnpaused = true;
				Screen.lockCursor = true;
			}
			else if (dontExit == false)
			{
				// Menus 1 and 2 close only when nothing is unsaved. Otherwise a save prompt opens
				// and menu keeps its value. Menu 2 steps back to 1, and menu 1 steps back to 0.
				if (menu == 1)
				{
					if (GUIscr.UnsavedChanges == true)
					{
						GUIscr.SaveGameplayPrompt();
					}
					else
					{
						GUIscr.CloseSettingsMenu();
						menu = 0;
					}
				}
				else if (menu == 2)
				{
					if (GUIscr.UnsavedColors == true)
					{
						GUIscr.SaveColorsPrompt();
					}
					else
					{
						GUIscr.CloseColorTab();
						menu = 1;
					}
				}
			}
			dontExit = false;
		}
		// justDiedTimer must count down to 0 before the respawn key check above accepts a key.
		if (justDiedTimer > 0 && dead == true)
		{
			justDiedTimer -= (1 * Time.deltaTime);
		}
		// Load delay after a scene starts. For loadDelay seconds the tooltip, enemy, level and
		// chapter windows stay active with the chapter image and text hidden, and the listener
		// volume is held at 0. On expiry they are all hidden again and the level's intro flow
		// begins.
		if (loadDelay > 0 && dead == false)
		{
			tooltipWindow.SetActive(true);
			enemyWindow.SetActive(true);
			LevelHeader.SetActive(true);
			ChapterHeader.SetActive(true);
			ChapterHeaderImg.enabled = false;
			ChapterHeaderText.enabled = false;
			loadDelay -= (1 * Time.deltaTime);
			if (loadDelay <= 0)
			{
				tooltipWindow.SetActive(false);
				enemyWindow.SetActive(false);
				LevelHeader.SetActive(false);
				ChapterHeaderImg.enabled = true;
				ChapterHeaderText.enabled = true;
				ChapterHeader.SetActive(false);
				if (noHUD == true)
				{
					DisableHUD();
				}
				// The child AudioListener is re-enabled and the loading screen and both solid
				// backings are turned off on the frame the delay runs out.
				gameObject.GetComponentInChildren<AudioListener>().enabled = true;
				GUIscr.LoadingScreen.SetActive(false);
				GUIscr.SolidBacking.SetActive(false);
				GUIscr.SolidBackingClassic.SetActive(false);
				// StartWords 0, or a level with no ElevatorAnim, takes the pause-menu path. Level
				// 0 then starts the logo opening sequence (talkAtStart with dialogue 1) or fades
				// in from black with the health and ammo windows on. Other levels open the
				// elevator if they have one. StartWords 1 with an elevator goes straight to the
				// title and fade.
				if (PlayerPrefs.GetInt("StartWords") == 0 || ElevatorAnim == null)
				{
					GUIscr.PauseMenu.SetActive(true);
					ConfigMaster.SetActive(false);
					if (CurrentLevel == 0 && talkAtStart && dialogue == 1)
					{
						GUIscr.PauseMenu.SetActive(false);
						OpeningSequence = true;
						DFELogo.SetActive(true);
					}
					else if (CurrentLevel == 0)
					{
						healthWindow.SetActive(true);
						ammoWindow.SetActive(true);
						GUIscr.PauseMenu.SetActive(false);
						GUIscr.Backing.SetActive(false);
						FadeFromBlack.SetActive(true);
					}
					else if (ElevatorAnim != null)
					{
						ElevatorAnim.CrossFade("OpenPermanent", 0.5f);
						MakeNoise(transform.position, false, 0.8f, sounds[33], false);
					}
				}
				else
				{
					ShowTitle = true;
					GUIscr.Backing.SetActive(false);
					ConfigMaster.SetActive(false);
					FadeFromBlack.SetActive(true);
				}
			}
			// During a preload the listener is not forced to 0, so the gradual source fade in the
			// preload block below stays audible.
			if (!isPreLoad)
			{
				AudioListener.volume = 0;
			}
		}
		else
		{
			// Outside the load delay the listener is set back to full volume only when mute equals
			// 1.
			if (mute == 1)
			{
				AudioListener.volume = 1;
			}
		}
		// Logo chain: DFELogo hands over to ROOTLogo for 3 seconds, and DTGLogo hands over to
		// ROOTLogo for 5. When ROOTLogo ends, the intro hands animation plays, both arm renderers
		// are shown and talkAtStart is cleared. The Shoot key skips the current logo, and the
		// else-if chain advances at most one step per frame.
		if (DFELogo.activeSelf || DTGLogo.activeSelf || ROOTLogo.activeSelf)
		{
			logoTimer -= (1 * Time.deltaTime);
			if (logoTimer <= 0 || Input.GetKeyDown(Shoot))
			{
				if (DFELogo.activeSelf)
				{
					ROOTLogo.SetActive(true);
					DFELogo.SetActive(false);
					logoTimer = 3;
				}
				else if (DTGLogo.activeSelf)
				{
					ROOTLogo.SetActive(true);
					DTGLogo.SetActive(false);
					logoTimer = 5;
				}
				else if (ROOTLogo.activeSelf)
				{
					ROOTLogo.SetActive(false);
					ConfigMaster.SetActive(false);
					GUIscr.PauseMenu.SetActive(true);
					pcanim.animation.Play("IntroHands");
					ArmRRend.enabled = true;
					ArmLRend.enabled = true;
					talkAtStart = false;
				}
			}
		}
		// Preload fade-out before a scene change, timed with realtimeSinceStartup so it still runs
		// at timeScale 0. Every 0.03 real seconds musicFade drops by 0.03, so from 1 the sources
		// reach 0 in about 34 steps, roughly one second. The scene loads once at least 2 seconds
		// have passed since startLoadTime and all three volumes are at 0.
		if (isPreLoad)
		{
			if (Time.realtimeSinceStartup - startLoadTime > 2 && LoopMusic.volume <= 0 && soundvol <= 0 && AmbientMusic.volume <= 0)
			{
				AudioListener.volume = 0;
				Application.LoadLevel(levelToLoad);
			}
			else
			{
				if (LoopMusic.volume > 0 || soundvol > 0 || AmbientMusic.volume > 0)
				{
					if (Time.realtimeSinceStartup - lastVolChange > 0.03)
					{
						musicFade -= 0.03f;
						LoopMusic.volume = musicvol * baseVol * musicFade * mastervol;
						PauseMusic.volume = musicvol * baseVol * musicFade * mastervol;
						AmbientMusic.volume = ambientvol * baseVol * musicFade * mastervol;
						// Once soundvol reaches 0 it stays at 0. Otherwise it is recomputed on
						// each step from the saved SoundVol preference scaled by the fade.
						if (soundvol != 0)
						{
							soundvol = PlayerPrefs.GetFloat("SoundVol") * baseVol * musicFade * mastervol;
						}
						if (soundvol <= 0)
						{
							soundvol = 0;
						}
						lastVolChange = Time.realtimeSinceStartup;
						// The clamps are needed because musicFade ends slightly below 0 on the
						// final step, which would otherwise produce negative volumes.
						if (LoopMusic.volume < 0)
						{
							LoopMusic.volume = 0;
						}
						if (soundvol < 0)
						{
							soundvol = 0;
						}
						if (AmbientMusic.volume < 0)
						{
							AmbientMusic.volume = 0;
						}
						// Tagged effect sources are rescaled on each step by their own
						// SoundEffectVolume factor, which is expected on every tagged object with
						// an AudioSource. Ambient sources are set from ambientvol and mastervol
						// without musicFade, so they keep their normal level while the music
						// fades.
						GameObject[] allSourcedSounds = GameObject.FindGameObjectsWithTag("SoundEffect");
						for (int i = 0; i < allSourcedSounds.Length; i++)
						{
							if (allSourcedSounds[i].GetComponent<AudioSource>() != null)
							{
								allSourcedSounds[i].GetComponent<AudioSource>().volume = allSourcedSounds[i].GetComponent<SoundEffectVolume>().vol * soundvol * mastervol;
							}
						}
						GameObject[] allSourcedAmbients = GameObject.FindGameObjectsWithTag("AmbientSound");
						for (int i = 0; i < allSourcedAmbients.Length; i++)
						{
							if (allSourcedAmbients[i].GetComponent<AudioSource>() != null)
							{
								allSourcedAmbients[i].GetComponent<AudioSource>().volume = allSourcedAmbients[i].GetComponent<AmbientSoundVolume>().vol * ambientvol * mastervol;
							}
						}
					}
				}
			}
		}
		// When the fade from black finishes, level 0 either schedules the title 2 seconds later
		// (dialogue 0) or shows the pause menu and backing. The elevator opens unless an opening
		// talk is still pending. TitleDelay is set to 2 for any level other than 0, and also
		// whenever no opening talk is pending.
		if (FadeFromBlack.activeSelf)
		{
			blackFadeDelay -= (1 * Time.deltaTime);
			if (blackFadeDelay <= 0)
			{
				FadeFromBlack.SetActive(false);
				if (CurrentLevel == 0)
				{
					if (dialogue == 0)
					{
						ShowTitle = true;
						TitleDelay = 2;
					}
					else
					{
						GUIscr.PauseMenu.SetActive(true);
						ConfigMaster.SetActive(false);
						GUIscr.Backing.SetActive(true);
					}
				}
				if (ElevatorAnim != null)
				{
					if (talkAtStart == false || dialogue == 0)
					{
						ElevatorAnim.CrossFade("OpenPermanent", 0.5f);
						MakeNoise(transform.position, false, 0.8f, sounds[33], false);
					}
				}
				if (CurrentLevel != 0)
				{
					TitleDelay = 2;
				}
				if (talkAtStart == false)
				{
					TitleDelay = 2;
				}
			}
		}
		// Epilogue: after beginEpilogueFade seconds the screen fades to black for 1.5 seconds,
		// then the credits appear with ConfigMaster active.
		if (beginEpilogueFade > 0)
		{
			beginEpilogueFade -= (1 * Time.deltaTime);
			if (beginEpilogueFade <= 0)
			{
				FadeToBlack.SetActive(true);
				fadeToBlackDelay = 1.5f;
			}
		}
		if (FadeToBlack.activeSelf)
		{
			fadeToBlackDelay -= (1 * Time.deltaTime);
			if (fadeToBlackDelay <= 0)
			{
				ConfigMaster.SetActive(true);
				Credits.SetActive(true);
				FadeToBlack.SetActive(false);
			}
		}
		// ElevatorDelay opens the elevator once on reaching zero and is zeroed so it cannot fire
		// twice. ElevatorAnim is expected to be set whenever this delay is armed.
		if (ElevatorDelay > 0)
		{
			ElevatorDelay -= (1 * Time.deltaTime);
			if (ElevatorDelay <= 0)
			{
				ElevatorDelay = 0;
				ElevatorAnim.CrossFade("OpenPermanent", 0.5f);
				MakeNoise(transform.position, false, 0.8f, sounds[33], false);
			}
		}
		// TitleDelay leads into the title: sounds[35] plays, LevelHeader appears, and titleTimer
		// gives it 11 seconds.
		if (TitleDelay > 0)
		{
			TitleDelay -= (1 * Time.deltaTime);
			if (TitleDelay <= 0)
			{
				MakeNoise(transform.position, false, 1, sounds[35], false);
				ConfigMaster.SetActive(false);
				LevelHeader.SetActive(true);
				titleTimer = 11;
				ShowTitle = true;
			}
		}
		// The title countdown runs only while a header is visible. On expiry both headers are
		// hidden and the pause menu and backing shown. ShowTitle stays true if the chapter header
		// was up, but with both headers now off the countdown no longer runs.
		if (ShowTitle)
		{
			if (LevelHeader.activeSelf || ChapterHeader.activeSelf)
			{
				titleTimer -= (1 * Time.deltaTime);
				if (titleTimer <= 0)
				{
					if (ChapterHeader.activeSelf == false)
					{
						ShowTitle = false;
					}
					GUIscr.PauseMenu.SetActive(true);
					GUIscr.Backing.SetActive(true);
					LevelHeader.SetActive(false);
					ChapterHeader.SetActive(false);
					ConfigMaster.SetActive(false);
				}
			}
		}
		// Vertical look is locked during the load delay and after death. Otherwise it is released,
		// unless specialLook is on, in which case it keeps its last value.
		if (loadDelay > 0 || dead == true)
		{
			lockVerticalLooking = true;
		}
		else
		{
			if (dead == false && specialLook == false)
			{
				lockVerticalLooking = false;
			}
		}
		if (dead)
		{
			lockVerticalLooking = true;
			// While dead, the put-away animation for the equipped weapon (1, 2 or 3) is requested
			// on every frame.
			if (weapon == 1)
			{
				pcanim.animation.CrossFade("AwayBlackjack", 0.1f);
			}
			else if (weapon == 2)
			{
				pcanim.animation.CrossFade("AwayPistol", 0.1f);
			}
			else if (weapon == 3)
			{
				pcanim.animation.CrossFade("AwayShotgun", 0.1f);
			}
		}
		// The opening talk is consumed on the first frame after the load delay and fade have
		// finished. Other levels start it with BeginShellTalk(0, 0), while level 0 only clears the
		// flag.
		if (talkAtStart && loadDelay <= 0 && FadeFromBlack.activeSelf == false)
		{
			if (CurrentLevel != 0)
			{
				BeginShellTalk(0, 0);
				talkAtStart = false;
			}
			else
			{
				talkAtStart = false;
			}
		}
		// Advancing dialogue uses Shoot or jump, or any key at CurrentLevel -20 once the end of
		// the file is reached. isNewTalk is a 3-frame lockout so one press cannot skip several
		// lines. At EOF, EndFile closes the dialogue instead of advancing, and on level -20 that
		// last press plays no click.
		if (Input.GetKeyDown(Shoot) || Input.GetKeyDown(jump) || CurrentLevel == -20 && isEOF && Input.anyKeyDown)
		{
			if (isNewTalk <= 0 && isShellTalking)
			{
				if (CurrentLevel != -20 || isEOF == false)
				{
					MakeNoise(transform.position, false, 0.5f, sounds[29], false);
				}
				if (isEOF)
				{
					EndFile();
				}
				else
				{
					isNewTalk = 3;
					currentWords++;
					checkEOF(dialogueGroup);
				}
			}
		}
		if (isNewTalk > 0)
		{
			isNewTalk--;
		}
		// The blood overlay is hidden once its AlphaSwap index reaches the last texture.
		if (Codeblood.GetComponent<AlphaSwap>().i >= Codeblood.GetComponent<AlphaSwap>().tex.Length - 1)
		{
			Codeblood.renderer.enabled = false;
		}
		// The move vectors are built from xMove and zMove as the previous frame left them. xMove
		// runs along the body's local x axis (forward and back) and zMove along local z (left and
		// right). On the ground they follow the current rotation; in the air they use moveHold,
		// the facing captured at takeoff, so turning mid-jump does not steer directly.
		moveDirection = new Vector3(xMove, 0, 0);
		if (jumping == false)
		{
			moveDirection = transform.TransformDirection(moveDirection);
		}
		else if (moveHold != null)
		{
			moveDirection = moveHold.TransformDirection(moveDirection);
		}
		moveDirection2 = new Vector3(0, 0, zMove);
		if (jumping == false)
		{
			moveDirection2 = transform.TransformDirection(moveDirection2);
		}
		else if (moveHold != null)
		{
			moveDirection2 = moveHold.TransformDirection(moveDirection2);
		}
		// Vertical motion: Jump is scaled by Gravity, a further Gravity times deltaTime is
		// subtracted, and the result is moved with FallDamp. This Move runs on every frame,
		// outside the gameplay gate.
		moveDirection3 = new Vector3(0, Jump, 0);
		moveDirection3 = transform.TransformDirection(moveDirection3);
		moveDirection3 *= Gravity;
		moveDirection3.y -= Gravity * Time.deltaTime;
		CharacterController cc = gameObject.GetComponent<CharacterController>();
		cc.Move(moveDirection3 * FallDamp * Time.deltaTime);
		// While isBindingKeys is set, Left Shift is bound here directly and the bind popup is
		// closed.
		if (Input.GetKeyDown(KeyCode.LeftShift) && isBindingKeys)
		{
			BindKey(KeyToBeBound, KeyCode.LeftShift);
			GUIscr.CloseBindPopUp();
		}
		RaycastHit hit;
		// Scripted look at CurrentLevel -20: the body turns toward LookTarget at rate 6 and the
		// aim node at rate 3, even on frames where the gameplay section does not run. LookRotation
		// points local +z at the target, but this body moves forward along local +x, so
		// subtracting 90 from the yaw puts +x on the target.
		if (specialLook && CurrentLevel == -20)
		{
			Quaternion q = Quaternion.LookRotation(LookTarget.position - transform.position);
			q.x = 0;
			q.z = 0;
			Vector3 v = q.eulerAngles;
			q.eulerAngles = new Vector3(v.x, q.eulerAngles.y - 90, q.eulerAngles.z);
			transform.rotation = Quaternion.Slerp(transform.rotation, q, 6 * Time.deltaTime);
			specialCamForward.LookAt(LookTarget);
			aimNode.rotation = Quaternion.Slerp(aimNode.rotation, specialCamForward.rotation, 3 * Time.deltaTime);
		}
		// Gameplay section. It runs only while unpaused, with health above 0, after the load
		// delay, outside the 3-frame dialogue lockout and outside the logo opening sequence.
		if (!isPaused && health > 0 && loadDelay <= 0 && isNewTalk <= 0 && OpeningSequence == false)
		{
			Player = transform;
			if (!specialLook)
			{
				aimNode.rotation = Quaternion.Slerp(aimNode.rotation, camForward.rotation, 6 * Time.deltaTime);
			}
			else
			{
				// On other levels specialLook turns the body toward LookTarget only while
				// grounded, and it forces the idle pose of the equipped weapon.
				if (!jumping)
				{
					Quaternion q = Quaternion.LookRotation(LookTarget.position - transform.position);
					q.x = 0;
					q.z = 0;
					Vector3 v = q.eulerAngles;
					q.eulerAngles = new Vector3(v.x, q.eulerAngles.y - 90, q.eulerAngles.z);
					transform.rotation = Quaternion.Slerp(transform.rotation, q, 6 * Time.deltaTime);
					specialCamForward.LookAt(LookTarget);
					aimNode.rotation = Quaternion.Slerp(aimNode.rotation, specialCamForward.rotation, 3 * Time.deltaTime);
					if (weapon == 1)
					{
						pcanim.animation.CrossFade("IdleBlackjack", 0.1f);
					}
					else if (weapon == 2)
					{
						pcanim.animation.CrossFade("IdlePistol", 0.1f);
					}
					else if (weapon == 3)
					{
						pcanim.animation.CrossFade("IdleShotgun", 0.1f);
					}
				}
			}
			// Both run-time counters advance only on active gameplay frames, so pauses, dialogue
			// lockouts and load delays are not counted.
			LevelRunTime += (1 * Time.deltaTime);
			LevelLongRunTime += (1 * Time.deltaTime);
			// Any detection sets HasBeenDetected in the saved prefs, and nothing here clears it.
			if (Detections > 0)
			{
				PlayerPrefs.SetInt("HasBeenDetected", 1);
			}
			// RecentKills is reset when DoubleKillTimer runs out, and 0 is the timer's idle value.
			if (DoubleKillTimer > 0)
			{
				DoubleKillTimer -= (1 * Time.deltaTime);
				if (DoubleKillTimer <= 0)
				{
					DoubleKillTimer = 0;
					RecentKills = 0;
				}
			}
			if (dodgeDelay > 0)
			{
				dodgeDelay -= (1 * Time.deltaTime);
			}
			// Every 0.3 seconds this checks the headshot achievement and casts a 4-unit ray down
			// to pick footstep clips. Vent steps (step 24) start only when the floor material uses
			// ventMat's shader and the controller is not at normalHeight. Leaving that state
			// returns step to 0, while a hit without a renderer or main texture changes nothing.
			ventCheckTimer -= (1 * Time.deltaTime);
			if (ventCheckTimer <= 0)
			{
				if (PlayerPrefs.GetInt("Headshots") > 10000)
				{
					GainAchievement("HeadshotAchieve");
				}
				if (Physics.Raycast(transform.position, transform.up * -1, out hit, 4, fallMask) && hit.collider.gameObject.renderer != null && hit.collider.gameObject.renderer.material.mainTexture != null)
				{
					if (hit.collider.gameObject.renderer.material.shader == ventMat.shader && cc.height != normalHeight)
					{
						if (ventSounds == false && CanPlayVentSound)
						{
							ventSounds = true;
							step = 24;
						}
					}
					else
					{
						if (ventSounds == true)
						{
							step = 0;
						}
						ventSounds = false;
					}
				}
				ventCheckTimer = .3f;
			}
			if (Input.GetKeyDown(KeyCode.B) && hasFlyCam)
			{
				ActivateFreeCam();
			}
			// Holler both calls MakeSound on this transform with 30 and plays sounds[17] at half
			// volume.
			if (Input.GetKeyDown(Holler))
			{
				MakeSound(transform, 30);
				MakeNoise(transform.position, false, 0.5f, sounds[17], false);
			}
			// Ambient track switch. The old track fades out at 0.55 per second until ambientFade
			// is 0.05 or less, about 1.7 seconds from 1. CurrentAmbientTrack then starts at a
			// random whole second from 10 to 299 and fades in at 0.35 per second, about 2.9
			// seconds to full.
			if (SwitchingAmbient == true)
			{
				if (AmbientFadingOut == true)
				{
					ambientFade -= (.55f * Time.deltaTime);
					AmbientMusic.volume = ambientvol * baseVol * mastervol * ambientFade;
					if (ambientFade <= .05f)
					{
						AmbientMusic.clip = CurrentAmbientTrack;
						AmbientMusic.time = Random.Range(10, 300);
						AmbientMusic.Play();
						AmbientFadingOut = false;
						ambientFade = 0;
						AmbientMusic.volume = ambientvol * baseVol * mastervol;
					}
				}
				else if (AmbientFadingOut == false)
				{
					ambientFade += (.35f * Time.deltaTime);
					AmbientMusic.volume = ambientvol * baseVol * mastervol * ambientFade;
					if (ambientFade >= 1)
					{
						ambientFade = 1;
						AmbientMusic.volume = ambientvol * baseVol * mastervol;
						SwitchingAmbient = false;
					}
				}
			}
			// fallacyFade is idle at exactly 1. Setting it below 1 fades LoopMusic at 0.15 per
			// second, so from 0.9 this takes 6 seconds. At 0 the same clip restarts from its
			// beginning at full volume.
			if (fallacyFade != 1)
			{
				fallacyFade -= (.15f * Time.deltaTime);
				if (fallacyFade <= 0)
				{
					fallacyFade = 1;
					LoopMusic.Stop();
					LoopMusic.volume = musicvol * baseVol * fallacyFade * mastervol;
					LoopMusic.Play();
				}
				else
				{
					LoopMusic.volume = musicvol * baseVol * fallacyFade * mastervol;
				}
			}
			// The current enemy and the enemy meter are refreshed every 0.1 seconds.
			enemyCheckDelay -= (1 * Time.deltaTime);
			if (enemyCheckDelay <= 0)
			{
				if (CurrentEnemy != null)
				{
					UpdateCurrentEnemy();
				}
				CheckForEnemyAndSetMeter();
				enemyCheckDelay = .1f;
			}
			// When EnemyMeterTimer expires it clears CurrentEnemy and hides the enemy window. -5
			// is its idle value, so the positive test stays false until the timer is armed again.
			if (EnemyMeterTimer > 0)
			{
				EnemyMeterTimer -= (1 * Time.deltaTime);
				if (EnemyMeterTimer <= 0)
				{
					CurrentEnemy = null;
					enemyWindow.SetActive(false);
					EnemyMeterTimer = -5;
				}
			}
			// CheckIfInCombat runs whenever fightingCheckTimer is at or below 0, and this code
			// only counts that timer down.
			fightingCheckTimer -= (1 * Time.deltaTime);
			beginCombatFadeTimer -= (1 * Time.deltaTime);
			if (fightingCheckTimer <= 0)
			{
				CheckIfInCombat();
			}
			// Combat music fade, held off while beginCombatFadeTimer or postBossSilence is still
			// positive. With battleMusic set, musicFade rises at 0.25 per second to 1, which takes
			// 4 seconds from 0. Otherwise it falls at 0.15 per second, and at 0.05 or less
			// LoopMusic switches to Music[3] at full volume.
			if (isFadingMusic && beginCombatFadeTimer <= 0 && postBossSilence <= 0)
			{
				if (battleMusic == true)
				{
					musicFade += (.25f * Time.deltaTime);
					LoopMusic.volume = musicvol * baseVol * musicFade * mastervol;
					PauseMusic.volume = musicvol * baseVol * musicFade * mastervol;
					if (musicFade >= 1)
					{
						isFadingMusic = false;
						musicFade = 1;
						LoopMusic.volume = musicvol * baseVol * mastervol;
						PauseMusic.volume = musicvol * baseVol * mastervol;
					}
				}
				else if (battleMusic == false)
				{
					musicFade -= (.15f * Time.deltaTime);
					LoopMusic.volume = musicvol * baseVol * musicFade * mastervol;
					PauseMusic.volume = musicvol * baseVol * musicFade * mastervol;
					if (musicFade <= .05f)
					{
						LoopMusic.clip = Music[3];
						LoopMusic.Play();
						isFadingMusic = false;
						musicFade = 1;
						LoopMusic.volume = musicvol * baseVol * mastervol;
						PauseMusic.volume = musicvol * baseVol * mastervol;
					}
				}
			}
			// When postBossSilence ends, Music[4] is replaced by Music[3] and both music sources
			// return to full volume.
			if (postBossSilence > 0)
			{
				postBossSilence -= (1 * Time.deltaTime);
				if (postBossSilence <= 0)
				{
					if (LoopMusic.clip == Music[4])
					{
						LoopMusic.clip = Music[3];
						LoopMusic.Play();
					}
					LoopMusic.volume = musicvol * baseVol * mastervol;
					PauseMusic.volume = musicvol * baseVol * mastervol;
				}
			}
			// The weapon, movement and look handling below is skipped under specialLook unless the
			// player is jumping.
			if (specialLook == false || jumping == true)
			{
				// casting is true while carrying or while any firing, reloading, tapping, lowering
				// or equip clip plays. It blocks the idle and run animation choice and the wall
				// check.
				if (isCarrying || pcanim.animation.IsPlaying("FireShotgun2") || pcanim.animation.IsPlaying("FirePistol1") || pcanim.animation.IsPlaying("StopLoadShotgun") || pcanim.animation.IsPlaying("LoadShotgun") || pcanim.animation.IsPlaying("StartLoadShotgun") || pcanim.animation.IsPlaying("TapShotgun") || pcanim.animation.IsPlaying("UpShotgun") || pcanim.animation.IsPlaying("AwayPistol") || pcanim.animation.IsPlaying("AwayShotgun") || pcanim.animation.IsPlaying("DownShotgun") || pcanim.animation.IsPlaying("AwayBlackjack") || pcanim.animation.IsPlaying("DownBlackjack") || pcanim.animation.IsPlaying("UpBlackjack") || pcanim.animation.IsPlaying("TapBlackjack") || pcanim.animation.IsPlaying("SwingBlackjack") || pcanim.animation.IsPlaying("EquipBlackjack") || pcanim.animation.IsPlaying("UnEquipBlackjack") || pcanim.animation.IsPlaying("EquipShotgun") || pcanim.animation.IsPlaying("EquipPistol") || pcanim.animation.IsPlaying("UnEquipShotgun") || pcanim.animation.IsPlaying("UnEquipPistol") || pcanim.animation.IsPlaying("TapPistol") || pcanim.animation.IsPlaying("UpPistol") || pcanim.animation.IsPlaying("DownPistol") || pcanim.animation.IsPlaying("ReloadPistol") || pcanim.animation.IsPlaying("FirePistol2") || pcanim.animation.IsPlaying("FirePistol3"))
				{
					casting = true;
				}
				else
				{
					casting = false;
				}
				// weaponDown covers the lower, raise and put-away clips. Firing, reloading, wheel
				// switching and the number keys all wait while it is true.
				if (pcanim.animation.IsPlaying("UpBlackjack") || pcanim.animation.IsPlaying("FireShotgun2") || pcanim.animation.IsPlaying("DownBlackjack") || pcanim.animation.IsPlaying("UpShotgun") || pcanim.animation.IsPlaying("AwayShotgun") || pcanim.animation.IsPlaying("DownShotgun") || pcanim.animation.IsPlaying("AwayBlackjack") || pcanim.animation.IsPlaying("UpPistol") || pcanim.animation.IsPlaying("DownPistol") || pcanim.animation.IsPlaying("AwayPistol"))
				{
					weaponDown = true;
				}
				else
				{
					weaponDown = false;
				}
				// Automatic reload when the clip is empty and reserve ammo remains, once no dodge,
				// carry, lower, equip or fire clip is in the way. The pistol reloads in one
				// animation. The shotgun enters the shell loading loop below unless it is already
				// loading or held up.
				if (clip[weapon] <= 0 && ammo[weapon] > 0 && isDodging == false && isCarrying == false && weaponDown == false && pcanim.animation.IsPlaying("EquipShotgun") == false && pcanim.animation.IsPlaying("EquipPistol") == false && pcanim.animation.IsPlaying("UnEquipShotgun") == false && pcanim.animation.IsPlaying("UnEquipPistol") == false && pcanim.animation.IsPlaying("FirePistol1") == false && pcanim.animation.IsPlaying("FirePistol2") == false && pcanim.animation.IsPlaying("FirePistol3") == false && pcanim.animation.IsPlaying("FireShotgun2") == false)
				{
					if (weapon == 2)
					{
						gunAnim[weapon].animation.CrossFade("Reload", 0.05f);
						pcanim.animation.CrossFade("ReloadPistol", 0.05f);
					}
					else if (weapon == 3 && isLoadingShotgun == false && pcanim.animation.IsPlaying("HoldUpShotgun") == false)
					{
						pcanim.animation.CrossFade("StartLoadShotgun", 0.01f);
						isLoadingShotgun = true;
					}
				}
				// On level 5 the clearance dialogue BeginShellTalk(4, 1) starts once, the first
				// time Clearance reaches 3.
				if (CurrentLevel == 5 && shellTalkedOfClear == false && Clearance >= 3)
				{
					BeginShellTalk(4, 1);
					shellTalkedOfClear = true;
				}
				// In the triggered boss fight, once Music[1] stops playing, Music[7] takes over
				// and loops.
				if (isBossTriggered && CurrentLevel == 9 && LoopMusic.clip == Music[1] && LoopMusic.isPlaying == false)
				{
					LoopMusic.clip = Music[7];
					LoopMusic.loop = true;
					LoopMusic.Play();
				}
				// Only running at full standing height counts as loud. Walking or any reduced
				// height is sneaky, which halves step frequency and lowers step volume.
				if (isRunning && cc.height == normalHeight)
				{
					beingSneaky = false;
				}
				else
				{
					beingSneaky = true;
				}
				// Standing still on a vent resets the clip to 24, so the next run of steps starts
				// from it.
				if (!moving && step == 25)
				{
					step = 24;
				}
				// A footstep sounds every 0.375 seconds when not sneaky and every 0.75 seconds
				// when sneaky, at volume 1 or 0.6, which drops to 0.3 or 0.2 on vents. step
				// alternates between 0 and 1 on normal floors and between 24 and 25 on vents,
				// selecting the clip from sounds.
				if (moving == true && jumping == false)
				{
					stepDelay -= (1 * Time.deltaTime);
					if (stepDelay <= 0)
					{
						if (beingSneaky == false)
						{
							stepDelay = .375f;
						}
						if (beingSneaky == true)
						{
							stepDelay = .75f;
						}
						if (beingSneaky == false)
						{
							if (ventSounds == false)
							{
								MakeNoise(FootNode.position, false, 1, sounds[step], false);
							}
							else
							{
								MakeNoise(FootNode.position, false, 0.3f, sounds[step], false);
							}
						}
						else
						{
							if (ventSounds == false)
							{
								MakeNoise(FootNode.position, false, 0.6f, sounds[step], false);
							}
							else
							{
								MakeNoise(FootNode.position, false, 0.2f, sounds[step], false);
							}
						}
						if (ventSounds == false)
						{
							if (step == 0)
							{
								step = 1;
							}
							else if (step == 1)
							{
								step = 0;
							}
						}
						else
						{
							if (step == 24)
							{
								step = 25;
							}
							else if (step == 25)
							{
								step = 24;
							}
						}
					}
				}
				// While standing still, stepDelay is preset to 0.1 (not sneaky) or 0.3 (sneaky),
				// so the first step after starting to move comes quickly. In the air it is 0, so a
				// step sounds on the first grounded moving frame.
				if (!moving)
				{
					if (!beingSneaky)
					{
						stepDelay = .1f;
					}
					if (beingSneaky)
					{
						stepDelay = .3f;
					}
				}
				if (jumping)
				{
					stepDelay = 0;
				}
				// Shotgun loading loop. After StartLoadShotgun, LoadShotgun is replayed each time
				// it ends while the clip is below clipSize, ammo exceeds the clip and no stop was
				// requested. StopLoadShotgun then plays once, and when it ends all three loading
				// flags are cleared. Shoot during loading sets stopLoadingShotgun to end the loop
				// early.
				if (isLoadingShotgun)
				{
					if (pcanim.animation.IsPlaying("StartLoadShotgun") == false && stoppingLoadShotgun == false)
					{
						if (clip[weapon] < clipSize[weapon] && ammo[weapon] > clip[weapon] && stopLoadingShotgun == false)
						{
							if (pcanim.animation.IsPlaying("LoadShotgun") == false)
							{
								pcanim.animation.CrossFade("LoadShotgun", 0.05f);
								casting = true;
							}
						}
						else
						{
							if (pcanim.animation.IsPlaying("LoadShotgun") == false)
							{
								pcanim.animation.CrossFade("StopLoadShotgun", 0.05f);
								gunAnim[weapon].animation.CrossFade("StopLoading", 0.05f);
								shellRend.enabled = false;
								stoppingLoadShotgun = true;
								casting = true;
							}
						}
					}
					if (stoppingLoadShotgun && pcanim.animation.IsPlaying("StopLoadShotgun") == false)
					{
						isLoadingShotgun = false;
						stopLoadingShotgun = false;
						stoppingLoadShotgun = false;
						shellRend.enabled = false;
					}
				}
				// Use first calls UseObject, then tries Pickup only if the player is not carrying
				// afterwards.
				if (Input.GetKeyDown(use) && isDodging == false)
				{
					UseObject();
					if (!isCarrying)
					{
						Pickup();
					}
				}
				// Holding a weapon up is allowed for the pistol and shotgun when no lower, raise,
				// put-away or equip clip is playing. checkForWall runs only when holding up is
				// possible and the player is not carrying, casting or dodging.
				if (weapon != 1 && pcanim.animation.IsPlaying("UpShotgun") == false && pcanim.animation.IsPlaying("AwayShotgun") == false && pcanim.animation.IsPlaying("AwayPistol") == false && pcanim.animation.IsPlaying("DownShotgun") == false && pcanim.animation.IsPlaying("UnEquipShotgun") == false && pcanim.animation.IsPlaying("UpPistol") == false && pcanim.animation.IsPlaying("DownPistol") == false && pcanim.animation.IsPlaying("UnEquipPistol") == false && pcanim.animation.IsPlaying("EquipShotgun") == false && pcanim.animation.IsPlaying("EquipPistol") == false)
				{
					canHoldUpWeapon = true;
				}
				else
				{
					canHoldUpWeapon = false;
				}
				if (pcanim.animation.IsPlaying("HoldUpPistol") || pcanim.animation.IsPlaying("HoldUpShotgun"))
				{
					isHoldingUpWeapon = true;
				}
				else
				{
					isHoldingUpWeapon = false;
				}
				if (isCarrying == false && casting == false && canHoldUpWeapon && isDodging == false)
				{
					checkForWall();
				}
				// The tap key replays the weapon's tap clip for as long as it is held, and on the
				// shotgun it also aborts a load.
				if (Input.GetKey(tap) && isDodging == false && weaponDown == false)
				{
					if (weapon == 2)
					{
						pcanim.animation.CrossFade("TapPistol", 0.2f);
					}
					else if (weapon == 1)
					{
						pcanim.animation.CrossFade("TapBlackjack", 0.2f);
					}
					else if (weapon == 3)
					{
						pcanim.animation.CrossFade("TapShotgun", 0.2f);
					}
					if (weapon == 3 && isLoadingShotgun)
					{
						HardStopReload();
					}
				}
				// Leaning: lean 1 is left and lean 2 is right, and the opposite lean key is
				// ignored while one is active. With the key released, the aim node moves back
				// along its right axis at 2.6 units per second until its local y matches camMain.
				// It snaps if it passes, and lean then returns to 0.
				if (Input.GetKey(LeanLeft) && lean != 2 && isDodging == false)
				{
					LeanL();
				}
				else if (Input.GetKey(LeanRight) && lean != 1 && isDodging == false)
				{
					LeanR();
				}
				else if (lean == 1)
				{
					if (aimNode.localPosition.y < camMain.localPosition.y)
					{
						aimNode.Translate(aimNode.right * 2.6f * Time.deltaTime, Space.World);
					}
					else if (aimNode.localPosition.y > camMain.localPosition.y)
					{
						aimNode.localPosition = new Vector3(aimNode.localPosition.x, camMain.localPosition.y, aimNode.localPosition.z);
					}
					if (aimNode.localPosition.y == camMain.localPosition.y)
					{
						lean = 0;
					}
				}
				else if (lean == 2)
				{
					if (aimNode.localPosition.y > camMain.localPosition.y)
					{
						aimNode.Translate(aimNode.right * -2.6f * Time.deltaTime, Space.World);
					}
					else if (aimNode.localPosition.y < camMain.localPosition.y)
					{
						aimNode.localPosition = new Vector3(aimNode.localPosition.x, camMain.localPosition.y, aimNode.localPosition.z);
					}
					if (aimNode.localPosition.y == camMain.localPosition.y)
					{
						lean = 0;
					}
				}
				// While leaning with the pistol or shotgun, the held-up pose is played.
				if (lean != 0 && canHoldUpWeapon)
				{
					if (weapon == 2)
					{
						pcanim.animation.CrossFade("HoldUpPistol", 0.2f);
					}
					else if (weapon == 3)
					{
						pcanim.animation.CrossFade("HoldUpShotgun", 0.01f);
					}
				}
				// theme 1 makes running the default, so toggleSpeed then switches to sneaking
				// instead of running.
				if (theme == 1)
				{
					RunByDefault = true;
				}
				else
				{
					RunByDefault = false;
				}
				// With isSneakToggle, each toggleSpeed press flips between run and sneak; without
				// it, holding the key inverts the default. speedMax is set to 5 for running or 2
				// for sneaking. speed only changes at once when standing, uncrouched and grounded;
				// otherwise landing or standing up applies speedMax later.
				if (Input.GetKeyDown(toggleSpeed) && isSneakToggle == true)
				{
					if (isRunning == true)
					{
						isRunning = false;
						if (crouching == false && cc.height == normalHeight && jumping == false)
						{
							speed = 2;
							beingSneaky = true;
						}
						speedMax = 2;
					}
					else
					{
						if (isRunning == false)
						{
							isRunning = true;
							if (crouching == false && cc.height == normalHeight && jumping == false)
							{
								speed = 5;
								beingSneaky = false;
							}
							speedMax = 5;
						}
					}
				}
				if (isSneakToggle == false)
				{
					if (Input.GetKey(toggleSpeed) == true)
					{
						if (RunByDefault == true)
						{
							isRunning = false;
							if (crouching == false && cc.height == normalHeight && jumping == false)
							{
								speed = 2;
								beingSneaky = true;
							}
							speedMax = 2;
						}
						else
						{
							isRunning = true;
							if (crouching == false && cc.height == normalHeight && jumping == false)
							{
								speed = 5;
								beingSneaky = false;
							}
							speedMax = 5;
						}
					}
					else
					{
						if (RunByDefault)
						{
							isRunning = true;
							if (crouching == false && cc.height == normalHeight && jumping == false)
							{
								speed = 5;
								beingSneaky = false;
							}
							speedMax = 5;
						}
						else
						{
							isRunning = false;
							if (crouching == false && cc.height == normalHeight && jumping == false)
							{
								speed = 2;
								beingSneaky = true;
							}
							speedMax = 2;
						}
					}
				}
				// A set justThrew ends the carry on this pass without handling any carry input.
				if (justThrew)
				{
					justThrew = false;
					isCarrying = false;
				}
				else
				{
					if (isCarrying == true)
					{
						// While carrying, a body is moved each frame by Carry, Shoot throws and
						// Drop drops.
						if (isBody)
						{
							Carry();
						}
						if (Input.GetKeyDown(Shoot))
						{
							Throw();
						}
						if (Input.GetKeyDown(Drop))
						{
							DropItem();
						}
					}
				}
				// In toggle mode each crouch press flips crouching. Otherwise crouching follows
				// the held key.
				if (isCrouchToggle == true)
				{
					if (Input.GetKeyDown(crouch) && isDodging == false)
					{
						if (crouching)
						{
							crouching = false;
						}
						else if (!crouching)
						{
							crouching = true;
						}
					}
				}
				else if (Input.GetKey(crouch))
				{
					crouching = true;
				}
				else
				{
					crouching = false;
				}
				// Opening the pause menu. continueLevelHeader and continueChapterHeader record
				// which header was visible before both are hidden. Setting timeScale to 0 freezes
				// every deltaTime countdown until resume.
				if (Input.GetKeyDown(Pause) && isPaused == false && justUnpaused == false && FadeFromBlack.activeSelf == false && OpeningSequence == false)
				{
					if (LevelHeader.activeSelf)
					{
						continueLevelHeader = true;
					}
					if (ChapterHeader.activeSelf)
					{
						continueChapterHeader = true;
					}
					GUIscr.PauseMenu.SetActive(true);
					GUIscr.Backing.SetActive(true);
					if (ChapterHeader.activeSelf == false)
					{
						ShowTitle = false;
					}
					LevelHeader.SetActive(false);
					ChapterHeader.SetActive(false);
					if (CurrentLevel >= 0 || CurrentLevel == -20)
					{
						if (LoopMusic.isPlaying)
						{
							// A track already at its end is not marked for resume. Otherwise its
							// position is saved and it is paused rather than stopped.
							if (LoopMusic.time >= LoopMusic.clip.length)
							{
								musicToUnpause = false;
							}
							else
							{
								SongPausedPoint = LoopMusic.time;
								LoopMusic.Pause();
								musicToUnpause = true;
							}
						}
						PauseMusic.Play();
					}
					isPaused = true;
					DisableHUD();
					Time.timeScale = 0;
					Screen.lockCursor = false;
					menu = 0;
					ConfigMaster.SetActive(true);
					// theme 1 shows the black menu style, and any other value shows the classic
					// one.
					if (theme == 1)
					{
						blackTheme.SetActive(true);
						classicTheme.SetActive(false);
					}
					else
					{
						blackTheme.SetActive(false);
						classicTheme.SetActive(true);
					}
				}
				// Dodge needs a left or right key, the 0.5-second cooldown, full standing height,
				// ground contact and no stagger. A MoveHolder copy is turned 90 degrees so its
				// forward matches the body's forward (+x), then a further +90 for right or -90 for
				// left. That leaves its forward on the body's right (-z) or left (+z). The dodge
				// also cancels any reload and forces running.
				if (Input.GetKeyDown(Dodge) && dodgeDelay <= 0 && isDodging == false && cc.height == normalHeight && jumping == false && staggering == false)
				{
					if (Input.GetKey(right) || Input.GetKey(left))
					{
						dodgeDelay = .5f;
						MakeNoise(transform.position, false, 0.3f, sounds[14], false);
						HardStopReload();
						if (!isCarrying)
						{
							if (weapon == 1)
							{
								pcanim.animation.CrossFade("RunBlackjack", 0.1f);
							}
							else if (weapon == 2)
							{
								pcanim.animation.CrossFade("RunPistol", 0.1f);
							}
							else if (weapon == 3)
							{
								pcanim.animation.CrossFade("RunShotgun", 0.01f);
							}
						}
						isDodging = true;
						DodgeHolder = (GameObject)Instantiate(MoveHolder, transform.position, transform.rotation);
						DodgeHolder.transform.Rotate(Vector3.up * 90);
						DodgeHolder.name = "DodgeHolder";
						if (Input.GetKey(right))
						{
							DodgeHolder.transform.Rotate(Vector3.up * 90);
						}
						else if (Input.GetKey(left))
						{
							DodgeHolder.transform.Rotate(Vector3.up * -90);
						}
						if (!isRunning)
						{
							isRunning = true;
							beingSneaky = false;
							speedMax = 5;
							speed = 5;
						}
					}
				}
				// The dodge moves 20 units per second along the holder until dodgeTimer runs out.
				// With the reset value of 0.2, that is about 4 units, and the holder is then
				// destroyed.
				if (isDodging)
				{
					cc.Move(DodgeHolder.transform.forward * 20 * Time.deltaTime);
					dodgeTimer -= (1 * Time.deltaTime);
					if (dodgeTimer <= 0)
					{
						dodgeTimer = .2f;
						isDodging = false;
						Destroy(DodgeHolder);
					}
				}
				if (justRolled > 0)
				{
					justRolled -= (1 * Time.deltaTime);
				}
				// reloading reflects the gun's Reload clip when the weapon has a gun animator.
				// Otherwise it reflects the arm clips Reload1 to Reload3. The value is frozen
				// while rolling.
				if (!isRolling)
				{
					if (gunAnim[weapon] != null)
					{
						if (gunAnim[weapon].animation.IsPlaying("Reload"))
						{
							reloading = true;
						}
						else
						{
							reloading = false;
						}
					}
					else if (pcanim.animation.IsPlaying("Reload1") || pcanim.animation.IsPlaying("Reload2") || pcanim.animation.IsPlaying("Reload3"))
					{
						reloading = true;
					}
					else
					{
						reloading = false;
					}
				}
				// The scroll wheel also cycles spellType between 1 and 2 in either direction, and
				// weapon switching further down reads the same axis.
				if (Input.GetAxis("WeaponScroll") > 0)
				{
					if (spellType < 2)
					{
						spellType++;
					}
					else
					{
						spellType = 1;
					}
				}
				if (Input.GetAxis("WeaponScroll") < 0)
				{
					if (spellType > 1)
					{
						spellType--;
					}
					else
					{
						spellType = 2;
					}
				}
				// The camera falls back to its Still clip whenever no roll, flinch or shake clip
				// is playing.
				if (!isRolling && !CameraAnim.animation.IsPlaying("RollForward") && !CameraAnim.animation.IsPlaying("Flinch2") && !CameraAnim.animation.IsPlaying("Flinch1") && !CameraAnim.animation.IsPlaying("Shake1") && !CameraAnim.animation.IsPlaying("Shake2") && !CameraAnim.animation.IsPlaying("RollRight") && !CameraAnim.animation.IsPlaying("RollBack") && !CameraAnim.animation.IsPlaying("RollLeft"))
				{
					CameraAnim.animation.Play("Still");
				}
				// Head bump: if an upward capsule cast from unCrouchCheck to lookNode2 hits within
				// 0.85, any upward Jump is cut to 0 so the fall starts at once.
				if (jumping && Physics.CapsuleCast(unCrouchCheck.position, lookNode2.position, .62f, transform.up, out hit, 0.85f, ignorePlayerMask))
				{
					if (Jump > 0)
					{
						Jump = 0;
					}
				}
				// jokeJumps counts jumps made less than 4 seconds apart. The timer restarts on
				// each jump, and a 4-second gap resets the count.
				if (jokeJumpTimer > 0)
				{
					jokeJumpTimer -= (1 * Time.deltaTime);
					if (jokeJumpTimer <= 0)
					{
						jokeJumps = 0;
					}
				}
				// Walking off an edge starts a fall with Jump at -1. A fresh moveHold snapshot
				// makes air control relative to the facing at that moment.
				if (cc.isGrounded == false && jumping == false)
				{
					jumping = true;
					Jump = -1;
					if (moveHold != null)
					{
						Destroy(moveHold.gameObject);
					}
					GameObject HoldObj = (GameObject)Instantiate(MoveHolder, transform.position, transform.rotation);
					moveHold = HoldObj.transform;
				}
				// A jump is blocked while rolling unless canJump is set, and when the ground under
				// contactPoint is steeper than the controller's slopeLimit. The sound is
				// sounds[15] or sounds[16] at random. The fifth jump in quick succession uses
				// sounds[17], resets the count and jumps with 1 instead of 0.8.
				if (Input.GetKeyDown(jump) && jumping == false && isDodging == false && sliding == false)
				{
					if (isRolling == false || canJump)
					{
						bool tooSteep = false;
						if (Physics.Raycast(contactPoint + Vector3.up, -Vector3.up, out hit, float.PositiveInfinity, fallMask))
						{
							if (Vector3.Angle(hit.normal, Vector3.up) > cc.slopeLimit)
							{
								tooSteep = true;
							}
						}
						if (!tooSteep)
						{
							jumping = true;
							jokeJumps += 1;
							AudioClip jumpSound = sounds[15];
							jokeJumpTimer = 4f;
							int rand = Random.Range(0, 2);
							if (rand == 0)
							{
								jumpSound = sounds[16];
							}
							if (jokeJumps > 4)
							{
								jumpSound = sounds[17];
								jokeJumps = 0;
							}
							MakeNoise(transform.position, false, 0.5f, jumpSound, false);
							// Jumping within the justRolled window while holding the key that
							// matches rollDir (1 forward, 2 right, 3 back, 4 left) makes a roll
							// jump. It sets Jump to 1.4 and adds 3.6 to speed until landing resets
							// it.
							if (justRolled > 0)
							{
								if ((rollDir == 1 && Input.GetKey(forward) || rollDir == 3 && Input.GetKey(back) || rollDir == 2 && Input.GetKey(right) || rollDir == 4 && Input.GetKey(left)))
								{
									rollJump = true;
									Jump = 1.4f;
									speed += 3.6f;
								}
								else
								{
									rollJump = false;
									Jump = 0.8f;
									if (jumpSound == sounds[17])
									{
										Jump = 1;
									}
								}
							}
							else
							{
								rollJump = false;
								Jump = 0.8f;
								if (jumpSound == sounds[17])
								{
									Jump = 1;
								}
							}
							if (moveHold != null)
							{
								Destroy(moveHold.gameObject);
							}
							GameObject HoldObj = (GameObject)Instantiate(MoveHolder, transform.position, transform.rotation);
							moveHold = HoldObj.transform;
						}
					}
				}
				// In the air a new currentHold is made each frame at the current facing. moveAngle
				// is its angle from the takeoff facing, and moveAngle2, taken after a further
				// 270-degree turn, tells which side the player has turned to. Jump drops by 2.2
				// per second, so 0.8 reaches 0.5 in about 0.14 seconds, after which touching
				// ground lands.
				if (jumping == true)
				{
					if (currentHold != null)
					{
						Destroy(currentHold.gameObject);
					}
					GameObject HoldObj = (GameObject)Instantiate(MoveHolder, transform.position, transform.rotation);
					currentHold = HoldObj.transform;
					moveAngle = Quaternion.Angle(moveHold.rotation, currentHold.rotation);
					currentHold.Rotate(0, 270f, 0);
					moveAngle2 = Quaternion.Angle(moveHold.rotation, currentHold.rotation);
					Jump -= (2.2f * Time.deltaTime);
					// Landing sets Jump to -1 and plays the landing sound unless dodging or within
					// 3 frames of unpausing. It restores speed to speedMax at full standing height
					// and to 2 otherwise.
					if (cc.isGrounded && Jump <= .5f)
					{
						if (isDodging == false && UnpauseFXDelay <= 0)
						{
							MakeNoise(transform.position, false, 0.3f, sounds[19], false);
						}
						Jump = -1;
						jumping = false;
						swingHold = false;
						if (!crouching && cc.height == normalHeight)
						{
							speed = speedMax;
						}
						else
						{
							speed = 2;
						}
						rollJump = false;
					}
				}
				// On the ground xMove and zMove are reset and then set to plus or minus 1 by the
				// keys, with back overriding forward and right overriding left when both are held.
				// In the air they keep their value and are only nudged.
				moving = false;
				if (jumping == false)
				{
					xMove = 0;
					zMove = 0;
				}
				if (Input.GetKey(forward) || Input.GetKey(back))
				{
					if (isDodging == false && specialLook == false && isRolling == false && sliding == false)
					{
						if (jumping == false)
						{
							if (Input.GetKey(forward))
							{
								xMove = 1;
							}
							if (Input.GetKey(back))
							{
								xMove = -1;
							}
							moving = true;
						}
						else
						{
							// Air control splits forward and back input between xMove and zMove by
							// how far the body has turned since takeoff, because the move vectors
							// are in moveHold's frame. With moveAngle 0, moveAngle2 is 90, so dif
							// is 0 and dif2 is 1, and forward adds 1.2 per second to xMove only.
							// With moveAngle 45 and moveAngle2 at least 90, both are 0.5, so each
							// axis gains 0.6 per second.
							if (moveAngle <= 90f && moveAngle2 >= 90f)
							{
								dif = moveAngle / 90f;
								dif2 = 1f - dif;
							}
							else if (moveAngle <= 90f && moveAngle2 < 90f)
							{
								dif = (moveAngle / 90f) * -1f;
								dif2 = 1f - (dif * -1f);
							}
							else if (moveAngle > 90f && moveAngle2 >= 90f)
							{
								dif2 = (moveAngle - 90f) / 90f;
								dif = 1f - dif2;
								dif2 = dif2 * -1f;
							}
							else if (moveAngle > 90f && moveAngle2 < 90f)
							{
								dif2 = (moveAngle - 90f) / 90f;
								dif = (1f - dif2) * -1f;
								dif2 = dif2 * -1f;
							}
							// Each component only grows while below 1, or shrinks while above -1,
							// so one frame can carry it just past that bound.
							if (moveAngle <= 90)
							{
								if (Input.GetKey(forward))
								{
									if (xMove < 1)
									{
										xMove += 1.2f * dif2 * Time.deltaTime;
									}
									if (zMove < 1)
									{
										zMove += 1.2f * dif * Time.deltaTime;
									}
								}
								if (Input.GetKey(back))
								{
									if (xMove > -1)
									{
										xMove -= 1.2f * dif2 * Time.deltaTime;
									}
									if (zMove > -1)
									{
										zMove -= 1.2f * dif * Time.deltaTime;
									}
								}
							}
							else if (moveAngle > 90)
							{
								if (Input.GetKey(forward))
								{
									if (xMove < 1)
									{
										xMove += 1.2f * dif2 * Time.deltaTime;
									}
									if (zMove < 1)
									{
										zMove += 1.2f * dif * Time.deltaTime;
									}
								}
								if (Input.GetKey(back))
								{
									if (xMove > -1)
									{
										xMove -= 1.2f * dif2 * Time.deltaTime;
									}
									if (zMove > -1)
									{
										zMove -= 1.2f * dif * Time.deltaTime;
									}
								}
							}
						}
					}
				}
				if (Input.GetKey(left) || Input.GetKey(right))
				{
					if (isDodging == false && specialLook == false && isRolling == false && sliding == false)
					{
						if (jumping == false)
						{
							if (Input.GetKey(left))
							{
								zMove = 1;
							}
							if (Input.GetKey(right))
							{
								zMove = -1;
							}
							moving = true;
						}
						else
						{
							// The strafe keys use the same turn-based split with dif and dif2
							// swapped, since left and right map to zMove in the takeoff frame.
							if (moveAngle <= 90f && moveAngle2 >= 90f)
							{
								dif = moveAngle / 90f;
								dif2 = 1f - dif;
							}
							else if (moveAngle <= 90f && moveAngle2 <= 90f)
							{
								dif = (moveAngle / 90f) * -1f;
								dif2 = 1f - (dif * -1f);
							}
							else if (moveAngle > 90f && moveAngle2 >= 90f)
							{
								dif2 = (moveAngle - 90f) / 90f;
								dif = (1f - dif2) * -1f;
								dif2 = dif2 * -1f;
							}
							else if (moveAngle > 90f && moveAngle2 <= 90f)
							{
								dif2 = (moveAngle - 90f) / 90f;
								dif = 1f - dif2;
								dif2 = dif2 * -1f;
							}
							if (moveAngle <= 90)
							{
								if (Input.GetKey(left))
								{
									if (xMove < 1)
									{
										xMove += 1.2f * dif * Time.deltaTime;
									}
									if (zMove < 1)
									{
										zMove += 1.2f * dif2 * Time.deltaTime;
									}
								}
								if (Input.GetKey(right))
								{
									if (xMove > -1)
									{
										xMove -= 1.2f * dif * Time.deltaTime;
									}
									if (zMove > -1)
									{
										zMove -= 1.2f * dif2 * Time.deltaTime;
									}
								}
							}
							else if (moveAngle > 90)
							{
								if (Input.GetKey(left))
								{
									if (xMove < 1)
									{
										xMove += 1.2f * dif * Time.deltaTime;
									}
									if (zMove < 1)
									{
										zMove += 1.2f * dif2 * Time.deltaTime;
									}
								}
								if (Input.GetKey(right))
								{
									if (xMove > -1)
									{
										xMove -= 1.2f * dif * Time.deltaTime;
									}
									if (zMove > -1)
									{
										zMove -= 1.2f * dif2 * Time.deltaTime;
									}
								}
							}
						}
					}
				}
				// When not rolling or dodging, the base arm clip is chosen only if no cast, load,
				// reload or hold-up is in progress. Idle is chosen when still and grounded, run
				// when running at full height, and sneak otherwise. The blackjack uses its idle
				// clip for sneaking.
				if (!isRolling && !isDodging)
				{
					if (!moving && !jumping && !casting && !isLoadingShotgun && !reloading && !isHoldingUpWeapon)
					{
						if (weapon == 3)
						{
							pcanim.animation.CrossFade("IdleShotgun", 0.2f);
						}
						else if (weapon == 1)
						{
							pcanim.animation.CrossFade("IdleBlackjack", 0.6f);
						}
						else if (weapon == 2)
						{
							pcanim.animation.CrossFade("IdlePistol", 0.1f);
						}
					}
					else if (moving && !casting && !isLoadingShotgun && !reloading && !isHoldingUpWeapon)
					{
						if (isRunning && !crouching && cc.height == normalHeight)
						{
							if (weapon == 2)
							{
								pcanim.animation.CrossFade("RunPistol", 0.2f);
							}
							else if (weapon == 1)
							{
								pcanim.animation.CrossFade("RunBlackjack", 0.2f);
							}
							else if (weapon == 3)
							{
								pcanim.animation.CrossFade("RunShotgun", 0.2f);
							}
						}
						else if (!isRunning || crouching || cc.height < normalHeight)
						{
							if (weapon == 2)
							{
								pcanim.animation.CrossFade("SneakPistol", 0.2f);
							}
							else if (weapon == 1)
							{
								pcanim.animation.CrossFade("IdleBlackjack", 0.2f);
							}
							else if (weapon == 3)
							{
								pcanim.animation.CrossFade("SneakShotgun", 0.2f);
							}
						}
					}
				}
				// In the air or while dodging, every arm clip plays at 0.2 speed unless an action
				// clip is running. In every other case all states run at speed 1.
				if ((jumping || isDodging))
				{
					if (isHoldingUpWeapon == false && pcanim.animation.IsPlaying("FireShotgun2") == false && pcanim.animation.IsPlaying("StopLoadShotgun") == false && pcanim.animation.IsPlaying("LoadShotgun") == false && pcanim.animation.IsPlaying("StartLoadShotgun") == false && pcanim.animation.IsPlaying("TapShotgun") == false && pcanim.animation.IsPlaying("Melee") == false && pcanim.animation.IsPlaying("HoldUpShotgun") == false && pcanim.animation.IsPlaying("DownShotgun") == false && pcanim.animation.IsPlaying("UnEquipShotgun") == false && pcanim.animation.IsPlaying("HoldUpPistol") == false && pcanim.animation.IsPlaying("DownBlackjack") == false && pcanim.animation.IsPlaying("UpBlackjack") == false && pcanim.animation.IsPlaying("AwayBlackjack") == false && pcanim.animation.IsPlaying("TapPistol") == false && pcanim.animation.IsPlaying("TapBlackjack") == false && pcanim.animation.IsPlaying("SwingBlackjack") == false && pcanim.animation.IsPlaying("EquipBlackjack") == false && pcanim.animation.IsPlaying("UnEquipBlackjack") == false && pcanim.animation.IsPlaying("EquipShotgun") == false && pcanim.animation.IsPlaying("EquipPistol") == false && pcanim.animation.IsPlaying("UnEquipPistol") == false && pcanim.animation.IsPlaying("DownPistol") == false && pcanim.animation.IsPlaying("MeleeRecoil") == false && pcanim.animation.IsPlaying("ReloadPistol") == false && pcanim.animation.IsPlaying("FirePistol1") == false && pcanim.animation.IsPlaying("FirePistol2") == false && pcanim.animation.IsPlaying("FirePistol3") == false && pcanim.animation.IsPlaying("FireShotgun2") == false)
					{
						foreach (AnimationState state in pcanim.animation)
						{
							state.speed = .2f;
						}
					}
					else
					{
						foreach (AnimationState state in pcanim.animation)
						{
							state.speed = 1;
						}
					}
				}
				else
				{
					foreach (AnimationState state in pcanim.animation)
					{
						state.speed = 1;
					}
				}
				// delay counts down to 0 and gates firing, melee and number-key switching.
				if (delay > 0)
				{
					delay -= (1 * Time.deltaTime);
				}
				else
				{
					if (delay < 0)
					{
						delay = 0;
					}
				}
				// Fire needs a loaded clip, except for the blackjack, which always swings, plus no
				// lowering, leaning, carrying or reload. Pressing fire on the shotgun while it is
				// loading requests the loop to stop instead of firing.
				if (Input.GetKeyDown(Shoot) && isDisarmed == false && isDodging == false && delay <= 0)
				{
					if (clip[weapon] > 0 || weapon == 1)
					{
						if (!weaponDown && lean == 0 && !isCarrying && !reloading)
						{
							if (weapon == 2)
							{
								FirePistol();
							}
							if (weapon == 1)
							{
								pcanim.animation.CrossFade("SwingBlackjack", 0.05f);
							}
							if (weapon == 3 && !isLoadingShotgun)
							{
								fireGun();
								gunAnim[weapon].animation.CrossFade("FireLoad", 0.01f);
							}
							else if (weapon == 3 && isLoadingShotgun)
							{
								stopLoadingShotgun = true;
							}
						}
					}
				}
				// Looking down with RotationY at -45 or lower makes melee a stomp using KickCol2;
				// otherwise it is a kick with KickCol1, and only one collider is left active.
				// Melee also lowers the weapon and cuts a shotgun load or pistol reload short.
				if (Input.GetKeyDown(Melee) && isDisarmed == false && delay <= 0 && lean == 0 && isDodging == false && isCarrying == false && leganim.animation.IsPlaying("Stomp") == false && leganim.animation.IsPlaying("Kick") == false)
				{
					if (weapon == 2)
					{
						pcanim.animation.CrossFade("DownPistol", 0.05f);
					}
					else if (weapon == 1)
					{
						pcanim.animation.CrossFade("DownBlackjack", 0.05f);
					}
					else if (weapon == 3)
					{
						pcanim.animation.CrossFade("DownShotgun", 0.05f);
					}
					if (leganim.animation.IsPlaying("Stomp") == false && leganim.animation.IsPlaying("Kick") == false)
					{
						MakeNoise(transform.position, false, 0.5f, sounds[13], false);
					}
					if (lookScr.RotationY <= -45)
					{
						leganim.animation.CrossFade("Stomp", 0.05f);
						KickCol1.SetActive(false);
						KickCol2.SetActive(true);
					}
					else
					{
						leganim.animation.CrossFade("Kick", 0.05f);
						KickCol2.SetActive(false);
						KickCol1.SetActive(true);
					}
					if (weapon == 3 && isLoadingShotgun)
					{
						HardStopReload();
					}
					else if (weapon == 2 && reloading == true)
					{
						HardStopReload();
					}
				}
				// Scrolling forward cycles blackjack, pistol, shotgun and back, while scrolling
				// backward reverses that, skipping unowned weapons. Only weaponSwitch and the
				// unequip clip are set here, and this method never assigns weapon itself.
				if (Input.GetAxis("WeaponScroll") > 0 || Input.GetKeyDown(NextWheel))
				{
					if (!weaponDown && isDodging == false)
					{
						if (weapon == 1 && availableWeapons > 1)
						{
							if (hasPistol)
							{
								weaponSwitch = 2;
							}
							else if (hasShotgun)
							{
								weaponSwitch = 3;
							}
							if (hasPistol || hasShotgun)
							{
								pcanim.animation.CrossFade("UnEquipBlackjack", 0.05f);
							}
						}
						else if (weapon == 2)
						{
							if (hasShotgun && availableWeapons > 2)
							{
								weaponSwitch = 3;
							}
							else
							{
								weaponSwitch = 1;
							}
							pcanim.animation.CrossFade("UnEquipPistol", 0.05f);
						}
						else if (weapon == 3)
						{
							weaponSwitch = 1;
							pcanim.animation.CrossFade("UnEquipShotgun", 0.05f);
						}
					}
				}
				else if (Input.GetAxis("WeaponScroll") < 0 || Input.GetKeyDown(PreviousWheel))
				{
					if (!weaponDown && isDodging == false)
					{
						if (weapon == 1 && availableWeapons > 1)
						{
							if (hasShotgun && availableWeapons > 2)
							{
								weaponSwitch = 3;
							}
							else if (hasPistol)
							{
								weaponSwitch = 2;
							}
							if (hasPistol || hasShotgun)
							{
								pcanim.animation.CrossFade("UnEquipBlackjack", 0.05f);
							}
						}
						else if (weapon == 2)
						{
							weaponSwitch = 1;
							pcanim.animation.CrossFade("UnEquipPistol", 0.05f);
						}
						else if (weapon == 3)
						{
							if (hasPistol)
							{
								weaponSwitch = 2;
							}
							else
							{
								weaponSwitch = 1;
							}
							pcanim.animation.CrossFade("UnEquipShotgun", 0.05f);
						}
					}
				}
				// Number keys pick a weapon directly. oldWeapon holds weaponSwitch from before the
				// keys, so changing the target away from the shotgun during a load stops that
				// load.
				if (delay <= 0 && !weaponDown && isDodging == false)
				{
					int oldWeapon = weaponSwitch;
					if (Input.GetKeyDown(weapon1))
					{
						weaponSwitch = 1;
						if (weapon == 2)
						{
							pcanim.animation.CrossFade("UnEquipPistol", 0.05f);
						}
						else if (weapon == 3)
						{
							pcanim.animation.CrossFade("UnEquipShotgun", 0.05f);
						}
					}
					else
					{
						if (Input.GetKeyDown(weapon2) && hasPistol && availableWeapons > 1)
						{
							weaponSwitch = 2;
							if (weapon == 1)
							{
								pcanim.animation.CrossFade("UnEquipBlackjack", 0.05f);
							}
							else if (weapon == 3)
							{
								pcanim.animation.CrossFade("UnEquipShotgun", 0.05f);
							}
						}
						else
						{
							if (Input.GetKeyDown(weapon3) && hasShotgun && availableWeapons > 2)
							{
								weaponSwitch = 3;
								if (weapon == 1)
								{
									pcanim.animation.CrossFade("UnEquipBlackjack", 0.05f);
								}
								else if (weapon == 2)
								{
									pcanim.animation.CrossFade("UnEquipPistol", 0.05f);
								}
							}
						}
					}
					if (weapon == 3 && weaponSwitch != oldWeapon && weaponSwitch != 3 && isLoadingShotgun)
					{
						HardStopReload();
					}
				}
				// The reload key works only while ammo exceeds what is in the clip and the clip is
				// below clipSize. The pistol reloads at once, while the shotgun enters the loading
				// loop.
				if (Input.GetKeyDown(reload) && ammo[weapon] > clip[weapon] && ammo[weapon] > 0 && clip[weapon] < clipSize[weapon] && reloading == false && !weaponDown)
				{
					if (weapon == 2)
					{
						if (gunAnim[weapon] != null)
						{
							gunAnim[weapon].animation.CrossFade("Reload", 0.01f);
						}
						pcanim.animation.CrossFade("ReloadPistol", 0.01f);
					}
					else if (weapon == 3 && !isLoadingShotgun)
					{
						pcanim.animation.CrossFade("StartLoadShotgun", 0.01f);
						isLoadingShotgun = true;
					}
				}
				// Pressing crouch records the look height and pushes any rigidbody up to 5 units
				// below with a downward force of 700 at the hit point. Releasing crouch further
				// down pushes it up with the same force.
				if (Input.GetKeyDown(crouch))
				{
					lookHeight1 = look.position.y;
					Vector3 fwd = transform.TransformDirection(0, -1, 0);
					if (Physics.Raycast(transform.position, fwd, out hit, 5, GunMask) && hit.collider.rigidbody != null)
					{
						hit.collider.rigidbody.AddForceAtPosition(transform.up * -700, hit.point);
					}
				}
				if (!isRolling)
				{
					if (crouching || sliding)
					{
						if (cc.height == normalHeight)
						{
							CastToGround();
						}
						// Crouching lowers the controller height and the look node by 10 units per
						// second and bleeds grounded speed at 50 per second down to 2. In the air
						// it raises the body at the same rate. CastToGround is called once, while
						// the height is still normal.
						if (cc.height > crouchHeight && cc.height - 10 * Time.deltaTime >= crouchHeight)
						{
							cc.height -= 10 * Time.deltaTime;
							look.Translate(new Vector3(0, -10, 0) * Time.deltaTime, Space.World);
							if (jumping == false && sliding == false && speed > 2)
							{
								speed -= 50 * Time.deltaTime;
							}
							if (speed < 2)
							{
								speed = 2;
							}
							if (jumping == true)
							{
								transform.Translate(new Vector3(0, 10, 0) * Time.deltaTime, Space.World);
							}
						}
						else
						{
							// The last partial step snaps the height to crouchHeight and moves the
							// look node onto lookNode2. In the air the body is first shifted by
							// the look-node difference.
							if (cc.height - 10 * Time.deltaTime < crouchHeight)
							{
								if (jumping == true)
								{
									transform.Translate(new Vector3(0, look.position.y - lookNode2.position.y, 0));
								}
								cc.height = crouchHeight;
								look.position = new Vector3(look.position.x, lookNode2.position.y, look.position.z);
							}
						}
						wasCrouching = true;
						uncrouchFallDelay = 1;
					}
					else
					{
						// Standing up grows the capsule at 10 per second only while an upward
						// capsule cast (radius 0.65, length 0.95) is clear, so the player stays
						// low under a ceiling. On the ground the body is pushed up as it grows,
						// and in the air it is pushed down.
						if (cc.height < normalHeight && cc.height + 10 * Time.deltaTime <= normalHeight)
						{
							if (Physics.CapsuleCast(unCrouchCheck.position, lookNode2.position, .65f, transform.up, out hit, 0.95f, ignorePlayerMask))
							{
							}
							else
							{
								cc.height += 10 * Time.deltaTime;
								if (speed < speedMax)
								{
									speed += 50 * Time.deltaTime;
								}
								look.Translate(new Vector3(0, 10, 0) * Time.deltaTime, Space.World);
								if (jumping == false)
								{
									cc.Move(new Vector3(0, 10, 0) * Time.deltaTime);
								}
								else
								{
									if (jumping == true)
									{
										cc.Move(new Vector3(0, -10, 0) * Time.deltaTime);
									}
								}
							}
						}
						else
						{
							// The final stand-up step runs once per crouch, while wasCrouching is
							// set. A wider cast (0.68 radius, 1.35 length) must be clear, then the
							// height snaps to normalHeight and the look node to lookNode1, and the
							// body is lifted until CastToGround gives 1.8. A remaining gap of 0.08
							// after the first lift falls in the under-0.1 case and adds 0.12.
							if (cc.height + 10 * Time.deltaTime >= normalHeight)
							{
								if (wasCrouching == true)
								{
									wasCrouching = false;
									if (Physics.CapsuleCast(unCrouchCheck.position, lookNode2.position, .68f, transform.up, out hit, 1.35f, ignorePlayerMask))
									{
										wasCrouching = true;
									}
									else
									{
										float height = lookNode1.position.y - look.position.y;
										if (jumping == true)
										{
											cc.Move(new Vector3(0, height * -1, 0));
										}
										float cacheHeight = cc.height;
										cc.height = normalHeight;
										Vector3 cacheLook = look.position;
										look.position = new Vector3(look.position.x, lookNode1.position.y, look.position.z);
										if (jumping == false)
										{
											if (CastToGround() < 1.8f)
											{
												float diff = 1.8f - CastToGround();
												cc.Move(new Vector3(0, diff, 0));
											}
										}
										float groundDist = CastToGround();
										if (groundDist < 1.8f)
										{
											cc.Move(new Vector3(0, 1.8f - groundDist + .01f, 0));
											float groundDist2 = CastToGround();
											if (groundDist2 < 1.8f)
											{
												if (1.8f - groundDist2 < .05f)
												{
													cc.Move(new Vector3(0, .052f, 0));
												}
												else if (1.8f - groundDist2 < .1f)
												{
													cc.Move(new Vector3(0, .12f, 0));
												}
												else if (1.8f - groundDist2 < .2f)
												{
													cc.Move(new Vector3(0, .22f, 0));
												}
												else if (1.8f - groundDist2 < .5f)
												{
													cc.Move(new Vector3(0, .52f, 0));
												}
												else
												{
													cc.Move(new Vector3(0, 1.8f - groundDist2 + .02f, 0));
												}
											}
										}
										if (!jumping)
										{
											speed = speedMax;
										}
										// If the ground is still closer than 1.8, the cached
										// height and look position are restored and wasCrouching
										// is set again, so the stand-up is retried next frame. A
										// blocked cast above leaves wasCrouching set for the same
										// retry.
										if (CastToGround() < 1.8f)
										{
											look.position = cacheLook;
											cc.height = cacheHeight;
											if (jumping)
											{
												cc.Move(new Vector3(0, height * 1, 0));
											}
											cc.Move(new Vector3(0, .2f, 0));
											if (jumping == false)
											{
												speed = 2;
											}
											wasCrouching = true;
										}
									}
								}
							}
						}
						if (cc.height > normalHeight)
						{
							cc.height = normalHeight;
						}
					}
					if (Input.GetKeyUp(crouch))
					{
						Vector3 fwd = transform.TransformDirection(0, -1, 0);
						if (Physics.Raycast(transform.position, fwd, out hit, 5, GunMask) && hit.collider.rigidbody != null)
						{
							hit.collider.rigidbody.AddForceAtPosition(transform.up * 700, hit.point);
						}
					}
				}
				// Normal horizontal movement uses the vectors built at the top of this Update, so
				// keys read above take effect next frame. Staggering and sliding replace it, while
				// rolling and dodging suppress it here.
				if (isRolling == false && isDodging == false && staggering == false && sliding == false)
				{
					cc.Move(moveDirection * speed * Time.deltaTime);
					cc.Move(moveDirection2 * speed * Time.deltaTime);
				}
				else
				{
					// Stagger pushes along staggerHold.forward at staggerRate, and in its last 0.3
					// seconds the rate falls by 16 per second. It ends when the rate is 1 or less
					// or the time is up; a rate of 5 with 0.3 seconds left reaches 1 after 0.25
					// seconds.
					if (staggering)
					{
						if (staggerRate > 0)
						{
							cc.Move(staggerHold.forward * staggerRate * Time.deltaTime);
						}
						if (staggerTime <= 0.3f)
						{
							staggerRate -= (16 * Time.deltaTime);
						}
						staggerTime -= (1 * Time.deltaTime);
						if (staggerRate <= 1 || staggerTime <= 0)
						{
							staggering = false;
							staggerTime = 0;
							staggerRate = 0;
						}
					}
					else if (sliding)
					{
						// Slides move along staggerHold: 1 right, 2 back, 3 left, 4 forward. Speed
						// drops by 8 per second, and by 22 per second once 0.2 seconds or less
						// remain.
						if (slideDir == 1)
						{
							cc.Move(staggerHold.right * slideSpeed * Time.deltaTime);
						}
						else if (slideDir == 2)
						{
							cc.Move(staggerHold.forward * -1 * slideSpeed * Time.deltaTime);
						}
						else if (slideDir == 3)
						{
							cc.Move(staggerHold.right * -1 * slideSpeed * Time.deltaTime);
						}
						else if (slideDir == 4)
						{
							cc.Move(staggerHold.forward * slideSpeed * Time.deltaTime);
						}
						if (slideLength > 0.2f)
						{
							slideSpeed -= (8 * Time.deltaTime);
						}
						else if (slideLength <= 0.2f)
						{
							slideSpeed -= (22 * Time.deltaTime);
						}
						slideLength -= (1 * Time.deltaTime);
						if (slideLength <= 0)
						{
							sliding = false;
						}
					}
				}
				// Mouse look rebuilds localRotation from OriginalRotation each frame, accumulating
				// yaw in RotationX for the MouseX setup or pitch in RotationY, clamped by
				// ClampAngle between MinY and MaxY, for the MouseY setup. Opening the pause menu
				// earlier in this frame sets isPaused and skips look for that frame.
				if (!isPaused && !dead && !isRolling)
				{
					if (RotXY == RotationAxis.MouseX)
					{
						RotationX += Input.GetAxis("Mouse X") * SensX;
						var XQuaternion = Quaternion.AngleAxis(RotationX, Vector3.up);
						transform.localRotation = OriginalRotation * XQuaternion;
					}
					if (RotXY == RotationAxis.MouseY)
					{
						RotationY -= Input.GetAxis("Mouse Y") * SensY;
						RotationY = ClampAngle(RotationY, MinY, MaxY);
						var YQuaternion = Quaternion.AngleAxis(RotationY, Vector3.right);
						transform.localRotation = OriginalRotation * YQuaternion;
					}
				}
			}
			// justUnpaused is cleared only on frames that reach the end of the gameplay section,
			// so it stays set until the first such frame after resuming.
			justUnpaused = false;
		}
	}
}
