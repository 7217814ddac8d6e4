/*
 * Updates and draws the player's heads-up display on each GUI call. The crosshair, hit and
 * headshot markers and the cinematic black bars are drawn with immediate-mode GUI. Health, ammo,
 * clearance, keycard, movement-mode and tooltip values are written into UI Text fields and scaled
 * meter transforms. When noHUD is set, only the crosshair is drawn, and only if KeepCrosshair is
 * on, healthWindow is active and the level is not -20. The full HUD waits until loadDelay has run
 * out and the player is alive, and the pause state then decides between HUD updates and the
 * dialogue or key-binding handling. Several timers shared with the rest of the class (barSize,
 * aHitTimer, HeadshotTimer, MessageTimer) are counted down here.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PC1 : MonoBehaviour {
	
	public enum RotationAxis
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	
	public void OnGUI() {
		
		float w = Screen.width;
		float h = Screen.height;

		if (noHUD) {
			if (KeepCrosshair && healthWindow.activeSelf && CurrentLevel != -20) {
                
				GUI.skin = hatness;
				
				GUI.color = Color.white;
                //this controls the crosshair size
                float HUDLength = 0.0106f * HUDSize;

                // Subtracting half the length from the screen centre centres the crosshair; with
                // HUDSize 1 it spans 1.06% of width and of height, and ScaleToFit keeps the
                // texture's aspect inside that rectangle.
                float HLCenter = HUDLength / 2; 
				GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.width * HLCenter, Screen.height * 0.5f - Screen.height * HLCenter, Screen.width * HUDLength, Screen.height * HUDLength), HUD[0], ScaleMode.ScaleToFit, true);
			}
		}
		
		if (!noHUD) {

			Rect healthNumPos = new Rect(Screen.width * 0.05f, Screen.height * 0.9f, Screen.width * 0.01f, Screen.height * 0.04f);

			GUI.skin = hatness;
			float sneakScaler = 1f;

			Color HUDText = new Color(0.2f, 1f, 1f, 1f);
			GUI.color = HUDText;
			if (loadDelay <= 0) {

				if (!dead) {

					if (!isPaused) {
						
						// Stats and crosshair refresh only while no bars are shown or still fading
						// (barSize must be exactly 0) and no dialogue is running.
						if (!BlackBars && barSize == 0 && !isShellTalking) {

							healthText.text = "" + health;
							// The meter's x scale is the health fraction, e.g. 50 of 100 gives
							// 0.5, with the other axes kept.
							healthMeter.localScale = new Vector3(health / maxHealth, healthMeter.localScale.y, healthMeter.localScale.z);
							
							// Weapons 2 and 3 use clips; weapon 1 shows a full meter and blank
							// counters, and any other weapon leaves the previous values in place.
							if (weapon == 2 || weapon == 3) {

								hatness.label.fontSize = Mathf.RoundToInt(15 * sneakScaler);
								clipText.text = "" + clip[weapon];
								// The reserve shown is total ammo minus what is loaded, floored at
								// zero: 30 ammo with 12 in the clip shows 12 and 18.
								int ammoAmount = ammo[weapon] - clip[weapon];
								if (ammoAmount < 0) {
									
									ammoAmount = 0;
								}

								ammoText.text = "" + ammoAmount;

								float clipAmount = clip[weapon];
								float clipMax = clipSize[weapon];
								// Both values are floats first, so 6 of 12 rounds gives a
								// half-width meter rather than an integer result.
								ammoMeter.localScale = new Vector3(clipAmount / clipMax, ammoMeter.localScale.y, ammoMeter.localScale.z);

							} else if (weapon == 1) {
								ammoMeter.localScale = new Vector3(1f, 1f, 1f);

								clipText.text = " ";
								ammoText.text = " ";

							}
							hatness.label.fontSize = Mathf.RoundToInt(12 * sneakScaler);
							clearanceText.text = "" + Clearance;
							
							// Counts how many of the six key slots are held; only the count is
							// shown.
							int keyAmount = 0;
							if (keys[0]) {
								keyAmount += 1;
							}
							if (keys[1]) {
								keyAmount += 1;
							}
							if (keys[2]) {
								keyAmount += 1;
							}
							if (keys[3]) {
								keyAmount += 1;
							}
							if (keys[4]) {
								keyAmount += 1;
							}
							if (keys[5]) {
								keyAmount += 1;
							}
							
							keycardText.text = "" + keyAmount;

							GUI.skin = hatness;
							

							GUI.color = Color.white;

							float HUDLength = 0.0106f * HUDSize;

                			float HLCenter = HUDLength / 2;
							// Here noHUD is false, so only healthWindow and the level decide
							// whether the crosshair is drawn.
							if (KeepCrosshair || !noHUD) {
								
								if (healthWindow.activeSelf && CurrentLevel != -20) {
									
									GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.width * HLCenter, Screen.height * 0.5f - Screen.height * HLCenter, Screen.width * HUDLength, Screen.height * HUDLength), HUD[0], ScaleMode.ScaleToFit, true);
								}
							}
						}

						// Bars grow by 0.1 of screen height per second up to 0.1, reaching full
						// size after one second; at 1080 pixels each bar, top and bottom, is then
						// 108 pixels tall.
						if (BlackBars) {
							
							if (barSize < 0.1f) {
								barSize += 0.1f * Time.deltaTime;
							} 
							if (barSize > 0.1f) {
								barSize = 0.1f;
							}
							GUI.DrawTexture(new Rect(0, 0, w, h * barSize), BlackBarTex, ScaleMode.StretchToFill, true);
							
							GUI.DrawTexture(new Rect(0, h - h * barSize, w, h * barSize), BlackBarTex, ScaleMode.StretchToFill, true);
							
						}else if (barSize > 0){
							
							// After BlackBars is cleared the bars keep drawing while shrinking at
							// the same rate, clamped at zero; until barSize is back to 0 the stat
							// refresh above stays off.
							GUI.DrawTexture(new Rect(0, 0, w, h * barSize), BlackBarTex, ScaleMode.StretchToFill, true);
							
							GUI.DrawTexture(new Rect(0, h - h * barSize, w, h * barSize), BlackBarTex, ScaleMode.StretchToFill, true);
							
							barSize -= 0.1f * Time.deltaTime;
							
							if (barSize < 0) {
								barSize = 0;
							}
						}
						
						//don't draw the sneak text during cinematics or while the shell talks
						if (!BlackBars && !isShellTalking) {
							hatness.label.fontSize = Mathf.RoundToInt(15 * sneakScaler);
							if (!isRunning) {
								
								sneakText.text = "SNEAKING";
							}else {
								sneakText.text = "RUNNING";
							}
							hatness.label.fontSize = Mathf.RoundToInt(22 * sneakScaler);
						}
						
						
						// The hit marker shrinks by 0.5 of hitTickSize per second while aHitTimer
						// runs down; hitTickSize 1 and HUDSize 1 start it at 8% of the screen.
						if (aHitTimer > 0 && KeepCrosshair && healthWindow.activeSelf && CurrentLevel != -20) {
							
							aHitTimer -= 1 * Time.deltaTime;
							
							hitTickSize -= 0.5f * Time.deltaTime;

							float hitMarkerLength = 0.08f * hitTickSize * HUDSize;

							GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.width * hitMarkerLength / 2, Screen.height * 0.5f - Screen.height * hitMarkerLength / 2, Screen.width * hitMarkerLength , Screen.height * hitMarkerLength ), HUD[1], ScaleMode.ScaleToFit, true);
						
						}
						
						if (HeadshotTimer > 0 && KeepCrosshair && healthWindow.activeSelf && CurrentLevel != -20) {
							
							HeadshotTimer -= 1 * Time.deltaTime;
							
							HeadshotSize -= 0.5f * Time.deltaTime;

							float headMarkerLength = 0.07f * HeadshotSize * HUDSize;
							// The headshot marker is centred 0.05 × HUDSize of screen height above
							// the centre, so it sits over the crosshair.
							GUI.DrawTexture(new Rect(Screen.width * 0.5f - Screen.width * headMarkerLength / 2, Screen.height * (0.5f - 0.05f * HUDSize) - Screen.height * headMarkerLength / 2, Screen.width * headMarkerLength , Screen.height * headMarkerLength ), HUD[2], ScaleMode.ScaleToFit, true);
						}
						
						// Once MessageTimer runs out it is pinned at 0 and the tooltip hidden;
						// setting it positive elsewhere shows the text chosen by message.
						if (MessageTimer > 0) {
							
							MessageTimer -= 1 * Time.deltaTime;
							
						}else if (MessageTimer <= 0) {
							
							MessageTimer = 0;
							
							tooltipWindow.SetActive(false);
						}
						
						// During BossTime the tooltip is neither shown nor updated, though the
						// timer still counts down; message 4 adds reqClearance, 7 and 8 the
						// pickup, 12 custom text, and other codes keep the last text.
						if (MessageTimer > 0 && !BossTime) {

							if (!tooltipWindow.activeSelf) {

								tooltipWindow.SetActive(true);

							}
							
							if (message == 1) {
								
								tooltipText.text = "Inaccessible";
								
							}else if (message == 2) {
								
								tooltipText.text = "It's Locked!";
								
							}else if (message == 3) {
								
								tooltipText.text = "It's Unlocked!";
								
							}else if (message == 4) {
								
								tooltipText.text = "Access Denied. Level " + reqClearance + " Clearance Required";
								
							}else if (message == 5) {
								
								tooltipText.text = "Access Granted...";
								
							}else if (message == 6) {
								
								tooltipText.text = "It's Locked From The Other Side!";
								
							}else if (message == 7) {
								
								tooltipText.text = "You Got The " + thePickup;
								
							}else if (message == 8) {
								
								tooltipText.text = "You Got " + pickupAmount + " " + thePickup;
								
							}else if (message == 9) {
								
								tooltipText.text = "You Got The Key";
							
							}else if (message == 10) {
								
								tooltipText.text = "Dark Wraith Has Invaded!";

							}else if (message == 11) {
								
								tooltipText.text = "The Doors Are Unlocked";
								
							}else if (message == 12) {
								
								tooltipText.text = specialMessage;
								
							}

						hatness.label.fontSize = Mathf.RoundToInt(22 * sneakScaler);
						}


					}
					
					// Runs whether or not the game is paused. Below level 0 the first portrait and
					// a fixed name are used; otherwise speaker 0 or 1 picks portrait and name, and
					// any other speaker keeps the name Shell with the last portrait.
					if (isShellTalking) {
						
						charName.text = "Shell";
						
						if (CurrentLevel < 0) {
							
							charPortrait.sprite = charSprites[0];
							charName.text = "Informative Entity";

						}else {

							if (speaker == 0) {

								charPortrait.sprite = charSprites[1];
								charName.text = "Unknown";

							}else if (speaker == 1) {

								charPortrait.sprite = charSprites[2];
								charName.text = "ESummerton";

							}
						}

						dialogueText.text = string.Empty + words[currentWords];

					}else if (isBindingKeys && Input.anyKeyDown) {

						// Event.current tells keyboard from mouse input; Escape cancels instead of
						// being bound, clearing isBindingKeys and setting dontExit before the
						// popup closes.
						if (Event.current.isKey || Event.current.isMouse) {

							if (Event.current.keyCode != KeyCode.Escape) {

								if (Event.current.isKey) {

									BindKey(KeyToBeBound, Event.current.keyCode);

								}else if (Event.current.isMouse) {

									KeyCode muhKey = KeyCode.Mouse0;

									// Mouse buttons 0 to 5 map to Mouse0 to Mouse5; any higher
									// button falls back to Mouse0.
									int muhMouse = Event.current.button;

									if (muhMouse == 0){

										muhKey = KeyCode.Mouse0;

									}else if (muhMouse == 1){

										muhKey = KeyCode.Mouse1;

									}else if (muhMouse == 2){

										muhKey = KeyCode.Mouse2;

									}else if (muhMouse == 3){

										muhKey = KeyCode.Mouse3;

									}else if (muhMouse == 4){

										muhKey = KeyCode.Mouse4;

									}else if (muhMouse == 5){

										muhKey = KeyCode.Mouse5;

									}

									BindKey(KeyToBeBound, muhKey);

								}

								GUIscr.CloseBindPopUp();

							}else if (Event.current.keyCode == KeyCode.Escape) {

								isBindingKeys = false;

								dontExit = true;

								GUIscr.CloseBindPopUp();

							}
						}
					}

				}
			
			}
		}
	}
	
}
