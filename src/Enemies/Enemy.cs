using UnityEngine;

public class Enemy : MonoBehaviour {
	
	public float distance = 10;
	public float health = 100;
	public float maxHealth = 100;
    public float PCAngle = 0;
	
	public string enemyName = "Security Program";
    /// <summary>
    /// Update will not cull while this is true; nothing in this class sets or clears it.
    /// </summary>
    public bool soundHeard;
    /// <summary>
    /// Set by DetectSound for every enemy type and never cleared in this class.
    /// </summary>
    public bool newSound;
    private PC1 pcscr;
    //Culling
    public bool CullWhenPossible;
    public bool CanCull;
    public GameObject SimpleBot;
    public CullAI[] CullTriggers;
    public CullAI[] UnCullTriggers;
    /// <summary>
    /// While true, Update calls SetTriggers, which clears the flag again, so registration happens
    /// on one frame only.
    /// </summary>
    public bool setTriggers;
    //Masks
    public LayerMask coverAndPlayerMask;
    public LayerMask controllerMask;
    public LayerMask StepMask;
    public LayerMask StepLosMask;
    public LayerMask InTheWayMask;
    public GameObject Sound2D;
    public GameObject Sound3D;
    public LayerMask VentMask;
    public Texture2D dead;
    public Texture2D unconcscious;
    public GameObject Icon;
    public GameObject navTemp;
    public GameObject PointHolder;
    public GameObject StartHold;

	void Start () {
        // Needs an object named Player that carries PC1; if Find returns null, the GetComponent
        // call throws and pcscr stays unset.
        pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void Update () {
        // Objects that are none of the three types below are never culled, even with both flags
        // set.
        if (CullWhenPossible && CanCull)
        {
            if (gameObject.GetComponent<Guard>() != null)
            {
                Guard Agrd = gameObject.GetComponent<Guard>();
                // A guard is culled only while its action is 1 or 6, its LostHim animation is not
                // playing, no sound is pending, and it still has a controller; Cull reads the
                // controller's size, so a null controller would fail there.
                if (Agrd.action == 1 || Agrd.action == 6)
                {
                    if (!Agrd.animation.IsPlaying("LostHim")
                    && !soundHeard
                    && Agrd.controller != null)
                    {
                        Cull();
                    }
                }
            }
            else if (gameObject.GetComponent<GridBug>() != null)
            {
                GridBug Bgrd = gameObject.GetComponent<GridBug>();
                if (Bgrd.action == 1 || Bgrd.action == 6)
                {
                    if (!soundHeard
                    && Bgrd.controller != null)
                    {
                        Cull();
                    }
                }
            }
            else if (gameObject.GetComponent<Warden>() != null)
            {
                Warden Ogrd = gameObject.GetComponent<Warden>();
                if (Ogrd.action == 1 || Ogrd.action == 6)
                {
                    // Wardens add a sound timer check: a timer at or below 0 or exactly 1 allows
                    // culling, so 0.5 or 2 block it.
                    if (!Ogrd.animation.IsPlaying("LostHim"))
                    {
                        if (Ogrd.soundReactTimer <= 0 || Ogrd.soundReactTimer == 1)
                        {
                            if (!soundHeard
                        && Ogrd.controller != null)
                            {
                                Cull();
                            }
                        }
                    }
                }
            }
        }

        if (setTriggers == true)
        {
            SetTriggers();
        }
	}
	
	/// <summary>
	/// Enemy took damage.
	/// </summary>
	public void GetHit (float Damage, float staminaLoss, bool restartFlinch, Collider col, Vector3 hitPoint, Vector3 direction, float force, int flinchType) {
        // A collider tagged Shield skips the Guard, OutGuard and Wraith branches, and the chain
        // carries on to the next type. The other types take shield hits. OutGuard, Wraith, Symlink
        // and HammerBoss receive only the damage. col must not be null, since its tag is read in
        // several branches.
        if (gameObject.GetComponent<Guard>() != null && col.gameObject.tag != "Shield")
        {
            gameObject.GetComponent<Guard>().GetHit(Damage, staminaLoss, restartFlinch, col, hitPoint, direction, force, flinchType);
        }
        else if (gameObject.GetComponent<OutGuard>() != null && col.gameObject.tag != "Shield")
        {
            gameObject.GetComponent<OutGuard>().GetHit(Damage);
		}
        else if (gameObject.GetComponent<Warden>() != null)
        {
            gameObject.GetComponent<Warden>().GetHit(Damage, staminaLoss, restartFlinch, col, hitPoint, direction, force, flinchType);
        }
        else if (gameObject.GetComponent<Orc>() != null)
        {
            gameObject.GetComponent<Orc>().GetHit(Damage, staminaLoss, restartFlinch, col, hitPoint, direction, force, flinchType);
        }
        else if (gameObject.GetComponent<Dog>() != null)
        {
            gameObject.GetComponent<Dog>().GetHit(Damage, staminaLoss, restartFlinch, col, hitPoint, direction, force, flinchType);
        }
        else if (gameObject.GetComponent<GridBug>() != null)
        {
            gameObject.GetComponent<GridBug>().GetHit(Damage, staminaLoss, restartFlinch, col, hitPoint, direction, force);
        }
        else if (gameObject.GetComponent<Wraith>() != null && col.gameObject.tag != "Shield")
        {
            gameObject.GetComponent<Wraith>().GetHit(Damage);
		}
        else if (gameObject.GetComponent<Symlink>() != null)
        {
            gameObject.GetComponent<Symlink>().GetHit(Damage);
		}
        else if (gameObject.GetComponent<HammerBoss>() != null)
        {
            gameObject.GetComponent<HammerBoss>().GetHit(Damage);
		}
        else if (gameObject.GetComponent<Breakable>() != null)
        {
            gameObject.GetComponent<Breakable>().GetHit(Damage, force, direction);
		}
        else if (gameObject.GetComponent<ExtinguisherMimic>() != null)
        {
            gameObject.GetComponent<ExtinguisherMimic>().GetHit(Damage, staminaLoss, hitPoint, direction, force);
        }
        // The hit marker is skipped for Breakable objects, for shield hits and when no PC1 was
        // found. A collider tagged Head also starts the headshot marker at full size.
        if (gameObject.GetComponent<Breakable>() == null && pcscr != null && col.gameObject.tag != "Shield")
        {
            pcscr.aHitTimer = 1;
            pcscr.hitTickSize = 1;
            if (col.gameObject.tag == "Head")
            {
                pcscr.HeadshotTimer = 1;
                pcscr.HeadshotSize = 1;
            }
        }
	}
    /// <summary>
    /// Enemy got tapped.
    /// </summary>
    public void GetTapped () {
        // Types without a branch here ignore a tap. A Symlink takes a tap as 0.5 damage through
        // GetHit.
        if (gameObject.GetComponent<Guard>() != null)
        {
            gameObject.GetComponent<Guard>().GetTapped();
        }
        else if (gameObject.GetComponent<GridBug>() != null)
        {
            gameObject.GetComponent<GridBug>().GetTapped();
        }
        else if (gameObject.GetComponent<Symlink>() != null)
        {
            gameObject.GetComponent<Symlink>().GetHit(0.5f);
        }
        else if (gameObject.GetComponent<Orc>() != null)
        {
            gameObject.GetComponent<Orc>().GetTapped();
        }
        else if (gameObject.GetComponent<Dog>() != null)
        {
            gameObject.GetComponent<Dog>().GetTapped();
        }
        else if (gameObject.GetComponent<Warden>() != null)
        {
            gameObject.GetComponent<Warden>().GetTapped();
        }
    }

    private void SetName()
    {
        // Keeps whatever enemyName already holds when none of these types is present. Guard and
        // OutGuard get the same name.
        if (gameObject.GetComponent<Guard>() != null)
        {
            enemyName = "Security Program 0";
        }
        else if (gameObject.GetComponent<OutGuard>() != null)
        {
            enemyName = "Security Program 0";
        }
        else if (gameObject.GetComponent<Warden>() != null)
        {
            enemyName = "Grave Warden";
        }
        else if (gameObject.GetComponent<Orc>() != null)
        {
            enemyName = "Orc";
        }
        else if (gameObject.GetComponent<GridBug>() != null)
        {
            enemyName = "Security Spider";
        }
        else if (gameObject.GetComponent<Symlink>() != null)
        {
            enemyName = "Symlink";
        }
        else if (gameObject.GetComponent<ExtinguisherMimic>() != null)
        {
            enemyName = "Mimic";
        }
    }

    /// <summary>
    /// Reports whether the enemy is hostile right now. Guard and Warden count as aggro for any
    /// action other than 1, 4, 5 or 6, so action 3 gives true and action 5 gives false. GridBug
    /// counts only at action 2, and the mimic only once revealed. Every other type returns false.
    /// </summary>
    public bool isAggro()
    {
        bool aggro = false;
        if (gameObject.GetComponent<Guard>() != null)
        {
            Guard gScr = gameObject.GetComponent<Guard>();
            if (gScr.action != 1
            && gScr.action != 4
            && gScr.action != 5
            && gScr.action != 6)
            {
                aggro = true;
            }
        }
        else if (gameObject.GetComponent<GridBug>() != null)
        {
            GridBug bugScr = gameObject.GetComponent<GridBug>();
            if (bugScr.action == 2)
            {
                aggro = true;
            }
        }
        else if (gameObject.GetComponent<ExtinguisherMimic>() != null)
        {
            ExtinguisherMimic gScr = gameObject.GetComponent<ExtinguisherMimic>();
            if (gScr.isRevealed)
            {
                aggro = true;
            }
        }
        else if (gameObject.GetComponent<Warden>() != null)
        {
            Warden gScr = gameObject.GetComponent<Warden>();
            if (gScr.action != 1
            && gScr.action != 4
            && gScr.action != 5
            && gScr.action != 6)
            {
                aggro = true;
            }
        }
        return aggro;
    }

    public void WakeUp()
    {
        // These are two separate ifs, not an else-if chain, so an object that carries both scripts
        // has both woken.
        if (gameObject.GetComponent<HammerBoss>() != null)
        {
            gameObject.GetComponent<HammerBoss>().WakeUp();
        }
        if (gameObject.GetComponent<Wraith>() != null)
        {
            Wraith Scr = gameObject.GetComponent<Wraith>();
            Scr.awake = true;
        }
    }

    /// <summary>
    /// Called by EnemyMelee right after a powered hit lands, so the attacker stops dealing damage
    /// for the rest of the swing.
    /// </summary>
    public void StopDamage()
    {
        if (gameObject.GetComponent<Wraith>() != null)
        {
            gameObject.GetComponent<Wraith>().StopDamage();
        }
        else if (gameObject.GetComponent<HammerBoss>() != null)
        {
            gameObject.GetComponent<HammerBoss>().StopDamage();
        }
    }

    /// <summary>
    /// Registers this enemy with its cull and uncull triggers.
    /// </summary>
    private void SetTriggers()
    {
        // For each non-null trigger, this writes the object's Enemy into the first empty slot of
        // that trigger's list. Setting a to the length ends the inner loop after one insert. For
        // example, [A, null, null] becomes [A, this, null]. A full list is left unchanged, and the
        // enemy is then not registered with that trigger. Both trigger arrays must be non-null,
        // since their Length is read.
        if (setTriggers)
        {
            CullAI[] Cull = gameObject.GetComponent<Enemy>().CullTriggers;
            for (int i = 0; i < Cull.Length; i++)
            {
                if (Cull[i] != null)
                {
                    for (int a = 0; a < Cull[i].Cull.Length; a++)
                    {
                        if (Cull[i].Cull[a] == null)
                        {
                            Cull[i].Cull[a] = gameObject.GetComponent<Enemy>();
                            a = Cull[i].Cull.Length;
                        }
                    }
                }
            }
            // Same first-empty-slot insertion as above, into each uncull trigger's UnCull list.
            CullAI[] UnCull = gameObject.GetComponent<Enemy>().UnCullTriggers;
            for (int i = 0; i < UnCull.Length; i++)
            {
                if (UnCull[i] != null)
                {
                    for (int a = 0; a < UnCull[i].UnCull.Length; a++)
                    {
                        if (UnCull[i].UnCull[a] == null)
                        {
                            UnCull[i].UnCull[a] = gameObject.GetComponent<Enemy>();
                            a = UnCull[i].UnCull.Length;
                        }
                    }
                }
            }
            setTriggers = false;
        }
    }
    public void DetectSound (Vector3 soundPos, GameObject soundNav, float soundReactTimer) {
        newSound = true;
        if (gameObject.GetComponent<SimpleAI>() != null)
        {
            gameObject.GetComponent<SimpleAI>().DetectSound(soundPos, soundNav, soundReactTimer);
        }
        else if (gameObject.GetComponent<Guard>() != null)
        {
            Guard gScr = gameObject.GetComponent<Guard>();
            gScr.soundPos = soundPos;
            gScr.soundNav = soundNav;
            gScr.soundReactTimer = soundReactTimer;
            gScr.soundHeard = true;
        }
        else if (gameObject.GetComponent<Warden>() != null)
        {
            Warden Wscr = gameObject.GetComponent<Warden>();
            Wscr.soundPos = soundPos;
            Wscr.soundNav = soundNav;
            Wscr.soundReactTimer = soundReactTimer;
            Wscr.soundHeard = true;
        }
        else if (gameObject.GetComponent<GridBug>() != null)
        {
            GridBug bugScr = gameObject.GetComponent<GridBug>();
            // A GridBug ignores the sound position; unless its action is 3, it is forced to action
            // 2, which isAggro reports as aggro. Its sighting time and cover flag are reset.
            if (bugScr.action != 3)
            {
                bugScr.action = 2;
                bugScr.seenPlayerTime = 0;
                bugScr.isPlayerInCover = false;
            }
        }
        else if (gameObject.GetComponent<HammerBoss>() != null)
        {
            // HammerBoss only gets playerSeen set; the position, nav object and timer are ignored.
            HammerBoss hamScr = gameObject.GetComponent<HammerBoss>();
            hamScr.playerSeen = true;
        }
        else if (gameObject.GetComponent<Orc>() != null)
        {
            Orc Oscr = gameObject.GetComponent<Orc>();
            Oscr.soundPos = soundPos;
            Oscr.soundNav = soundNav;
            Oscr.soundReactTimer = soundReactTimer;
            Oscr.soundHeard = true;
        }
        else if (gameObject.GetComponent<Dog>() != null)
        {
            Dog Dscr = gameObject.GetComponent<Dog>();
            Dscr.soundPos = soundPos;
            Dscr.soundNav = soundNav;
            Dscr.soundReactTimer = soundReactTimer;
            Dscr.soundHeard = true;
        }
    }

	
	public void Cull () {
        #region Guard
        if (gameObject.GetComponent<Guard>() != null)
        {
            Guard Agrd = gameObject.GetComponent<Guard>();

            // SimpleBot must be assigned, or Instantiate fails before anything is copied.
            GameObject aCloneObject = Instantiate(SimpleBot, transform.position, transform.rotation) as GameObject;
            aCloneObject.GetComponent<Enemy>().CullTriggers = CullTriggers;
            aCloneObject.GetComponent<Enemy>().UnCullTriggers = UnCullTriggers;
            SimpleAI Ascr = aCloneObject.GetComponent<SimpleAI>();

            if (Agrd.isSad)
            {
                Ascr.newEmote = Agrd.Sadness;
            }
            Ascr.EnemyName = Agrd.EnemyName;
            Ascr.enemyType = 0;
            Ascr.Clone = Agrd.selfPrefab;
            Ascr.health = Agrd.health;
            Ascr.stamina = Agrd.stamina;
            Ascr.formerAction = Agrd.action;
            Ascr.route = Agrd.route;
            Ascr.hasKey = Agrd.hasKey;
            Ascr.currentPoint = Agrd.currentPoint;
            Ascr.routeDir = Agrd.routeDir;
            Ascr.targetDistance = Agrd.targetDistance;
            Ascr.circularRoute = Agrd.circularRoute;
            Ascr.WillPoint = Agrd.willPoint;
            CharacterController ctrl = Ascr.GetComponent<CharacterController>();
            ctrl.height = Agrd.controller.height;
            ctrl.radius = Agrd.controller.radius;
            ctrl.center = Agrd.controller.center;

            // Destroyed only after every value has been read from Agrd.
            Destroy(gameObject);            
        }
        #endregion
        #region Warden
        else if (gameObject.GetComponent<Warden>() != null)
        {
            Warden Agrd = gameObject.GetComponent<Warden>();

            GameObject bCloneObject = Instantiate(SimpleBot, transform.position, transform.rotation) as GameObject;
            bCloneObject.GetComponent<Enemy>().CullTriggers = CullTriggers;
            bCloneObject.GetComponent<Enemy>().UnCullTriggers = UnCullTriggers;
            SimpleAI Bscr = bCloneObject.GetComponent<SimpleAI>();
            Bscr.enemyType = 1;
            Bscr.Clone = Agrd.selfPrefab;
            Bscr.health = Agrd.health;
            Bscr.stamina = Agrd.stamina;
            Bscr.formerAction = Agrd.action;
            Bscr.route = Agrd.route;

            Bscr.currentPoint = Agrd.currentPoint;
            Bscr.routeDir = Agrd.routeDir;
            Bscr.targetDistance = Agrd.targetDistance;
            Bscr.circularRoute = Agrd.circularRoute;
            CharacterController ctrl = Bscr.GetComponent<CharacterController>();
            ctrl.height = Agrd.controller.height;
            ctrl.radius = Agrd.controller.radius;
            ctrl.center = Agrd.controller.center;

            Destroy(gameObject);
        }
        #endregion
        #region Grid Bug
        else if (gameObject.GetComponent<GridBug>() != null)
        {
            GridBug Agrd = gameObject.GetComponent<GridBug>();

            GameObject cCloneObject = Instantiate(SimpleBot, transform.position, transform.rotation) as GameObject;
            cCloneObject.GetComponent<Enemy>().CullTriggers = CullTriggers;
            cCloneObject.GetComponent<Enemy>().UnCullTriggers = UnCullTriggers;
            SimpleAI Cscr = cCloneObject.GetComponent<SimpleAI>();
            Cscr.enemyType = 2;
            Cscr.Clone = Agrd.selfPrefab;
            Cscr.health = Agrd.health;
            Cscr.stamina = Agrd.stamina;
            Cscr.formerAction = Agrd.action;
            Cscr.route = Agrd.route;

            Cscr.currentPoint = Agrd.currentPoint;
            Cscr.routeDir = Agrd.routeDir;
            Cscr.targetDistance = Agrd.targetDistance;
            Cscr.circularRoute = Agrd.circularRoute;
            CharacterController ctrl = Cscr.GetComponent<CharacterController>();
            ctrl.height = Agrd.controller.height;
            ctrl.radius = Agrd.controller.radius;
            ctrl.center = Agrd.controller.center;

            Destroy(gameObject);
        }
        #endregion
    }
}
