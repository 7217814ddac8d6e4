/*
 * Turns a trigger collider on an enemy's weapon or limb into a one-shot hit. While isPowered, the
 * first contact with the player calls PC1.GetHit. It then disarms this hitbox and its paired
 * OtherMelee and tells the root Enemy to StopDamage. Contact with a root object named Vent Cover
 * smashes it through DestroyVent, and a columnBreaker breaks Breakable objects of BreakType 1.
 * Start caches the root Enemy and the Player's PC1, so the hitbox must sit under an Enemy root.
 */
using UnityEngine;

public class EnemyMelee : MonoBehaviour {

    public float damage = 30;
    /// <summary>
    /// Arming flag; it is set from outside, and a hit on the player clears it.
    /// </summary>
    public bool isPowered;
    Enemy scr;
    public bool columnBreaker;
    /// <summary>
    /// Paired hitbox that is disarmed together with this one, so a swing that uses two hitboxes
    /// damages the player only once.
    /// </summary>
    public EnemyMelee OtherMelee;
    private PC1 pcscr;
	// Use this for initialization
	void Start () {
        scr = transform.root.gameObject.GetComponent<Enemy>();
        pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	// Update is called once per frame
	void Update () {
   
	}
    void OnTriggerEnter(Collider hit)
    {
        if (isPowered == true)
        {
            if (hit.collider.gameObject.GetComponent<PC1>() != null)
            {
                if (transform.root.gameObject.GetComponent<Wraith>() != null)
                {
                    transform.root.gameObject.GetComponent<Wraith>().HasDamagedPlayer = true;
                }
                hit.collider.gameObject.GetComponent<PC1>().GetHit(damage, 2);
                // Disarming right away keeps this swing from hitting again on later trigger
                // events.
                isPowered = false;
                scr.StopDamage();
                if (OtherMelee != null)
                {
                    OtherMelee.isPowered = false;
                }
            }
            else if (hit.collider.transform.root.gameObject.name == "Vent Cover")
            {
                DestroyVent(hit.collider.transform.root.gameObject, transform.root.forward);
            }
            // BreakType 1 objects are broken with a fixed force of 3000 along the enemy's facing.
            if (hit.collider.gameObject.GetComponent<Breakable>() != null && columnBreaker == true)
            {
                if (hit.collider.gameObject.GetComponent<Breakable>().BreakType == 1)
                {
                    hit.collider.gameObject.GetComponent<Breakable>().Break(3000, transform.root.forward);
                }
            }
        }
    }
    /// <summary>
    /// Catches a player who is already inside the trigger when it becomes armed, because
    /// OnTriggerEnter would not fire again for them.
    /// </summary>
    void OnTriggerStay(Collider hit)
    {
        if (columnBreaker == false && isPowered == true)
        {
            if (hit.collider.gameObject.GetComponent<PC1>() != null)
            {
                if (transform.root.gameObject.GetComponent<Wraith>() != null)
                {
                    transform.root.gameObject.GetComponent<Wraith>().HasDamagedPlayer = true;
                }
                hit.collider.gameObject.GetComponent<PC1>().GetHit(damage, 2);
                isPowered = false;
                scr.StopDamage();
                if (OtherMelee != null)
                {
                    OtherMelee.isPowered = false;
                }
            }
            if (hit.collider.gameObject.GetComponent<Breakable>() != null && columnBreaker == true)
            {
                if (hit.collider.gameObject.GetComponent<Breakable>().BreakType == 1)
                {
                    hit.collider.gameObject.GetComponent<Breakable>().Break(3000, transform.root.forward);
                }
            }
        }
    }
    public void DestroyVent(GameObject vent, Vector3 dir)
    {
        // With no ventCoverBroken child, nothing happens and no noise is made. Because the cover
        // is later unparented, a vent that has already been smashed is not smashed twice.
        if (vent.transform.FindChild("ventCoverBroken") != null)
        {
            GameObject Cover = vent.transform.FindChild("ventCoverBroken").gameObject;
            if (vent.transform.FindChild("vent") != null)
            {
                Cover.transform.position = vent.transform.FindChild("vent").transform.position;
            }
            Cover.transform.parent = null;
            pcscr.MakeNoise(vent.transform.position, true, 0.18f, pcscr.sounds[36], false);
            if (vent.transform.FindChild("vent") != null)
            {
                vent.transform.FindChild("vent").gameObject.SetActive(false);
            }
            // The vent must have a child named frame, since its gameObject is read without a null
            // check.
            if (vent.transform.FindChild("frame").gameObject.GetComponent<Door>() != null)
            {
                Destroy(vent.transform.FindChild("frame").gameObject.GetComponent<Door>());
            }
            Rigidbody[] parts = Cover.GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i].gameObject.AddComponent<Destroy>();
                parts[i].gameObject.GetComponent<Destroy>().timer = 10;
                parts[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
                parts[i].renderer.enabled = true;
                // Each piece gets a randomised push along dir. For example, a speed of 1.0, an up
                // value of 0.2 and a dir of (0,0,1) give a force of (0,20,100). The torque is up
                // to 160 on each axis.
                float randomSpeed = Random.Range(0.8f, 1.2f);
                float upForce = Random.Range(-0.4f, 0.4f);
                float rotForceX = Random.Range(-0.8f, 0.8f);
                float rotForceY = Random.Range(-0.8f, 0.8f);
                float rotForceZ = Random.Range(-0.8f, 0.8f);
                Vector3 rotForce = new Vector3(rotForceX, rotForceY, rotForceZ);
                Vector3 forceDir = dir + Vector3.up * upForce;
                float force = 100f * randomSpeed;
                parts[i].AddForce(forceDir * force);
                parts[i].AddTorque(rotForce * 200);
            }
        }
    }
}
