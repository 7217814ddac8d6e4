/*
 * Handles the player's actions and their side effects: leaning, opening doors and elevators,
 * lifting keys off guards, and picking up, carrying, throwing and dropping physics objects. Other
 * parts play sounds that alert nearby enemies, award Steam achievements, leave the pause menu and
 * special camera, save checkpoints, and apply graphics and gameplay settings. Pickup stores the
 * held object in carriedObject and sets isBody and isCarriedHeavy. It also creates carryPoint1 and
 * carryPoint2 for bodies. Carry reads that state each frame, and Throw or DropItem releases the
 * object and clears carriedObject. The settings methods save values to PlayerPrefs that
 * SetGraphicsVarToCurrentSettings, RevertToCustomColor and ActivateFreeCam read back.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public partial class PC1 : MonoBehaviour
{
    /// <summary>
    /// Moves aimNode along its right axis at 2.6 units per second until its local y reaches camR's.
    /// At 60 fps that is about 0.043 units per frame. While a shotgun reload is running, the lean
    /// is not applied and stopLoadingShotgun is set instead.
    /// </summary>
    private void LeanR()
    {
        if (!isLoadingShotgun)
        {
            if (aimNode.localPosition.y < camR.localPosition.y)
            {
                aimNode.Translate(aimNode.right * 2.6f * Time.deltaTime, Space.World);
            }
            else if (aimNode.localPosition.y > camR.localPosition.y)
            {
                // A frame's step can carry aimNode past camR. The next call snaps it back onto
                // camR's local y, and when the two are equal neither branch runs.
                aimNode.localPosition = new Vector3(aimNode.localPosition.x, camR.localPosition.y, aimNode.localPosition.z);
            }
            // Set on every call while leaning, including after aimNode has already arrived.
            lean = 2;
        }
        else
        {
            stopLoadingShotgun = true;
        }
        // Runs whether or not the lean was applied, so leaning with the shotgun always cuts a
        // playing FireLoad animation short.
        if (weapon == 3 && gunAnim[weapon].animation.IsPlaying("FireLoad") == true)
        {
            gunAnim[weapon].animation.Stop();
        }
    }

    /// <summary>
    /// Only stores the three components. Nothing here applies them to a material.
    /// </summary>
    private void SetPrimColors(float colR, float colG, float colB)
    {
        tilePrimR = colR; tilePrimG = colG; tilePrimB = colB;
    }
    private void SetSecColors(float colR, float colG, float colB)
    {
        tileSecR = colR; tileSecG = colG; tileSecB = colB;
    }

    /// <summary>
    /// Casts 3.5 units along the view against GunMask and acts on the first matching case only: an
    /// elevator (skipped on level 9), then a door, then a guard's key.
    /// </summary>
    private void UseObject()
    {
        RaycastHit hit;
        if (Physics.Raycast(aimNode.position, aimNode.forward, out hit, 3.5f, GunMask))
        {
            //if elevator
            if (hit.collider.gameObject.GetComponent<Elevator>() != null && CurrentLevel != 9)
            {
                hit.collider.gameObject.GetComponent<Elevator>().Open();
            }

            else if (hit.collider.gameObject.GetComponent<Door>() != null)
            {
                // A door marked inaccessible never opens, whatever keys are held, and plays sound
                // 31 with message 1 for 4 seconds.
                if (hit.collider.gameObject.GetComponent<Door>().inaccessible == false)
                {
                    Door newDoor = hit.collider.gameObject.GetComponent<Door>();
                    if (newDoor.isLocked == false)
                    {
                        newDoor.Use();
                    }

                    else if (keys[newDoor.lockType] == true)
                    {
                        // A locked door opens only if the key slot matching its lockType is true.
                        // The key stays in keys afterwards, so it can open other doors of the same
                        // lockType.
                        newDoor.Unlock();
                        newDoor.Use();
                        makeWords(5f, 3);
                    }

                    else
                    {
                        // Locked without the matching key: the sound plays at half volume and
                        // message 2 shows for 4 seconds.
                        MakeNoise(transform.position, false, 0.5f, sounds[31], false);
                        makeWords(4f, 2);
                    }
                }
                else
                {
                    MakeNoise(transform.position, false, 0.5f, sounds[31], false);
                    makeWords(4f, 1);
                }
            }

            else if (hit.collider.gameObject.name == "GuardKey" && hit.distance < 1.5f && hit.collider.transform.root.gameObject.GetComponent<Guard>() != null)
            {
                // The key must be closer than 1.5 units, although the ray reaches 3.5. A hasKey of
                // -1 means the guard carries nothing, so a guard can be robbed only once.
                if (hit.collider.transform.root.gameObject.GetComponent<Guard>().hasKey != -1)
                {
                    GainAchievement("PickpocketAchieve");
                    // hasKey is read as the keys index before it is overwritten with -1. Swapping
                    // these two lines would index keys with -1.
                    keys[hit.collider.transform.root.gameObject.GetComponent<Guard>().hasKey] = true;
                    hit.collider.transform.root.gameObject.GetComponent<Guard>().hasKey = -1;
                    Destroy(hit.collider.transform.root.gameObject.GetComponent<Guard>().Key);
                    MakeNoise(transform.position, false, 1f, sounds[12], false);
                    makeWords(7f, 7);
                    // Keeps the name of the last item picked up.
                    thePickup = "Key";
                }
            }
        }
    }

    /// <summary>
    /// Overwrites whatever message and timer are current, so the latest call always wins.
    /// </summary>
    public void makeWords(float messageDuration, int messageNum)
    {
        MessageTimer = messageDuration;
        message = messageNum;
    }

    /// <summary>
    /// Message number 12 is used for free text. The text itself goes in specialMessage and the
    /// number only selects it.
    /// </summary>
    public void SpecialMessage(string text, float duration)
    {
        specialMessage = text;
        message = 12;
        MessageTimer = duration;
    }

    /// <summary>
    /// Makes two independent casts, so both can act in one call. The 3.5-unit cast triggers any
    /// Interact component. The 2.5-unit cast lifts objects that have a rigidbody and are not tagged
    /// Pickup, handled by layer: 16, 22, or 20/21.
    /// </summary>
    private void Pickup()
    {
        RaycastHit hit;
        if (Physics.Raycast(aimNode.position, aimNode.forward, out hit, 3.5f, GunMask) == true && hit.collider.gameObject.GetComponent<Interact>() != null)
        {
            hit.collider.gameObject.GetComponent<Interact>().Interaction();
        }

        if (Physics.Raycast(aimNode.position, aimNode.forward, out hit, 2.5f, GunMask) == true && hit.rigidbody != null && hit.collider.gameObject.tag != "Pickup")
        {
            if (hit.collider.gameObject.layer == 16) //light
            {
                if (hit.collider.gameObject.name == "Boombox")
                {
                    // Picking up the boombox is what records it for the collection achievement,
                    // before it is even carried.
                    GetBoombox();
                }
                // The putaway animation is chosen by weapon: 1 uses Blackjack clips, 2 Pistol and
                // 3 Shotgun. The same mapping is repeated in each branch and in Throw, DropItem
                // and SwitchWeapons.
                casting = true;
                if (weapon == 2)
                {
                    pcanim.animation.CrossFade("AwayPistol", 0.05f);
                }
                else if (weapon == 1)
                {
                    pcanim.animation.CrossFade("AwayBlackjack", 0.05f);
                }
                else if (weapon == 3)
                {
                    pcanim.animation.CrossFade("AwayShotgun", 0.05f);
                }

                // Light objects are made kinematic and parented to aimNode, so they follow the
                // view rigidly instead of being pulled by Carry.
                carriedObject = hit.collider.gameObject;
                carriedObject.rigidbody.isKinematic = true;
                carriedObject.transform.parent = aimNode;
                // Keeps the held object between 1.5 and 1.7 units ahead. At 2.3 it is moved 0.6
                // back toward the player; at 1.2 it is pushed 0.3 forward. hit.transform is the
                // rigidbody's transform, which can be a parent of the collider stored in
                // carriedObject.
                if (hit.distance > 1.7f)
                {
                    hit.transform.Translate(aimNode.forward * ((hit.distance - 1.7f) * (-1f)), Space.World);
                }
                else if (hit.distance < 1.5f)
                {
                    hit.transform.Translate(aimNode.forward * (1.5f - hit.distance), Space.World);
                }

                isCarriedHeavy = false;

                // GetComponentsInChildren includes the root, so the whole hierarchy moves to layer
                // 23 while held. Throw and DropItem set the layers again on release.
                Transform[] children = carriedObject.transform.GetComponentsInChildren<Transform>();
                foreach (Transform child in children)
                {
                    child.gameObject.layer = 23;
                }

                isCarrying = true;
                // Lifting something in the middle of a shotgun reload aborts the reload at once.
                if (weapon == 3)
                {
                    if (isLoadingShotgun)
                    {
                        HardStopReload();
                    }
                }
                MakeNoise(aimNode.position, false, 1f, sounds[5], false);
            }
            else if (hit.collider.gameObject.layer == 22) //body
            {
                // Bodies stay non-kinematic and unparented and are dragged by physics in Carry, so
                // they are not moved to the 1.5–1.7 band.
                casting = true;
                if (weapon == 2)
                {
                    pcanim.animation.CrossFade("AwayPistol", 0.05f);
                }
                else if (weapon == 1)
                {
                    pcanim.animation.CrossFade("AwayBlackjack", 0.05f);
                }
                else if (weapon == 3)
                {
                    pcanim.animation.CrossFade("AwayShotgun", 0.05f);
                }
                carriedObject = hit.collider.gameObject;
                if (hit.collider.gameObject.layer == 16)
                {
                    carriedObject.rigidbody.useGravity = false;
                }
                else if (hit.collider.gameObject.layer == 22)
                {
                    // isBody makes Carry use a strong force applied at a point, and makes Throw
                    // and DropItem skip unparenting and relayering.
                    isBody = true;
                }
                // Two helpers are created at the grab point. carryPoint1 rides on aimNode as the
                // target, and carryPoint2 rides on the body as the handle. Carry pulls the handle
                // toward the target.
                carryPoint1 = (Instantiate(MoveHolder, hit.point, Quaternion.identity) as GameObject).transform;
                carryPoint1.parent = aimNode;
                carryPoint2 = (Instantiate(MoveHolder, hit.point, Quaternion.identity) as GameObject).transform;
                carryPoint2.parent = carriedObject.transform;
                isCarrying = true;
                if (weapon == 3)
                {
                    if (isLoadingShotgun)
                    {
                        HardStopReload();
                    }
                }
                MakeNoise(aimNode.position, false, 1f, sounds[5], false);
            }
            else if (hit.collider.gameObject.layer == 20 || hit.collider.gameObject.layer == 21)
            {
                // Objects on layers 20 and 21 are held like light ones, kinematic and parented to
                // aimNode, but they are flagged heavy so release restores layer 20 instead of a
                // light layer.
                casting = true;
                if (weapon == 2)
                {
                    pcanim.animation.CrossFade("AwayPistol", 0.05f);
                }
                else if (weapon == 1)
                {
                    pcanim.animation.CrossFade("AwayBlackjack", 0.05f);
                }
                else if (weapon == 3)
                {
                    pcanim.animation.CrossFade("AwayShotgun", 0.05f);
                }
                carriedObject = hit.collider.gameObject;
                carriedObject.rigidbody.isKinematic = true;
                if (hit.distance > 1.7f)
                {
                    hit.transform.Translate(aimNode.forward * ((hit.distance - 1.7f) * (-1f)), Space.World);
                }
                else if (hit.distance < 1.5f)
                {
                    hit.transform.Translate(aimNode.forward * (1.5f - hit.distance), Space.World);
                }
                // Removes any Thrown or HeavyThrown component left from an earlier throw or drop.
                // Throw and DropItem add a new one on release.
                if (carriedObject.GetComponent<Thrown>() != null)
                {
                    Destroy(carriedObject.GetComponent<Thrown>());
                }
                if (carriedObject.GetComponent<HeavyThrown>() != null)
                {
                    Destroy(carriedObject.GetComponent<HeavyThrown>());
                }
                isCarriedHeavy = true;

                carriedObject.transform.parent = aimNode;
                // The root is also covered by the loop below, so this line and the loop agree on
                // layer 23.
                carriedObject.layer = 23;

                Transform[] children2 = carriedObject.transform.GetComponentsInChildren<Transform>();
                foreach (Transform child2 in children2)
                {
                    child2.gameObject.layer = 23;
                }

                isCarrying = true;
                if (weapon == 3)
                {
                    if (isLoadingShotgun)
                    {
                        HardStopReload();
                    }
                }
                MakeNoise(aimNode.position, false, 1f, sounds[5], false);
            }
        }
    }

    /// <summary>
    /// Records the boombox under "Boombox" plus the level number, with level -20 stored as
    /// Boombox9. For example, on level 4 it writes Boombox4.
    /// </summary>
    private void GetBoombox()
    {
        if (CurrentLevel == -20)
        {
            PlayerPrefs.SetInt("Boombox9", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Boombox" + CurrentLevel, 1);
        }

        // GetInt returns 0 for keys never written, so all ten flags Boombox0 to Boombox9 must have
        // been set. Once they are, every later pickup calls GainAchievement again.
        if (PlayerPrefs.GetInt("Boombox0") == 1 && PlayerPrefs.GetInt("Boombox1") == 1 && PlayerPrefs.GetInt("Boombox2") == 1 && PlayerPrefs.GetInt("Boombox3") == 1 && PlayerPrefs.GetInt("Boombox4") == 1 && PlayerPrefs.GetInt("Boombox5") == 1 && PlayerPrefs.GetInt("Boombox6") == 1 && PlayerPrefs.GetInt("Boombox7") == 1 && PlayerPrefs.GetInt("Boombox8") == 1 && PlayerPrefs.GetInt("Boombox9") == 1)
        {
            GainAchievement("BoomboxAchieve");
        }
    }

    /// <summary>
    /// Called per frame while carrying. It pulls carryPoint2 toward carryPoint1 with a strength of
    /// 800 for bodies and 15 otherwise. When carriedObject has been cleared or destroyed, it only
    /// resets isCarrying.
    /// </summary>
    private void Carry()
    {
        if (carriedObject != null)
        {
            float force = 800f;
            if (isBody == false)
            {
                force = 15f;
            }
            float dist = Vector3.Distance(carryPoint1.position, carryPoint2.position);
            float dampDistance = 1f;
            float forceDamp = 1f;
            // The pull scales down linearly inside 1 unit. At a distance of 0.5, forceDamp is 0.5,
            // giving 400 for a body or 7.5 units per second of velocity otherwise.
            if (dist < dampDistance)
            {
                forceDamp = dist / dampDistance;
            }
            // Hysteresis: the pull switches off below 0.05 and only resumes after the gap grows
            // past 0.3. This keeps the object from jittering around the target.
            if (dist < 0.05f)
            {
                dontAddForce = true;
            }
            else if (dist > 0.3f)
            {
                dontAddForce = false;
            }
            if (dontAddForce == true)
            {
                forceDamp = 0f;
            }
            // Aims carryPoint2.forward at the target, so the push direction always points from
            // handle to target.
            carryPoint2.LookAt(carryPoint1.position);
            if (isBody == true)
            {
                // Bodies are pushed at the handle's position, which also swings them around the
                // grab point. Other objects have their velocity replaced outright.
                carriedObject.rigidbody.AddForceAtPosition(carryPoint2.forward * force * forceDamp, carryPoint2.position);
            }
            else
            {
                carriedObject.rigidbody.velocity = carryPoint2.forward * force * forceDamp;
            }
        }
        else
        {
            isCarrying = false;
        }
    }

    private void Throw()
    {
        // Changes only the root's layer. For non-body objects, the loop below then rewrites the
        // root's layer too.
        if (carriedObject.layer == 20)
        {
            carriedObject.layer = 21;
        }
        if (isBody == false)
        {
            carriedObject.transform.parent = null;
            Transform[] children = carriedObject.transform.GetComponentsInChildren<Transform>();
            if (isCarriedHeavy == true)
            {
                foreach (Transform child in children)
                {
                    child.gameObject.layer = 20;
                }
            }
            else if (isCarriedHeavy == false)
            {
                foreach (Transform child in children)
                {
                    child.gameObject.layer = 30;
                }
            }
            // The new Thrown component receives EnemyMask and navTemp before the object is
            // launched.
            carriedObject.AddComponent<Thrown>();
            carriedObject.GetComponent<Thrown>().EnemyMask = EnemyMask;
            carriedObject.GetComponent<Thrown>().navTemp = navTemp;
        }

        float modifier = 40.0f;
        float modHeavyTosser = 1f;
        float mass = carriedObject.rigidbody.mass;
        // Speed depends on mass. Up to 0.5 it is full speed; below 30 it is scaled by 1 - mass/35;
        // from 30 up it is fixed at 0.05. For example, mass 7 gives 0.8 (32 units/s), mass 28
        // gives 0.2 (8 units/s), and mass 30 drops to 0.05 (2 units/s).
        if (mass <= 0.5f)
        {
            modHeavyTosser = 1f;
        }
        else if (mass < 30f)
        {
            modHeavyTosser = 1f - (mass / 35f);
        }
        else if (mass >= 30f)
        {
            modHeavyTosser = 0.05f;
        }
        if (weapon == 2)
        {
            pcanim.animation.CrossFade("UpPistol", 0.05f);
        }
        else if (weapon == 1)
        {
            pcanim.animation.CrossFade("UpBlackjack", 0.05f);
        }
        else if (weapon == 3)
        {
            pcanim.animation.CrossFade("UpShotgun", 0.05f);
        }
        // If a wallMask surface lies within 2.5 units ahead, a non-body object is moved to the aim
        // point first, so it is launched from there rather than from its held spot.
        if (checkBeforeThrow() == true && isBody == false)
        {
            carriedObject.transform.position = aimNode.position;
        }
        carriedObject.rigidbody.isKinematic = false;
        // Overwrites the velocity instead of adding to it. For bodies this is the rigidbody of the
        // grabbed part.
        carriedObject.rigidbody.velocity = aimNode.forward * modifier * modHeavyTosser;
        isBody = false;
        if (carryPoint1 != null)
        {
            Destroy(carryPoint2.gameObject);
        }
        if (carryPoint2 != null)
        {
            Destroy(carryPoint1.gameObject);
        }
        // With carriedObject cleared, the next Carry call resets isCarrying. justThrew is set on
        // every release.
        carriedObject = null;
        justThrew = true;
    }

    /// <summary>
    /// Sweeps a 0.5-radius capsule downward up to 3 units against fallMask. It returns 0 both when
    /// nothing is found and when the hit is at zero distance.
    /// </summary>
    private float CastToGround()
    {
        RaycastHit castHit;
        if (Physics.CapsuleCast(look.position, look.position + transform.up * 0.8f, 0.5f, transform.up * (-1f), out castHit, 3f, fallMask))
        {
            return castHit.distance;
        }
        return 0f;
    }

    /// <summary>
    /// True when wallMask geometry lies within 2.5 units along the view. Throw and DropItem use
    /// this to decide whether to move the object to the aim point.
    /// </summary>
    private bool checkBeforeThrow()
    {
        if (Physics.Raycast(aimNode.position, aimNode.forward, 2.5f, wallMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Releases the held object without giving it a velocity. HeavyThrown is added only when the
    /// root is on layer 20.
    /// </summary>
    private void DropItem()
    {
        if (carriedObject.layer == 20)
        {
            carriedObject.layer = 21;
            carriedObject.AddComponent<HeavyThrown>();
        }

        if (weapon == 2)
        {
            pcanim.animation.CrossFade("UpPistol", 0.05f);
        }
        else if (weapon == 1)
        {
            pcanim.animation.CrossFade("UpBlackjack", 0.05f);
        }
        else if (weapon == 3)
        {
            pcanim.animation.CrossFade("UpShotgun", 0.05f);
        }
        if (checkBeforeThrow() == true && isBody == false)
        {
            carriedObject.transform.position = aimNode.position;
        }
        // Kinematic is turned off before unparenting, so the object falls from where it was held.
        carriedObject.rigidbody.isKinematic = false;
        if (isBody == false)
        {
            carriedObject.transform.parent = null;
            Transform[] children = carriedObject.transform.GetComponentsInChildren<Transform>();
            if (isCarriedHeavy == true)
            {

                foreach (Transform child in children)
                {
                    child.gameObject.layer = 20;
                }
            }
            else if (isCarriedHeavy == false)
            {
                foreach (Transform child in children)
                {
                    // Light objects go back to layer 16, which Pickup's light branch can lift
                    // again. Throw uses layer 30 for light objects instead.
                    child.gameObject.layer = 16;
                }
            }
        }
        isBody = false;
        if (carryPoint1 != null)
        {
            Destroy(carryPoint2.gameObject);
        }
        if (carryPoint2 != null)
        {
            Destroy(carryPoint1.gameObject);
        }
        carriedObject = null;
        justThrew = true;
    }

    /// <summary>
    /// Finds enemies within radius of place on EnemyMask. One navTemp instance, spawned at the
    /// player's position rather than at place, is shared by every enemy notified in the call.
    /// </summary>
    public void MakeSound(Transform place, float radius)
    {
        Collider[] colliders = Physics.OverlapSphere(place.position, radius, EnemyMask);
        GameObject Temp = (Instantiate(navTemp, transform.position, Quaternion.identity) as GameObject);
        for (int i = 0; i < colliders.Length; i++)
        {
            // Enemies are found through the collider's root, so an enemy with several colliders in
            // the sphere receives DetectSound once for each.
            if (colliders[i].transform.root.gameObject.GetComponent<Enemy>() != null)
            {
                Enemy enemy = colliders[i].transform.root.gameObject.GetComponent<Enemy>();
                float hearingTimer = 0.5f;
                // The reaction delay depends on distance for an enemy that has not already heard a
                // sound: under 20 it is 0.1–0.5 seconds, 20 to 40 is 0.5–1.5, and 40 or more is
                // 2.5–5.5. An enemy that already heard something keeps the default 0.5.
                if (enemy.soundHeard == false)
                {
                    if (enemy.distance < 20f)
                    {
                        hearingTimer = Random.Range(0.1f, 0.5f);
                    }
                    else if (enemy.distance >= 20f && enemy.distance < 40f)
                    {
                        hearingTimer = Random.Range(0.5f, 1.5f);
                    }
                    else if (enemy.distance >= 40f)
                    {
                        hearingTimer = Random.Range(2.5f, 5.5f);
                    }
                }
                enemy.DetectSound(place.position, Temp, hearingTimer);
            }
        }
    }

    public void GainAchievement(string achieveName)
    {
        // The log line is printed on every call, even when Steam is not used.
        print(achieveName + " - Achieved " + Time.time);
        if (IsSteamBuild && SteamManager.Initialized)
        {
            // SetAchievement only marks the achievement locally. StoreStats uploads it, and
            // RunCallbacks handles pending Steam callbacks right away.
            SteamUserStats.SetAchievement(achieveName);
            SteamUserStats.StoreStats();
            SteamAPI.RunCallbacks();
        }
    }

    public void MakeNoise(Vector3 spot, bool is3D, float volume, AudioClip theSound, bool isToilet)
    {
        // isToilet takes precedence: when set, the ToiletNoises prefab is used and is3D is
        // ignored.
        if (isToilet == false)
        {
            if (is3D == false)
            {
                newSound = Instantiate(Sound2D, spot, transform.rotation) as GameObject;
            }
            else if (is3D == true)
            {
                newSound = Instantiate(Sound3D, spot, transform.rotation) as GameObject;
            }
        }
        else if (isToilet == true)
        {
            newSound = Instantiate(ToiletNoises, spot, transform.rotation) as GameObject;
        }
        newSound.GetComponent<AudioSource>().clip = theSound;
        // The clip plays at the given volume times the sound and master settings. For example, 0.5
        // × 0.8 × 1 gives 0.4.
        newSound.GetComponent<AudioSource>().volume = volume * soundvol * mastervol;
        newSound.GetComponent<AudioSource>().PlayOneShot(theSound);
        // Keeps the prefab's Destroy timer from ending the clip early. A clip longer than the
        // timer extends it to the clip length plus one second.
        if (theSound.length > newSound.GetComponent<Destroy>().timer)
        {
            newSound.GetComponent<Destroy>().timer = theSound.length + 1f;
        }
        newSound.AddComponent<SoundEffectVolume>();
        // Stores the unscaled volume alongside the scaled one, and the SoundEffect tag marks the
        // object.
        newSound.GetComponent<SoundEffectVolume>().vol = volume;
        newSound.gameObject.tag = "SoundEffect";
    }

    /// <summary>
    /// Undoes the pause. Music resumes from SongPausedPoint only if it had been playing, the HUD
    /// returns except on level -20 or with noHUD set, time scale goes back to 1, and the cursor is
    /// locked again.
    /// </summary>
    public void ClosePauseMenu()
    {
        UnpauseFXDelay = 3;
        PauseMusic.Stop();
        if (musicToUnpause == true)
        {
            LoopMusic.time = SongPausedPoint;
            LoopMusic.Play();
            LoopMusic.time = SongPausedPoint;
        }
        isPaused = false;
        if (CurrentLevel != -20 && noHUD == false)
        {
            EnableHUD();
        }
        Time.timeScale = 1f;
        ConfigMaster.SetActive(false);
        justUnpaused = true;
        Screen.lockCursor = true;
    }

    /// <summary>
    /// Checks 1.2 units ahead. A layer 11 surface raises the pistol or shotgun into the hold-up
    /// pose, and the blackjack is left alone. A hit on any other layer changes nothing, and only
    /// open space returns a raised weapon to idle.
    /// </summary>
    private void checkForWall()
    {
        RaycastHit hit;
        if (Physics.Raycast(aimNode.position, aimNode.forward, out hit, 1.2f, GunMask))
        {
            if (hit.collider.gameObject.layer == 11)
            {
                if (weapon == 2)
                {
                    pcanim.animation.CrossFade("HoldUpPistol", 0.2f);
                }
                else if (weapon == 3)
                {
                    pcanim.animation.CrossFade("HoldUpShotgun", 0.15f);
                    // Raising the shotgun also cuts off a playing FireLoad animation, as in LeanR.
                    if (gunAnim[weapon].animation.IsPlaying("FireLoad") == true)
                    {
                        gunAnim[weapon].animation.Stop();
                    }
                }
            }
        }
        else if (isHoldingUpWeapon == true)
        {
            if (weapon == 2)
            {
                pcanim.animation.CrossFade("IdlePistol", 0.1f);
            }
            else if (weapon == 3)
            {
                pcanim.animation.CrossFade("IdleShotgun", 0.15f);
            }
        }
    }

    public void SwitchWeapons(int switchTo)
    {
        // Cancels any reload, then hides the old mesh before updating weapon, so the mesh that is
        // hidden is always the previous one. switchTo must be a valid index into weaponMesh.
        reloading = false;
        weaponMesh[weapon].enabled = false;
        weapon = switchTo;
        weaponMesh[weapon].enabled = true;
        if (weapon == 2)
        {
            // Play, unlike the CrossFade calls elsewhere, starts the equip clip immediately.
            pcanim.animation.Play("EquipPistol");
        }
        else if (weapon == 1)
        {
            pcanim.animation.Play("EquipBlackjack");
        }
        else if (weapon == 3)
        {
            pcanim.animation.Play("EquipShotgun");
        }
    }

    private void ActivateFreeCam()
    {
        // The clone is renamed before the GameObject.Find calls, which locate objects by name. It
        // is turned 90 degrees about its up axis to start.
        GameObject clone = Instantiate(this.FreeCam, aimNode.position, transform.rotation) as GameObject;
        clone.name = "FreeCamera";
        clone.transform.Rotate(clone.transform.up * 90f);
        Look freeCamLook = GameObject.Find("FreeCamera").GetComponent<Look>();
        Look freeHeadLook = GameObject.Find("FreeCam").GetComponent<Look>();
        // Both Look components take their current rotation as the base, so free look starts from
        // the spawn orientation. FOV and sensitivity come from the values ApplyGameplay saved.
        freeCamLook.OriginalRotation = freeCamLook.transform.localRotation;
        freeHeadLook.OriginalRotation = freeHeadLook.transform.localRotation;
        clone.GetComponentInChildren<Camera>().fieldOfView = PlayerPrefs.GetFloat("FOV");
        freeHeadLook.SensY = PlayerPrefs.GetFloat("Sensitivity");
        freeCamLook.SensX = PlayerPrefs.GetFloat("Sensitivity");
        // Destroys the HUD and then the player object itself, so nothing in this component runs
        // after this call.
        Destroy(HUDMaster.gameObject);
        Destroy(gameObject);
    }

    public void StartSpecialCam(Transform lookTarget)
    {
        // On level -20 the HUD, black bars, reload stop and idle poses are all skipped. Looking at
        // lookTarget and the vertical lock apply on every level.
        if (CurrentLevel != -20)
        {
            HUDMaster.SetActive(false);
        }
        if (CurrentLevel != -20)
        {
            BlackBars = true;
        }
        specialLook = true;
        LookTarget = lookTarget;
        lockVerticalLooking = true;
        if (CurrentLevel != -20)
        {
            HardStopReload();

            if (weapon == 1)
            {
                pcanim.animation.CrossFade("IdleBlackjack", 0.1f);
            }
            if (weapon == 2)
            {
                pcanim.animation.CrossFade("IdlePistol", 0.1f);
            }
            else if (weapon == 3)
            {
                pcanim.animation.CrossFade("IdleShotgun", 0.1f);
            }
        }
    }

    public void EndSpecialCam()
    {
        // Turns the HUD on again on every level, including -20 where StartSpecialCam left it
        // alone.
        HUDMaster.SetActive(true);
        BlackBars = false;
        specialLook = false;
        lockVerticalLooking = false;
        RotationX = transform.localRotation.y;
        // Rebases OriginalRotation on the current rotation, so normal look control continues from
        // where the special camera left the player.
        OriginalRotation = transform.localRotation;
    }

    public void SaveCheckPoint(int pointNum)
    {
        // Saves the ammo in slots 2 and 3 together with level-specific progress flags. On level 7,
        // the point number picks which value AtWraith2 stores.
        PlayerPrefs.SetInt("PistolAmmo", ammo[2]);
        PlayerPrefs.SetInt("ShotgunAmmo", ammo[3]);
        if (CurrentLevel == 6)
        {
            PlayerPrefs.SetInt("AtWraith1", 1);
        }
        else if (CurrentLevel == 7 && pointNum == 1)
        {
            PlayerPrefs.SetInt("AtWraith2", 1);
        }
        else if (CurrentLevel == 7 && pointNum == 2)
        {
            PlayerPrefs.SetInt("AtWraith2", 2);
        }
        PlayerPrefs.SetInt("Detections", Detections);
        PlayerPrefs.SetFloat("LevelRunTime", LevelRunTime);
        KillPlane killPlane = GameObject.Find("KillPlane").GetComponent<KillPlane>();
        if (killPlane != null)
        {
            // Moves the kill plane's respawn destination to Destination2 only when both
            // destinations are set.
            if (killPlane.Destination != null && killPlane.Destination2 != null)
            {
                killPlane.Destination = killPlane.Destination2;
            }
        }
    }

    private void LoadCheckPoint()
    {
        // Restores only the ammo counts. GetInt returns 0 when no checkpoint has been saved.
        ammo[2] = PlayerPrefs.GetInt("PistolAmmo");
        ammo[3] = PlayerPrefs.GetInt("ShotgunAmmo");
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Keeps the point of the CharacterController's latest collision.
        contactPoint = hit.point;
    }

    /// <summary>
    /// Reloads the tile colors ApplyGraphics last saved, discarding any unsaved edits made through
    /// SetPrimColors or SetSecColors.
    /// </summary>
    public void RevertToCustomColor()
    {
        tilePrimR = PlayerPrefs.GetFloat("TilePrimR"); tilePrimG = PlayerPrefs.GetFloat("TilePrimG"); tilePrimB = PlayerPrefs.GetFloat("TilePrimB");
        tileSecR = PlayerPrefs.GetFloat("TileSecR"); tileSecG = PlayerPrefs.GetFloat("TileSecG"); tileSecB = PlayerPrefs.GetFloat("TileSecB");
    }

    /// <summary>
    /// Pushes the pending graphics values into QualitySettings and saves them. Only 0 and 1 are
    /// handled for vsync and aniso, so any other value leaves that setting and its saved key
    /// unchanged.
    /// </summary>
    public void ApplyGraphics()
    {
        QualitySettings.masterTextureLimit = textres;
        PlayerPrefs.SetInt("TextureRes", textres);
        QualitySettings.antiAliasing = antialiasing;
        PlayerPrefs.SetInt("AntiAliasing", antialiasing);
        if (vsync == 1)
        {
            QualitySettings.vSyncCount = 1;
            PlayerPrefs.SetInt("VSync", 1);
        }
        else if (vsync == 0)
        {
            QualitySettings.vSyncCount = 0;
            PlayerPrefs.SetInt("VSync", 0);
        }
        if (aniso == 1)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
            PlayerPrefs.SetInt("Aniso", 1);
        }
        else if (aniso == 0)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            PlayerPrefs.SetInt("Aniso", 0);
        }
        if (LevelGeo != null)
        {
            // Renderer.material returns this renderer's own material instance, so the color
            // changes below affect this geometry rather than the shared asset.
            TileMat = LevelGeo.material;
        }
        if (useCustColors == false)
        {
            TileMat.SetColor("_SkyColor", PrimeColor);
            TileMat.SetColor("_GridColor", SecondaryColor);
        }
        else
        {
            // Until colors have been saved once (SetColors still 0), the editable tile fields are
            // seeded from CustomPrime and CustomSec.
            if (PlayerPrefs.GetInt("SetColors") == 0)
            {
                tilePrimR = CustomPrime.r;
                tilePrimG = CustomPrime.g;
                tilePrimB = CustomPrime.b;
                tileSecR = CustomSec.r;
                tileSecG = CustomSec.g;
                tileSecB = CustomSec.b;
            }
            TileMat.SetColor("_SkyColor", CustomPrime);
            TileMat.SetColor("_GridColor", CustomSec);
        }
        // On level 8, two more level geometry entries (indices 8 and 7) receive the same material.
        if (CurrentLevel == 8)
        {
            LevelGeometry[8].renderer.material = TileMat;
            LevelGeometry[7].renderer.material = TileMat;
        }
        // The default colors are saved under the Pre keys and the custom ones under the Tile keys.
        // RevertToCustomColor reads the Tile keys.
        PlayerPrefs.SetFloat("PreTilePrimR", PrimeColor.r);
        PlayerPrefs.SetFloat("PreTilePrimG", PrimeColor.g);
        PlayerPrefs.SetFloat("PreTilePrimB", PrimeColor.b);
        PlayerPrefs.SetFloat("PreTileSecR", SecondaryColor.r);
        PlayerPrefs.SetFloat("PreTileSecG", SecondaryColor.g);
        PlayerPrefs.SetFloat("PreTileSecB", SecondaryColor.b);
        PlayerPrefs.SetFloat("TilePrimR", CustomPrime.r);
        PlayerPrefs.SetFloat("TilePrimG", CustomPrime.g);
        PlayerPrefs.SetFloat("TilePrimB", CustomPrime.b);
        PlayerPrefs.SetFloat("TileSecR", CustomSec.r);
        PlayerPrefs.SetFloat("TileSecG", CustomSec.g);
        PlayerPrefs.SetFloat("TileSecB", CustomSec.b);
        if (useCustColors == false)
        {
            PlayerPrefs.SetInt("UseCustomColors", 0);
        }
        else
        {
            PlayerPrefs.SetInt("UseCustomColors", 1);
        }
        // These flags tell SetGraphicsVarToCurrentSettings that saved values exist. Save writes
        // everything to disk at once.
        PlayerPrefs.SetInt("SetColors", 1);
        PlayerPrefs.SetInt("SetGraphics", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only resets the pending values. Nothing changes until ApplyGraphics runs.
    /// </summary>
    public void ResetGraphics()
    {
        textres = 0;
        antialiasing = 2;
        vsync = 1;
        aniso = 1;
    }

    public void SetGraphicsVarToCurrentSettings()
    {
        // Once settings have been applied at least once, the menu values mirror the live
        // QualitySettings. ForceEnable counts as on (1).
        if (PlayerPrefs.GetInt("SetGraphics") == 1)
        {
            textres = QualitySettings.masterTextureLimit;
            antialiasing = QualitySettings.antiAliasing;
            vsync = QualitySettings.vSyncCount;
            if (QualitySettings.anisotropicFiltering == AnisotropicFiltering.Enable || QualitySettings.anisotropicFiltering == AnisotropicFiltering.ForceEnable)
            {
                aniso = 1;
            }
            else if (QualitySettings.anisotropicFiltering == AnisotropicFiltering.Disable)
            {
                aniso = 0;
            }
            tilePrimR = PlayerPrefs.GetFloat("TilePrimR"); tilePrimG = PlayerPrefs.GetFloat("TilePrimG"); tilePrimB = PlayerPrefs.GetFloat("TilePrimB");
            tileSecR = PlayerPrefs.GetFloat("TileSecR"); tileSecG = PlayerPrefs.GetFloat("TileSecG"); tileSecB = PlayerPrefs.GetFloat("TileSecB");
            tilePrimR = PlayerPrefs.GetFloat("TilePrimR"); tilePrimG = PlayerPrefs.GetFloat("TilePrimG"); tilePrimB = PlayerPrefs.GetFloat("TilePrimB");
            tileSecR = PlayerPrefs.GetFloat("TileSecR"); tileSecG = PlayerPrefs.GetFloat("TileSecG"); tileSecB = PlayerPrefs.GetFloat("TileSecB");
        }
        else
        {
            // With nothing saved yet, it falls back to the same defaults as ResetGraphics.
            textres = 0;
            antialiasing = 2;
            vsync = 1;
            aniso = 1;
        }
    }

    //Apply Gameplay Settings
    public void ApplyGameplay()
    {
        // FOV and sensitivity take effect at once on the camera and both look axes. The toggles
        // are saved as 1 or 0, and theme and dialogue are only saved. ActivateFreeCam later reads
        // the FOV and Sensitivity values saved here.
        gameCam.fieldOfView = fov; SensX = sensitivity; lookScr.SensY = sensitivity;
        if (isCrouchToggle == true)
        {
            PlayerPrefs.SetInt("CrouchToggle", 1);
        }
        else
        {
            PlayerPrefs.SetInt("CrouchToggle", 0);
        }
        if (isSneakToggle == true)
        {
            PlayerPrefs.SetInt("SneakToggle", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SneakToggle", 0);
        }
        PlayerPrefs.SetInt("Theme", theme);
        PlayerPrefs.SetInt("Dialogue", dialogue);
        PlayerPrefs.SetFloat("FOV", fov);
        PlayerPrefs.SetFloat("Sensitivity", sensitivity);
        PlayerPrefs.SetInt("SetGameplay", 1);
        PlayerPrefs.Save();
    }
}
