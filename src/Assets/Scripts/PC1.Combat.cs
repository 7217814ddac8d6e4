/*
 * Runs the player's combat side. It applies incoming damage and the death sequence, fires the
 * pistol and shotgun by raycasting from aimNode, and keeps an enemy meter showing whatever enemy
 * is under the aim. It switches between level music and a battle track depending on whether nearby
 * enemies are aggro, and opens and closes shell dialogue by pausing time. CheckForEnemyAndSetMeter
 * picks CurrentEnemy, the firing methods refresh it through UpdateCurrentEnemy after a hit, and
 * DisableHUD clears it. BeginShellTalk sets Time.timeScale to 0 and isPaused, and EndFile restores
 * both and advances currentWords, so the two are expected to run as a pair.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PC1 : MonoBehaviour
{
    /// <summary>
    /// Wraps the angle by one full turn at most in each direction, then clamps it to [Min, Max].
    /// For example, -400 becomes -40, and with Min -80 and Max 80 it returns -40. A value of -800
    /// becomes -440 and then clamps to Min.
    /// </summary>
    public static float ClampAngle(float Angle, float Min, float Max)
    {
        if (Angle < -360f)
        {
            Angle += 360f;
        }
        if (Angle > 360f)
        {
            Angle -= 360f;
        }
        return Mathf.Clamp(Angle, Min, Max);
    }

    /// <summary>
    /// Damage is applied only when godMode is off, loadDelay has run out and the player is still
    /// alive, so hits during a load or after death are ignored. flinchLevel 1 or 2 picks a camera
    /// flinch, and any other value gives no flinch. The blood overlay and hit alert run on every
    /// accepted hit, including the lethal one.
    /// </summary>
    public void GetHit(float damage, int flinchLevel)
    {
        if (!godMode && loadDelay <= 0f && health > 0f)
        {
            health -= damage;
            // The dogMode floor runs before the death check below, so with dogMode on the player
            // never dies. For example, health 5 and damage 20 gives -15, which is reset to 1.
            if (health <= 0f && dogMode)
            {
                health = 1f;
            }
            if (flinchLevel == 1)
            {
                CameraAnim.animation.Play("Flinch1");
            }
            else if (flinchLevel == 2)
            {
                CameraAnim.animation.Play("Flinch2");
            }
            if (health <= 0f)
            {
                // Flags that a death happened and adds this level's run time to the running
                // PlayTime total. Unity's GetFloat returns 0 for a missing key, so the first death
                // starts the total from zero.
                PlayerPrefs.SetInt("HasDied", 1);
                float playTime = PlayerPrefs.GetFloat("PlayTime");
                PlayerPrefs.SetFloat("PlayTime", playTime + this.LevelLongRunTime);
                // Restarts the death track from the beginning. Its volume is the product of three
                // volume factors, applied to both the loop and pause sources so they stay matched.
                LoopMusic.clip = Music[2];
                LoopMusic.time = 0f;
                LoopMusic.Play();
                LoopMusic.volume = this.musicvol * this.baseVol * this.mastervol;
                PauseMusic.volume = this.musicvol * this.baseVol * this.mastervol;
                soundvol = 0f;
                this.CameraAnim.animation.Play("Die");
                // Starts a 1.5 second justDiedTimer and locks vertical looking while the Die
                // camera animation plays.
                justDiedTimer = 1.5f;
                this.lockVerticalLooking = true;
            }
            // Shows the blood overlay and resets its AlphaSwap index to 0. It also raises the hit
            // alert with a 0.05 second timer and texture index 0.
            this.Codeblood.renderer.enabled = true;
            this.Codeblood.GetComponent<AlphaSwap>().i = 0;
            this.playHitAlert = true;
            this.alertTimer = 0.05f;
            this.alertTex = 0;
        }
    }

    /// <summary>
    /// Shows the meter only while the health window is visible. The ray goes at most 500 units
    /// along the aim and needs an Enemy on the root of the hit collider. The concrete enemy types
    /// are then tried in a fixed order and the first match wins. A match sets the meter,
    /// CurrentEnemy and a 5 second EnemyMeterTimer. A root that has an Enemy but none of these
    /// types changes nothing.
    /// </summary>
    private void CheckForEnemyAndSetMeter()
    {
        RaycastHit raycastHit;
        if (healthWindow.activeSelf && Physics.Raycast(aimNode.position, aimNode.forward, out raycastHit, 500f, GunMask) && raycastHit.collider.transform.root.gameObject.GetComponent<Enemy>() != null)
        {
            GameObject target = raycastHit.collider.transform.root.gameObject;
            if (target.GetComponent<Guard>() != null)
            {
                Guard guard = target.GetComponent<Guard>();
                // PATROLING is the fallback, so any action code not listed below, such as 3 or 4,
                // also shows PATROLING.
                string newAlert = "ALERT LEVEL : PATROLING";
                if (guard.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (guard.action == 6)
                {
                    newAlert = "ALERT LEVEL : IDLE";
                }
                else if (guard.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                else if (guard.action == 5)
                {
                    newAlert = "ALERT LEVEL : SEARCHING";
                }
                // Raw health goes through unchanged, and SetEnemyMeter does the rounding and the
                // bar clamping.
                this.SetEnemyMeter(guard.EnemyName, guard.health, newAlert, guard.maxHealth);
                this.CurrentEnemy = target.GetComponent<Enemy>();
                this.EnemyMeterTimer = 5f;
            }
            else if (target.GetComponent<Warden>() != null)
            {
                Warden warden = target.GetComponent<Warden>();
                string newAlert = "ALERT LEVEL : PATROLING";
                if (warden.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (warden.action == 6)
                {
                    newAlert = "ALERT LEVEL : IDLE";
                }
                else if (warden.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                else if (warden.action == 5)
                {
                    newAlert = "ALERT LEVEL : SEARCHING";
                }
                this.SetEnemyMeter(warden.EnemyName, warden.health, newAlert, warden.maxHealth);
                this.CurrentEnemy = target.GetComponent<Enemy>();
                this.EnemyMeterTimer = 5f;
            }
            else if (target.GetComponent<Orc>() != null)
            {
                Orc orc = target.GetComponent<Orc>();
                string newAlert = "ALERT LEVEL : PATROLING";
                // Consciousness is checked first, so an unconscious orc shows NOT RESPONDING
                // whatever its action code is.
                if (!orc.isConscious)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                else if (orc.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (orc.action == 6)
                {
                    newAlert = "ALERT LEVEL : IDLE";
                }
                else if (orc.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                else if (orc.action == 5)
                {
                    newAlert = "ALERT LEVEL : SEARCHING";
                }
                this.SetEnemyMeter(orc.EnemyName, orc.health, newAlert, orc.maxHealth);
                this.CurrentEnemy = target.GetComponent<Enemy>();
                this.EnemyMeterTimer = 5f;
            }
            else if (target.GetComponent<GridBug>() != null)
            {
                GridBug gridBug = target.GetComponent<GridBug>();
                string newAlert = "ALERT LEVEL : PATROLING";
                // GridBug uses its own mapping: action 3 means NOT RESPONDING, and it has no IDLE
                // or SEARCHING state.
                if (gridBug.action == 3)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                else if (gridBug.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (gridBug.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                this.SetEnemyMeter(gridBug.EnemyName, gridBug.health, newAlert, gridBug.maxHealth);
                this.CurrentEnemy = target.GetComponent<Enemy>();
                this.EnemyMeterTimer = 5f;
            }
            else if (target.GetComponent<ExtinguisherMimic>() != null)
            {
                ExtinguisherMimic mimic = target.GetComponent<ExtinguisherMimic>();
                // A mimic that is not revealed gets no meter, and CurrentEnemy stays as it was.
                if (mimic.isRevealed)
                {
                    string newAlert = "ALERT LEVEL : HOSTILE";
                    this.SetEnemyMeter(mimic.EnemyName, mimic.health, newAlert, mimic.maxHealth);
                    this.CurrentEnemy = target.GetComponent<Enemy>();
                    this.EnemyMeterTimer = 5f;
                }
            }
            else if (target.GetComponent<Symlink>() != null)
            {
                Symlink symlink = target.GetComponent<Symlink>();
                // Symlink has two states taken from playerSeen: WANDERING before it has seen the
                // player and PANIC after.
                string newAlert = "ALERT LEVEL : WANDERING";
                if (!symlink.playerSeen)
                {
                    newAlert = "ALERT LEVEL : WANDERING";
                }
                else if (symlink.playerSeen)
                {
                    newAlert = "ALERT LEVEL : PANIC";
                }
                this.SetEnemyMeter(symlink.EnemyName, symlink.health, newAlert, symlink.maxHealth);
                this.CurrentEnemy = target.GetComponent<Enemy>();
                this.EnemyMeterTimer = 5f;
            }
            else if (target.GetComponent<OutGuard>() != null)
            {
                OutGuard outGuard = target.GetComponent<OutGuard>();
                // OutGuard always reports NOT RESPONDING, whatever its state.
                string newAlert = "ALERT LEVEL : NOT RESPONDING";
                this.SetEnemyMeter(outGuard.EnemyName, outGuard.health, newAlert, outGuard.maxHealth);
                this.CurrentEnemy = target.GetComponent<Enemy>();
                this.EnemyMeterTimer = 5f;
            }
        }
    }

    /// <summary>
    /// Opens the enemy window and writes the name, the rounded health and the alert text. The bar's
    /// x scale is health divided by max health, floored at 0. For example, health 37.6 with max 50
    /// shows "38" and a scale of 0.752. Health -4 shows "-4" with a scale of 0.
    /// </summary>
    private void SetEnemyMeter(string newName, float newHealth, string newAlert, float newMaxHealth)
    {
        enemyWindow.SetActive(true);
        enName.text = newName;
        // Concatenating with an empty string turns the rounded float into its text form.
        enHealth.text = string.Concat(new object[] { string.Empty, Mathf.Round(newHealth) });
        enAlert.text = newAlert;
        float healthFraction = newHealth / newMaxHealth;
        if (healthFraction < 0f)
        {
            healthFraction = 0f;
        }
        this.enBar.localScale = new Vector3(healthFraction, this.enBar.localScale.y, this.enBar.localScale.z);
    }

    /// <summary>
    /// Refreshes the meter for the enemy already tracked, without casting a ray, so it keeps
    /// showing after the aim moves off. The type order and action mapping match
    /// CheckForEnemyAndSetMeter. Most types here add a health &lt;= 0 override to NOT RESPONDING.
    /// EnemyMeterTimer is not touched. Unity's != null check is also false for a destroyed object,
    /// so a tracked enemy that has been destroyed is skipped.
    /// </summary>
    public void UpdateCurrentEnemy()
    {
        if (this.CurrentEnemy != null)
        {
            GameObject target = this.CurrentEnemy.gameObject;
            if (target.GetComponent<Guard>() != null)
            {
                Guard guard = target.GetComponent<Guard>();
                string newAlert = "ALERT LEVEL : PATROLING";
                if (guard.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (guard.action == 6)
                {
                    newAlert = "ALERT LEVEL : IDLE";
                }
                else if (guard.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                else if (guard.action == 5)
                {
                    newAlert = "ALERT LEVEL : SEARCHING";
                }
                this.SetEnemyMeter(guard.EnemyName, guard.health, newAlert, guard.maxHealth);
            }
            else if (target.GetComponent<Warden>() != null)
            {
                Warden warden = target.GetComponent<Warden>();
                string newAlert = "ALERT LEVEL : PATROLING";
                if (warden.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (warden.action == 6)
                {
                    newAlert = "ALERT LEVEL : IDLE";
                }
                else if (warden.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                else if (warden.action == 5)
                {
                    newAlert = "ALERT LEVEL : SEARCHING";
                }
                // The health override runs after the action mapping, so a dead warden shows NOT
                // RESPONDING even while its action is still 2.
                if (warden.health <= 0f)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                this.SetEnemyMeter(warden.EnemyName, warden.health, newAlert, warden.maxHealth);
            }
            else if (target.GetComponent<Orc>() != null)
            {
                Orc orc = target.GetComponent<Orc>();
                string newAlert = "ALERT LEVEL : PATROLING";
                if (!orc.isConscious)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                else if (orc.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (orc.action == 6)
                {
                    newAlert = "ALERT LEVEL : IDLE";
                }
                else if (orc.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                else if (orc.action == 5)
                {
                    newAlert = "ALERT LEVEL : SEARCHING";
                }
                // A dead orc shows NOT RESPONDING even if isConscious is still true.
                if (orc.health <= 0f)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                this.SetEnemyMeter(orc.EnemyName, orc.health, newAlert, orc.maxHealth);
            }
            else if (target.GetComponent<GridBug>() != null)
            {
                GridBug gridBug = target.GetComponent<GridBug>();
                string newAlert = "ALERT LEVEL : PATROLING";
                if (gridBug.action == 3)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                else if (gridBug.action == 1)
                {
                    newAlert = "ALERT LEVEL : PATROLING";
                }
                else if (gridBug.action == 2)
                {
                    newAlert = "ALERT LEVEL : HOSTILE";
                }
                // Zero or lower health overrides the action mapping for GridBug as well.
                if (gridBug.health <= 0f)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                this.SetEnemyMeter(gridBug.EnemyName, gridBug.health, newAlert, gridBug.maxHealth);
            }
            else if (target.GetComponent<ExtinguisherMimic>() != null)
            {
                ExtinguisherMimic mimic = target.GetComponent<ExtinguisherMimic>();
                if (mimic.isRevealed)
                {
                    string newAlert = "ALERT LEVEL : HOSTILE";
                    // A revealed mimic reads HOSTILE until its health drops to zero.
                    if (mimic.health <= 0f)
                    {
                        newAlert = "ALERT LEVEL : NOT RESPONDING";
                    }
                    this.SetEnemyMeter(mimic.EnemyName, mimic.health, newAlert, mimic.maxHealth);
                }
            }
            else if (target.GetComponent<Symlink>() != null)
            {
                Symlink symlink = target.GetComponent<Symlink>();
                string newAlert = "ALERT LEVEL : WANDERING";
                if (!symlink.playerSeen)
                {
                    newAlert = "ALERT LEVEL : WANDERING";
                }
                else if (symlink.playerSeen)
                {
                    newAlert = "ALERT LEVEL : PANIC";
                }
                // A dead Symlink shows NOT RESPONDING instead of PANIC or WANDERING.
                if (symlink.health <= 0f)
                {
                    newAlert = "ALERT LEVEL : NOT RESPONDING";
                }
                this.SetEnemyMeter(symlink.EnemyName, symlink.health, newAlert, symlink.maxHealth);
            }
            else if (target.GetComponent<OutGuard>() != null)
            {
                OutGuard outGuard = target.GetComponent<OutGuard>();
                string newAlert = "ALERT LEVEL : NOT RESPONDING";
                this.SetEnemyMeter(outGuard.EnemyName, outGuard.health, newAlert, outGuard.maxHealth);
            }
        }
    }

    /// <summary>
    /// Does nothing at all on level 9, where fightingCheckTimer is not reset either. Elsewhere it
    /// checks colliders within 100 units on controllerMask, and any aggro Enemy among them counts
    /// as combat. Music is left alone during a wraith fight, a boss fight, post-boss silence, level
    /// 8 or ambient-only mode. The aggro scan and the timer reset still run in those cases.
    /// </summary>
    private void CheckIfInCombat()
    {
        if (this.CurrentLevel != 9)
        {
            Collider[] nearby = Physics.OverlapSphere(base.transform.position, 100f, this.controllerMask);
            bool enemyAggro = false;
            for (int i = 0; i < nearby.Length; i++)
            {
                // The Enemy is looked up on the collider's own object, not its root, so only
                // colliders that carry Enemy directly count.
                if (nearby[i].gameObject.GetComponent<Enemy>() != null && nearby[i].gameObject.GetComponent<Enemy>().isAggro())
                {
                    enemyAggro = true;
                }
            }
            if (!this.inWraithFight && !this.inBossFight && this.postBossSilence <= 0f)
            {
                if (this.CurrentLevel != 8 && !this.AmbientOnly)
                {
                    if (enemyAggro)
                    {
                        // On entering combat, if the battle track is not loaded it is swapped in
                        // and played at full volume with fading off. If it is already the clip, it
                        // is not restarted. Instead isFadingMusic is set with beginCombatFadeTimer
                        // at 0.
                        if (!this.battleMusic && LoopMusic.clip != Music[5])
                        {
                            LoopMusic.clip = Music[5];
                            LoopMusic.Play();
                            this.isFadingMusic = false;
                            this.musicFade = 1f;
                            LoopMusic.volume = this.musicvol * this.baseVol * this.mastervol;
                            PauseMusic.volume = this.musicvol * this.baseVol * this.mastervol;
                        }
                        else if (!this.battleMusic && LoopMusic.clip == Music[5])
                        {
                            this.isFadingMusic = true;
                            this.beginCombatFadeTimer = 0f;
                        }
                        // The battleMusic latch means both branches act only on the change into or
                        // out of combat, not on every check.
                        this.battleMusic = true;
                    }
                    else if (!enemyAggro)
                    {
                        // On leaving combat, only when combat was active before, this sets a fade
                        // with a 5 second beginCombatFadeTimer from musicFade 1.
                        if (this.battleMusic)
                        {
                            this.beginCombatFadeTimer = 5f;
                            this.musicFade = 1f;
                            this.isFadingMusic = true;
                        }
                        this.battleMusic = false;
                    }
                }
            }
            // Each run resets this timer to 0.4 seconds, except on level 9, where the method
            // returns before reaching it.
            this.fightingCheckTimer = 0.4f;
        }
    }

    /// <summary>
    /// Plays the wraith track at full volume. Setting inWraithFight makes CheckIfInCombat stop
    /// changing the music.
    /// </summary>
    public void StartWraithMusic()
    {
        LoopMusic.clip = Music[4];
        LoopMusic.Play();
        this.isFadingMusic = false;
        this.musicFade = 1f;
        LoopMusic.volume = this.musicvol * this.baseVol * this.mastervol;
        PauseMusic.volume = this.musicvol * this.baseVol * this.mastervol;
        this.inWraithFight = true;
    }

    /// <summary>
    /// Dialogue opens when dialogue equals 1 or the level number is negative. It plays a sound,
    /// pauses, hides the HUD and records which words and log group to show. If neither condition
    /// holds but ShowTitle is set, it only hides the backing and pause menu and schedules the title
    /// after 2 seconds.
    /// </summary>
    public void BeginShellTalk(int setWords, int newLogGroup)
    {
        if (this.dialogue == 1 || this.CurrentLevel < 0)
        {
            // If a header is on screen, both headers and the health window are hidden and the
            // pause backing is shown. ShowTitle is cleared unless the chapter header was the one
            // showing.
            if (ChapterHeader.activeSelf || LevelHeader.activeSelf)
            {
                if (!ChapterHeader.activeSelf)
                {
                    this.ShowTitle = false;
                }
                this.GUIscr.PauseMenu.SetActive(true);
                this.GUIscr.Backing.SetActive(true);
                LevelHeader.SetActive(false);
                ChapterHeader.SetActive(false);
                this.healthWindow.SetActive(false);
            }
            this.MakeNoise(base.transform.position, false, 0.5f, this.sounds[29], false);
            this.isNewTalk = 6;
            this.isPaused = true;
            // DisableHUD also clears CurrentEnemy, so the enemy meter does not come back by itself
            // when dialogue ends.
            this.DisableHUD();
            this.isShellTalking = true;
            this.GUIscr.OpenDialogueMenu();
            if (this.CurrentLevel == -20)
            {
                this.ShellBacking.enabled = false;
            }
            // Level -20 keeps time running and hides ShellBacking. Every other level freezes
            // scaled time until EndFile sets timeScale back to 1.
            if (this.CurrentLevel != -20)
            {
                Time.timeScale = 0f;
            }
            this.currentWords = setWords;
            this.dialogueGroup = newLogGroup;
        }
        else if (this.ShowTitle)
        {
            this.GUIscr.Backing.SetActive(false);
            this.GUIscr.PauseMenu.SetActive(false);
            this.TitleDelay = 2f;
        }
    }

    /// <summary>
    /// Sets isEOF when the current word index reaches the last entry for the group. Only EndFile
    /// clears it. logGroup must be a valid index into eof.
    /// </summary>
    private void checkEOF(int logGroup)
    {
        if (this.currentWords == this.eof[logGroup])
        {
            this.isEOF = true;
        }
    }

    /// <summary>
    /// Hides the tooltip, health, ammo and enemy windows and sets EnemyMeterTimer to -5. Clearing
    /// CurrentEnemy stops UpdateCurrentEnemy from reopening the meter for an old target.
    /// </summary>
    public void DisableHUD()
    {
        this.tooltipWindow.SetActive(false);
        this.healthWindow.SetActive(false);
        this.ammoWindow.SetActive(false);
        this.healthWindow.SetActive(false);
        this.enemyWindow.SetActive(false);
        this.CurrentEnemy = null;
        this.enemyWindow.SetActive(false);
        this.EnemyMeterTimer = -5f;
    }

    /// <summary>
    /// Restores only the health and ammo windows. The enemy window comes back only when
    /// SetEnemyMeter runs again.
    /// </summary>
    public void EnableHUD()
    {
        this.healthWindow.SetActive(true);
        this.ammoWindow.SetActive(true);
    }

    /// <summary>
    /// Closes a dialogue. On level -20 before the credits have opened, it only hides the popup and
    /// starts a 2 second epilogue fade when the popup is showing. Otherwise it unpauses, advances
    /// currentWords, restores the HUD except on level -20, closes the menu and sets timeScale back
    /// to 1. On level -20 it then loads the main menu. The credits check at the end runs after
    /// either path.
    /// </summary>
    private void EndFile()
    {
        if (this.CurrentLevel == -20 && !this.hasOpenedCredits)
        {
            if (this.GUIscr.DialoguePopUp.activeSelf)
            {
                this.GUIscr.PauseMenu.SetActive(false);
                this.GUIscr.DialoguePopUp.SetActive(false);
                LevelHeader.SetActive(false);
                if (this.CurrentLevel != 0)
                {
                    this.ShowTitle = false;
                }
                this.beginEpilogueFade = 2f;
            }
        }
        else
        {
            // Clears the elevator flag and turns off the elevator's wordsFirst.
            if (this.SetByElevator)
            {
                this.SetByElevator = false;
                this.elscr.wordsFirst = false;
            }
            this.isNewTalk = 2;
            this.isEOF = false;
            // Moves past the words just shown. isEOF is cleared first so the next group starts
            // fresh.
            this.currentWords++;
            this.isPaused = false;
            if (this.CurrentLevel != -20)
            {
                this.EnableHUD();
            }
            this.isShellTalking = false;
            this.GUIscr.CloseDialogueMenu();
            // With a title pending, the backing and pause menu are hidden and the title appears
            // after 2 seconds. If an elevator animation exists, it also waits 1 second.
            // ConfigMaster is hidden on both branches.
            if (this.ShowTitle)
            {
                this.GUIscr.Backing.SetActive(false);
                this.GUIscr.PauseMenu.SetActive(false);
                if (this.ElevatorAnim != null)
                {
                    this.ElevatorDelay = 1f;
                }
                print("end file showing title " + Time.time);
                this.TitleDelay = 2f;
                this.ConfigMaster.SetActive(false);
            }
            else
            {
                this.ConfigMaster.SetActive(false);
            }
            Time.timeScale = 1f;
            this.justUnpaused = true;
            // This point on level -20 is reached only after hasOpenedCredits is set. The
            // LoadingMainMenu flag is stored before StartLoad is called.
            if (this.CurrentLevel == -20)
            {
                this.ThanksForPlaying.SetActive(false);
                PlayerPrefs.SetInt("LoadingMainMenu", 1);
                StartLoad("Main Menu");
            }
        }
        // If the credits panel is up, it is swapped for the thanks panel and hasOpenedCredits is
        // set. For example: the first close on level -20 starts the epilogue fade, a close while
        // the credits show brings up the thanks screen, and the next close takes the else path and
        // loads the main menu.
        if (this.Credits.activeSelf)
        {
            this.GUIscr.Backing.SetActive(true);
            this.GUIscr.SolidBacking.SetActive(true);
            this.ThanksForPlaying.SetActive(true);
            this.Credits.SetActive(false);
            this.hasOpenedCredits = true;
        }
    }

    /// <summary>
    /// Stores the direction transform, rate and duration for the stagger and clears sliding as the
    /// stagger starts.
    /// </summary>
    public void Stagger(Transform directionHold, float rate, float duration)
    {
        this.staggering = true;
        this.sliding = false;
        this.staggerHold = directionHold;
        this.staggerRate = rate;
        this.staggerTime = duration;
    }

    /// <summary>
    /// Calling again with the current track does nothing. Otherwise the current ambient track
    /// starts fading out and the new clip is recorded at once. A repeat call with the same new clip
    /// during the fade is therefore ignored as well.
    /// </summary>
    public void ChangeAmbientMusic(AudioClip NewClip)
    {
        if (NewClip != this.CurrentAmbientTrack)
        {
            this.SwitchingAmbient = true;
            this.ambientFade = 1f;
            this.AmbientFadingOut = true;
            this.CurrentAmbientTrack = NewClip;
        }
    }

    /// <summary>
    /// Needs a child named "ventCoverBroken", and does nothing without one. It moves that cover to
    /// the intact vent's position, detaches it, hides the intact vent, removes any Door on the
    /// "frame" child and throws each rigidbody piece. The "frame" child must exist once the broken
    /// cover is found. A detached cover is no longer a child, so a second call on the same vent
    /// does nothing.
    /// </summary>
    public void DestroyVent(GameObject vent, Vector3 dir)
    {
        if (vent.transform.FindChild("ventCoverBroken") != null)
        {
            GameObject brokenCover = vent.transform.FindChild("ventCoverBroken").gameObject;
            if (vent.transform.FindChild("vent") != null)
            {
                brokenCover.transform.position = vent.transform.FindChild("vent").transform.position;
            }
            // Unparenting keeps the broken pieces in the scene on their own after the vent's parts
            // are hidden or changed.
            brokenCover.transform.parent = null;
            this.MakeNoise(vent.transform.position, true, 0.18f, this.sounds[36], false);
            if (vent.transform.FindChild("vent") != null)
            {
                vent.transform.FindChild("vent").gameObject.SetActive(false);
            }
            if (vent.transform.FindChild("frame").gameObject.GetComponent<Door>() != null)
            {
                UnityEngine.Object.Destroy(vent.transform.FindChild("frame").gameObject.GetComponent<Door>());
            }
            // Each piece is removed after 10 seconds, made non-kinematic and shown. It is then
            // pushed along dir plus a random lift of up to ±0.4, times 100 × (0.8 to 1.2). For
            // example, dir (0,0,1) with lift 0.2 and scale 1.1 gives a force of (0,22,110). Torque
            // on each axis is a random ±0.8 × 200.
            Rigidbody[] pieces = brokenCover.GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i].gameObject.AddComponent<Destroy>();
                pieces[i].gameObject.GetComponent<Destroy>().timer = 10f;
                pieces[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
                pieces[i].renderer.enabled = true;
                float forceScale = UnityEngine.Random.Range(0.8f, 1.2f);
                float lift = UnityEngine.Random.Range(-0.4f, 0.4f);
                float x = UnityEngine.Random.Range(-0.8f, 0.8f);
                float y = UnityEngine.Random.Range(-0.8f, 0.8f);
                float z = UnityEngine.Random.Range(-0.8f, 0.8f);
                Vector3 torque = new Vector3(x, y, z);
                Vector3 push = dir + Vector3.up * lift;
                float force = 100f * forceScale;
                pieces[i].AddForce(push * force);
                pieces[i].AddTorque(torque * 200f);
            }
        }
    }

    /// <summary>
    /// Fires one hitscan round of up to 1000 units. A body hit deals 10 damage and 5 stun, and a
    /// head hit doubles both to 20 and 10. A miss leaves no tracer or hit effect, but the
    /// animation, sound and ammo use still happen. clip is decremented with no check, so the check
    /// for an empty clip has to come before this call. Reserve ammo only drops while it is above 0.
    /// </summary>
    private void FirePistol()
    {
        if (canAttractEnemies)
        {
            this.MakeSound(base.transform, 40f);
        }
        float damage = 10f;
        float stun = 5f;

        RaycastHit raycastHit;
        if (Physics.Raycast(aimNode.position, aimNode.forward, out raycastHit, 1000f, GunMask))
        {
            GameObject tracer = UnityEngine.Object.Instantiate(Line, aimNode.position, aimNode.rotation) as GameObject;
            tracer.GetComponent<LineRenderer>().SetPosition(0, muzzle[weapon].position);
            tracer.GetComponent<LineRenderer>().SetPosition(1, raycastHit.point);

            // A shield adds a deflected tracer and a sound, but processing goes on. The force and
            // the enemy damage below still apply to the same hit.
            if (raycastHit.collider.gameObject.tag == "Shield")
            {
                BounceShot(raycastHit.point);
                MakeNoise(raycastHit.point, true, 0.5f, sounds[30], false);
            }

            if (raycastHit.rigidbody != null)
            {
                raycastHit.rigidbody.AddForceAtPosition(aimNode.forward * 800f, raycastHit.point);
            }
            if (raycastHit.transform.root.gameObject.GetComponent<Enemy>() != null)
            {
                if (raycastHit.collider.gameObject.tag == "Head")
                {
                    raycastHit.transform.root.gameObject.GetComponent<Enemy>().GetHit(damage * 2f, stun * 2f, false, raycastHit.collider, raycastHit.point, aimNode.forward, 200f, 1);
                    PlayerPrefs.SetInt("Headshots", PlayerPrefs.GetInt("Headshots") + 1);
                }
                else
                {
                    raycastHit.transform.root.gameObject.GetComponent<Enemy>().GetHit(damage, stun, false, raycastHit.collider, raycastHit.point, aimNode.forward, 200f, 1);
                }
                // The meter refreshes right away only if the enemy hit is the one being tracked
                // and enemyCheckDelay is at most 0.1.
                if (raycastHit.transform.root.gameObject.GetComponent<Enemy>() == this.CurrentEnemy && this.enemyCheckDelay <= 0.1f)
                {
                    this.UpdateCurrentEnemy();
                }
            }
            else if (raycastHit.collider.transform.root.gameObject.name == "Vent Cover")
            {
                this.DestroyVent(raycastHit.collider.transform.root.gameObject, aimNode.forward);
            }
            this.SpawnHitEffect(raycastHit.point, raycastHit.normal, 6, true);
        }
        // The int overload gives 1 to 4. So 4 picks FirePistol1 and 3 picks FirePistol2, a quarter
        // of shots each, while 1 or 2 picks FirePistol3, half the shots.
        int fireAnim = UnityEngine.Random.Range(1, 5);
        this.pcanim.animation.Stop();
        if (fireAnim >= 4)
        {
            this.pcanim.animation.Play("FirePistol1");
        }
        else if (fireAnim == 3)
        {
            this.pcanim.animation.Play("FirePistol2");
        }
        else if (fireAnim <= 2)
        {
            this.pcanim.animation.Play("FirePistol3");
        }
        this.MakeNoise(aimNode.position, false, 0.2f, this.sounds[2], false);
        this.gunAnim[weapon].animation.Play("Fire");
        this.delay = 0.01f;
        this.clip[weapon]--;
        if (this.ammo[weapon] > 0)
        {
            this.ammo[weapon]--;
        }
    }

    /// <summary>
    /// Fires a 14-pellet shotgun blast. Ammo and clip are spent before any pellet is traced, with
    /// the same unchecked clip decrement as the pistol. Each pellet is traced separately, so one
    /// shot can hit several enemies or the same one many times. A body pellet deals 4 and a head
    /// pellet 8, so all 14 pellets on a body deal 56. The Headshots counter goes up once for each
    /// head pellet.
    /// </summary>
    public void fireGun()
    {
        this.MakeNoise(this.aimNode.position, false, 0.4f, this.sounds[4], false);
        if (this.canAttractEnemies)
        {
            this.MakeSound(base.transform, 40f);
        }
        float pushForce = 450f;
        float pelletDamage = 4f;
        float spread = 0.05f;

        if (ammo[weapon] > 0)
        {
            ammo[weapon]--;
        }
        clip[weapon]--;
        pcanim.animation.Stop();
        pcanim.animation.CrossFade("FireShotgun2", 0.01f);
        bool playedShieldSound = false;
        for (int i = 0; i < 14; i++)
        {
            // Offsets of ±0.05 on x and y with z of 1 in aimNode's local space give a cone of
            // about 2.9 degrees. Pellet index 1 is forced to the exact centre.
            float x = UnityEngine.Random.Range(-spread, spread);
            float y = UnityEngine.Random.Range(-spread, spread);
            if (i == 1)
            {
                x = 0f;
                y = 0f;
            }
            Vector3 direction = this.aimNode.TransformDirection(x, y, 1f);
            RaycastHit raycastHit;
            if (Physics.Raycast(aimNode.position, direction, out raycastHit, 1000f, this.GunMask))
            {
                SpawnHitEffect(raycastHit.point, raycastHit.normal, 1, false);
                GameObject tracer = UnityEngine.Object.Instantiate(Line, aimNode.position, aimNode.rotation) as GameObject;
                tracer.GetComponent<LineRenderer>().SetPosition(0, muzzle[weapon].position);
                tracer.GetComponent<LineRenderer>().SetPosition(1, raycastHit.point);
                if (raycastHit.collider.gameObject.tag == "Shield")
                {
                    this.BounceShot(raycastHit.point);
                    // Several pellets can hit a shield, but the shield sound plays at most once
                    // per blast. Each of those pellets still draws its own bounce tracer.
                    if (!playedShieldSound)
                    {
                        this.MakeNoise(raycastHit.point, true, 0.5f, this.sounds[30], false);
                        playedShieldSound = true;
                    }
                }
                else
                {
                    // Layer 10 hits start the hit marker, and layer 10 hits on the head also start
                    // the headshot marker. Shield hits set neither.
                    if (raycastHit.collider.gameObject.layer == 10)
                    {
                        this.aHitTimer = 1f;
                        this.hitTickSize = 1f;
                    }
                    if (raycastHit.collider.gameObject.layer == 10 && raycastHit.collider.gameObject.tag == "Head")
                    {
                        this.HeadshotTimer = 1f;
                        this.HeadshotSize = 1f;
                    }
                }
                float force = pushForce;
                // Layer 22 takes 1.5 times the push, 675 instead of 450. GetHit still gets the
                // unscaled pushForce.
                if (raycastHit.collider.gameObject.layer == 22)
                {
                    force *= 1.5f;
                }
                if (raycastHit.rigidbody != null)
                {
                    raycastHit.rigidbody.AddForceAtPosition(aimNode.forward * force, raycastHit.point);
                }
                // Stores the object each pellet hit by pellet index, so fools needs at least 14
                // slots. A pellet that misses leaves its slot with the value from before.
                fools[i] = raycastHit.collider.gameObject;
                if (raycastHit.transform.root.gameObject.GetComponent<Enemy>() != null)
                {
                    if (raycastHit.collider.gameObject.tag == "Head")
                    {
                        raycastHit.transform.root.gameObject.GetComponent<Enemy>().GetHit(pelletDamage * 2f, 1f, true, raycastHit.collider, raycastHit.point, direction, pushForce, 1);
                        PlayerPrefs.SetInt("Headshots", PlayerPrefs.GetInt("Headshots") + 1);
                    }
                    else
                    {
                        raycastHit.transform.root.gameObject.GetComponent<Enemy>().GetHit(pelletDamage, 1f, true, raycastHit.collider, raycastHit.point, direction, pushForce, 1);
                    }
                    if (raycastHit.transform.root.gameObject.GetComponent<Enemy>() == this.CurrentEnemy && this.enemyCheckDelay <= 0.1f)
                    {
                        this.UpdateCurrentEnemy();
                    }
                }
                else if (raycastHit.collider.transform.root.gameObject.name == "Vent Cover")
                {
                    this.DestroyVent(raycastHit.collider.transform.root.gameObject, direction);
                }
            }
        }
    }

    /// <summary>
    /// The ring is turned toward aimNode and moved 0.2 units along its new forward, toward the
    /// shooter, so it sits in front of the surface. Each spark also faces aimNode and is then
    /// tilted by a random whole-degree amount from -30 to 29 on x and y.
    /// </summary>
    private void SpawnHitEffect(Vector3 hitPoint, Vector3 hitRot, int offShoots, bool ring)
    {
        if (ring)
        {
            GameObject hitRing = UnityEngine.Object.Instantiate(this.HitRing, hitPoint, Quaternion.identity) as GameObject;
            hitRing.transform.LookAt(this.aimNode);
            hitRing.transform.Translate(hitRing.transform.forward * 0.2f, Space.World);
        }
        for (int i = 0; i < offShoots; i++)
        {
            GameObject spark = UnityEngine.Object.Instantiate(this.HitEffect, hitPoint, Quaternion.identity) as GameObject;
            spark.transform.LookAt(this.aimNode);
            float x = UnityEngine.Random.Range(-30, 30);
            float y = UnityEngine.Random.Range(-30, 30);
            spark.transform.Rotate(new Vector3(x, y, 0f));
        }
    }

    /// <summary>
    /// Assigns the clip without calling Play and sets fallacyFade to 0.98.
    /// </summary>
    public void StartMusicWithDelay(AudioClip NewMusic)
    {
        LoopMusic.clip = NewMusic;
        fallacyFade = 0.98f;
    }

    /// <summary>
    /// Plays the clip at once and leaves volume and fade state as they are.
    /// </summary>
    public void StartMusic(AudioClip NewMusic)
    {
        LoopMusic.clip = NewMusic;
        LoopMusic.Play();
    }

    /// <summary>
    /// Draws a deflected tracer from the shield hit. A temporary holder starts at the hit point
    /// with the aim rotation, is turned by random whole-degree angles from 90 to 269 on x and y in
    /// world space, and is moved 20 units along its new forward. The tracer ends where the holder
    /// lands, and the holder is then destroyed.
    /// </summary>
    private void BounceShot(Vector3 pos)
    {
        float x = UnityEngine.Random.Range(90, 270);
        float y = UnityEngine.Random.Range(90, 270);
        Vector3 eulers = new Vector3(x, y, 0f);
        GameObject holder = UnityEngine.Object.Instantiate(this.MoveHolder, pos, this.aimNode.rotation) as GameObject;
        holder.transform.Rotate(eulers, Space.World);
        holder.transform.Translate(holder.transform.forward * 20f, Space.World);
        GameObject tracer = UnityEngine.Object.Instantiate(this.Line, pos, this.aimNode.rotation) as GameObject;
        tracer.GetComponent<LineRenderer>().SetPosition(0, pos);
        tracer.GetComponent<LineRenderer>().SetPosition(1, holder.transform.position);
        UnityEngine.Object.Destroy(holder);
    }

    /// <summary>
    /// Shake level 1 or 2 picks a camera animation, and any other value does nothing.
    /// </summary>
    public void CameraShake(int shake)
    {
        if (shake == 1)
        {
            this.CameraAnim.animation.Play("Shake1");
        }
        else if (shake == 2)
        {
            this.CameraAnim.animation.Play("Shake2");
        }
    }

    /// <summary>
    /// For weapon 2 it clears reloading and stops the gun animation. For weapon 3 it clears every
    /// shotgun-loading flag and hides the shell renderer, but leaves the animation running. Other
    /// weapons are not affected.
    /// </summary>
    private void HardStopReload()
    {
        if (weapon == 2)
        {
            reloading = false;
            this.gunAnim[weapon].animation.Stop();
        }
        else if (weapon == 3)
        {
            isLoadingShotgun = false;
            stopLoadingShotgun = false;
            stoppingLoadShotgun = false;
            this.shellRend.enabled = false;
            reloading = false;
        }
    }

    /// <summary>
    /// Leaning is refused while the shotgun is loading. Instead a stop of the load is requested,
    /// and lean is not set that frame. Otherwise aimNode moves along its negative right axis at 2.6
    /// units per second while its local y is above camL's, which is about 0.052 units per frame at
    /// a 0.02 second frame. A y below camL's is snapped to camL's y.
    /// </summary>
    private void LeanL()
    {
        if (!this.isLoadingShotgun)
        {
            if (this.aimNode.localPosition.y > this.camL.localPosition.y)
            {
                this.aimNode.Translate(this.aimNode.right * -2.6f * Time.deltaTime, Space.World);
            }
            else
            {
                if (this.aimNode.localPosition.y < this.camL.localPosition.y)
                {
                    this.aimNode.localPosition = new Vector3(this.aimNode.localPosition.x, this.camL.localPosition.y, this.aimNode.localPosition.z);
                }
            }
            this.lean = 1;
        }
        else
        {
            this.stopLoadingShotgun = true;
        }
        // A shotgun FireLoad animation is cut off on every call, whether or not the lean went
        // ahead.
        if (this.weapon == 3 && this.gunAnim[this.weapon].animation.IsPlaying("FireLoad"))
        {
            this.gunAnim[this.weapon].animation.Stop();
        }
    }
}
