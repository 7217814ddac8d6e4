/*
 * Applies melee hits from this trigger while isKickPowered is set: type 2 strikes on trigger
 * entry, type 1 on a trigger stay. Both push any rigidbody at the point on the hit collider's
 * bounds nearest this object, pass damage and force to the Enemy on the hit object's root, and
 * play a sound through the PC1 on this object's root. The hit collider's tag, name or layer picks
 * the multiplier, sound or achievement.
 */
using UnityEngine;

public class Melee : MonoBehaviour
{
	public int meleeType = 1;
	/// <summary>
	/// Type 1 clears this after one stay event; type 2 clears it only after a Knockout hit.
	/// </summary>
	public bool isKickPowered;
	public bool hitHead;
	/// <summary>
	/// Set after the first type 2 contact, after which only Knockout hits still deal damage;
	/// nothing in this class resets it or hitHead.
	/// </summary>
	public bool firstHit;
	private PC1 pcscr;
	
	void Start()
	{
		pcscr = transform.root.gameObject.GetComponent<PC1>();
	}
	
	void Update()
	{
		
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if(isKickPowered && meleeType == 2)
		{
			float doDam = 2.5f;
			
			float doForce = 5.0f;
			
			Vector3 doContact = hit.collider.ClosestPointOnBounds(transform.position);
			
			if(hit.rigidbody != null)
			{
				hit.rigidbody.AddForceAtPosition(transform.forward * 200, doContact);
			}
			
			if(hit.transform.root.gameObject.GetComponent<Enemy>())
			{
				// The base 2.5 becomes 7.5 damage, or 12 when the root also has a GridBug, with
				// force 500.
				if(hit.collider.gameObject.tag == "Knockout" && hit.transform.root.gameObject.GetComponent<Enemy>().PCAngle > 120)
				{
					if(hit.transform.root.gameObject.GetComponent<GridBug>() != null)
					{
						doDam = 4f;
					}
					hit.transform.root.gameObject.GetComponent<Enemy>().GetHit (doDam * 3, doForce * 100f, false, hit.collider, doContact, transform.forward, 100, 1);
					hitHead = true;
					pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
				}
				else if(hit.collider.gameObject.tag == "Head" && !firstHit)
				{
					hit.transform.root.gameObject.GetComponent<Enemy>().GetHit (doDam * 2, doForce * 2, false, hit.collider, doContact, transform.forward, 100, 1);
					pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
				}
				else if(!firstHit)
				{
					hit.transform.root.gameObject.GetComponent<Enemy>().GetHit (doDam, doForce, false, hit.collider, doContact, transform.forward, 100, 1);
					pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
				}
			}
			else if (hit.collider.gameObject.layer == 22)
			{
				pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
			}
			else
			{
				pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[3], false);
			}
			
			// A Knockout hit ends the powered state; other contacts leave it set but, through
			// firstHit, deal no further damage.
			firstHit = true;
			if(hitHead)
			{
				isKickPowered = false;
			}
			
		}
	}
	
	void OnTriggerStay(Collider hit)
	{
		if(isKickPowered && meleeType == 1)
		{
			float doDam = 20f;
			
			float doForce = 30.0f;
			
			Vector3 doContact = hit.collider.ClosestPointOnBounds(transform.position);
			
			if(hit.rigidbody != null)
			{
				hit.rigidbody.AddForceAtPosition(transform.forward * 2500, doContact);
			}
			
			if(hit.transform.root.gameObject.GetComponent<Enemy>())
			{
				// Shield colliders take no damage, yet power is still spent below.
				if(hit.gameObject.tag != "Shield")
				{
					if(hit.collider.gameObject.name == "HelmetCol")
					{
						if(hit.transform.root.gameObject.GetComponent<Guard>() != null)
						{
							hit.transform.root.gameObject.GetComponent<Guard>().helmetHealth = 1;
						}
						// Helmet hits deal half: 10 damage and 15 force.
						hit.transform.root.gameObject.GetComponent<Enemy>().GetHit (doDam * 0.5f, doForce * 0.5f, true, hit.collider, doContact, transform.forward, 250, 2);
						pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
					}
					else if(hit.collider.gameObject.tag == "Head")
					{
						if(hit.transform.root.gameObject.GetComponent<Guard>() != null)
						{
							Guard gard = hit.transform.root.gameObject.GetComponent<Guard>();
							// The head hit deals 60, so the achievement fires when the guard's
							// health is below 60.
							if(doDam * 3 > gard.health)
								pcscr.GainAchievement("KickAchieve");
						}
						hit.transform.root.gameObject.GetComponent<Enemy>().GetHit (doDam * 3, doForce * 3, true, hit.collider, doContact, transform.forward, 250, 2);
						pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
					}
					else
					{
						hit.transform.root.gameObject.GetComponent<Enemy>().GetHit (doDam, doForce, true, hit.collider, doContact, transform.forward, 250, 2);
						pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
					}
				}				
				isKickPowered = false;
			}
			else if(hit.collider.transform.root.gameObject.name == "Vent Cover")
			{
				pcscr.GainAchievement("DieHardAchieve");
				pcscr.DestroyVent(hit.collider.transform.root.gameObject, pcscr.aimNode.forward);
			}
			else if (hit.collider.gameObject.layer == 22)
			{
				pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[6], false);
			}
			else
			{
				pcscr.MakeNoise(pcscr.transform.position, false, 1.0f, pcscr.sounds[3], false);
			}
			// Clearing power after every branch limits type 1 to one resolved stay event per
			// powered strike.
			isKickPowered = false;
		}
	}
}
