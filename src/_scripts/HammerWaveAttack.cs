/*
 * Moves a wave projectile forward each frame and sphere-casts ahead of sphereNode. The first
 * player it reaches takes 20 damage once, guarded by hasHitPlayer. Any BreakType 1 Breakable
 * within 1 unit takes a very large hit on every frame the cast finds it.
 */
using UnityEngine;

public class HammerWaveAttack : MonoBehaviour
{
	public LayerMask playerMask;
	public LayerMask columnMask;
	public Transform point1;
	public Transform point2;
	private bool hasHitPlayer = false;
	public Transform sphereNode;
	public float speed = 15f;
	
	private PC1 pcscr;
	
	private float radius = 0.5f;
	private float radius2 = 2f;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		// transform.forward is already in world space, so Space.World moves the wave at speed
		// units per second along its own heading.
		transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
		
		RaycastHit hit;
		
		//Damage player
		if(!hasHitPlayer && Physics.SphereCast(sphereNode.position, radius2, transform.forward, out hit, 2f, playerMask))
		{
			if(hit.collider.gameObject.GetComponent<PC1>() != null && !hasHitPlayer)
			{
				hasHitPlayer = true;
				hit.collider.gameObject.GetComponent<PC1>().GetHit(20f, 1);
			}
		}
		
		RaycastHit hit2;
		if(Physics.SphereCast(sphereNode.position, radius2, transform.forward, out hit2, 1f, columnMask))
		{
			if(hit2.collider.gameObject.GetComponent<Breakable>() != null)
			{
				if(hit2.collider.gameObject.GetComponent<Breakable>().BreakType == 1)
				{
					hit2.collider.gameObject.GetComponent<Breakable>().GetHit(20000f, 1000f, transform.forward);
				}
			}
		}
	}
}
