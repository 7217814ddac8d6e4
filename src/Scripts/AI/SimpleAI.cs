/*
 * Stands in the scene as a light enemy that only walks its route, and is swapped for a full prefab
 * when needed. On its first Update it registers its Enemy component in one empty slot of each
 * UnCull trigger. While formerAction is 1 it patrols waypoints with a CharacterController. Uncull
 * and DetectSound instantiate Clone, pick the Guard, Warden or GridBug script by enemyType, copy
 * health, stamina, route and patrol state, and destroy this object; spawning stops a second copy.
 */
using UnityEngine;

public class SimpleAI : MonoBehaviour
{
	public GameObject Clone;
	public float health;
	public float stamina;
	public int formerAction;
	public Transform[] route;
	public int hasKey;
	public int currentPoint;
	public int routeDir = 1;
	public bool circularRoute;
	public float targetDistance = 5;
	public int enemyType; //0 guard 1 warden 2 blackice
	public bool WillPoint;
	private Vector3 targetSpot;
	private CharacterController controller;
	private bool setTarg = true;
	private bool spawning;
	private bool setTriggers = true;
	
	public GameObject newEmote;
	
	public string EnemyName = "SECURITY PROGRAM 0";
	
	
	// Use this for initialization
	void Start ()
	{
		controller = gameObject.GetComponent<CharacterController>();
		// Aims at the current waypoint at this object's own height, so height differences never
		// count toward distance; route must hold currentPoint.
		targetSpot = new Vector3(route[currentPoint].position.x, transform.position.y ,route[currentPoint].position.z);
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Needs an Enemy component on this object. It writes it into the first null UnCull slot of
		// each non-null trigger, then never runs again.
		if(setTriggers == true) {
			CullAI[] targs = gameObject.GetComponent<Enemy>().UnCullTriggers;
			for(int i = 0; i < targs.Length; i++)
			{
				if(targs[i] != null) {
					for(int j = 0; j < targs[i].UnCull.Length; j++)
					{
						if(targs[i].UnCull[j] == null) {
							targs[i].UnCull[j] = gameObject.GetComponent<Enemy>();
							// Setting j to the length ends the inner loop, so only one slot per
							// trigger is filled.
							j = targs[i].UnCull.Length;
						}
					}
				}
			}
			setTriggers = false;
		}
		
		// Patrolling happens only when the saved action is 1; otherwise the object stands still.
		if(formerAction == 1) 
		{
			if(setTarg == true) 
			{
				targetSpot = new Vector3(route[currentPoint].position.x, transform.position.y ,route[currentPoint].position.z);
				transform.LookAt(route[currentPoint].position);
				transform.eulerAngles = new Vector3 (0, transform.rotation.eulerAngles.y, 0);
				setTarg = false;
			}
			
			transform.LookAt(route[currentPoint].position);
			transform.eulerAngles = new Vector3 (0, transform.rotation.eulerAngles.y, 0);
			
			targetSpot = new Vector3(route[currentPoint].position.x, transform.position.y ,route[currentPoint].position.z);
			// Distance is measured flat, because targetSpot copies this object's y.
			targetDistance = Vector3.Distance(targetSpot, transform.position);
			
			// Example with 3 non-circular points: the order is 0,1,2,1,0,1 as the direction flips
			// at each end. Circular routes wrap instead, and a single-point route going forward
			// stays on 0.
			if(targetDistance < 0.25f)
			{
				if(routeDir == 1) 
				{

					if(currentPoint < route.Length-1) 
					{
						currentPoint += 1;
					}
					else if(circularRoute == true || route.Length == 1) {
						currentPoint = 0;	
					}
					else 
					{
						routeDir = 2;
						currentPoint -= 1;
				
						targetSpot = new Vector3(route[currentPoint].position.x, transform.position.y ,route[currentPoint].position.z);
						transform.LookAt(route[currentPoint].position);
						transform.eulerAngles = new Vector3 (0, transform.rotation.eulerAngles.y, 0);
					}
				}
				else if(routeDir == 2) 
				{

					if(currentPoint > 0) 
					{
						currentPoint -= 1;
					}
					else if(circularRoute == true) {
						currentPoint = route.Length-1;
					}
					else 
					{
						routeDir = 1;
						currentPoint += 1;
						
						targetSpot = new Vector3(route[currentPoint].position.x, transform.position.y ,route[currentPoint].position.z);
						transform.LookAt(route[currentPoint].position);
						transform.eulerAngles = new Vector3 (0, transform.rotation.eulerAngles.y, 0);
					}
				}
			}
					

			// Walks 1 unit per second forward and pushes down 10 units per second to keep the
			// controller grounded.
			controller.Move(transform.forward * 1 * Time.deltaTime);
			controller.Move(transform.up * -10 * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Only enemyType 0, 1 and 2 are handled. Guards also get EnemyName, hasKey, willPoint and an
	/// optional emote, which Wardens and GridBugs do not. The new Enemy is marked to cull when
	/// possible with CanCull false, and inherits both trigger lists with setTriggers on.
	/// </summary>
	public void Uncull()
	{
		if(enemyType == 0 && spawning == false) {
			GameObject temps = Instantiate(Clone, transform.position, transform.rotation) as GameObject;
			spawning = true;
			Guard temps2 = temps.GetComponent<Guard>();
		
			// The emote is placed at the new guard's CoverCheck, nudged 0.3 along its up and
			// rotated 270 about its right, then parented to the guard, which is flagged isSad.
			if(newEmote != null) {
				GameObject temp = Instantiate(newEmote, temps2.CoverCheck.position, transform.rotation) as GameObject;
				temp.transform.Translate(temp.transform.up * 0.3f);
				temp.transform.Rotate(temp.transform.right * 270);
				temp.transform.parent = temps2.transform;
				temps2.Emote = temp;
				temps2.isSad = true;
				print("uncull with emote");
			}
		
			temps2.EnemyName = EnemyName;
			temps2.health = health;
			temps2.stamina = stamina;
			temps2.action = formerAction;
			temps2.route = route;
			temps2.hasKey = hasKey;
			temps2.currentPoint = currentPoint;
			temps2.selfPrefab = Clone;
			temps2.routeDir = routeDir;
			temps2.targetDistance = targetDistance;
			temps2.circularRoute = circularRoute;
			temps2.willPoint = WillPoint;
			Enemy temps3 = temps.GetComponent<Enemy>();
			temps3.CullWhenPossible = true;
			temps3.GetComponent<Enemy>().CanCull = false;
			temps3.CullTriggers = gameObject.GetComponent<Enemy>().CullTriggers;
			temps3.UnCullTriggers = gameObject.GetComponent<Enemy>().UnCullTriggers;
			temps3.setTriggers = true;
			Destroy(gameObject);
		}
		else if(enemyType == 1 && spawning == false) 
		{
			GameObject temps = Instantiate(Clone, transform.position, transform.rotation) as GameObject;
			spawning = true;
			Warden temps2 = temps.GetComponent<Warden>();
		
			temps2.health = health;
			temps2.stamina = stamina;
			temps2.action = formerAction;
			temps2.route = route;
			temps2.currentPoint = currentPoint;
			temps2.selfPrefab = Clone;
			temps2.routeDir = routeDir;
			temps2.targetDistance = targetDistance;
			temps2.circularRoute = circularRoute;
			Enemy temps3 = temps.GetComponent<Enemy>();
			temps3.CullWhenPossible = true;
			temps3.GetComponent<Enemy>().CanCull = false;
			temps3.CullTriggers = gameObject.GetComponent<Enemy>().CullTriggers;
			temps3.UnCullTriggers = gameObject.GetComponent<Enemy>().UnCullTriggers;
			temps3.setTriggers = true;
			Destroy(gameObject);	
		
		}
		else if(enemyType == 2 && spawning == false) 
		{
			GameObject temps = Instantiate(Clone, transform.position, transform.rotation) as GameObject;
			spawning = true;
			GridBug temps2 = temps.GetComponent<GridBug>();
		
			temps2.health = health;
			temps2.stamina = stamina;
			temps2.action = formerAction;
			temps2.route = route;
			temps2.currentPoint = currentPoint;
			temps2.selfPrefab = Clone;
			temps2.routeDir = routeDir;
			temps2.targetDistance = targetDistance;
			temps2.circularRoute = circularRoute;
			Enemy temps3 = temps.GetComponent<Enemy>();
			temps3.CullWhenPossible = true;
			temps3.GetComponent<Enemy>().CanCull = false;
			temps3.CullTriggers = gameObject.GetComponent<Enemy>().CullTriggers;
			temps3.UnCullTriggers = gameObject.GetComponent<Enemy>().UnCullTriggers;
			temps3.setTriggers = true;
			Destroy(gameObject);	
		
		}
	}
	
	/// <summary>
	/// Like Uncull, but it hands over the sound position, nav object and react timer with
	/// soundHeard set, and leaves CanCull true. Only enemyType 0 and 1 are handled; other types do
	/// nothing here.
	/// </summary>
	public void DetectSound(Vector3 soundPos, GameObject soundNav, float soundReactTimer) 
	{
		if(enemyType == 0 && spawning == false) {
			GameObject temps = Instantiate(Clone, transform.position, transform.rotation) as GameObject;
			spawning = true;
			Guard temps2 = temps.GetComponent<Guard>();
		
			if(newEmote != null) {
				GameObject temp = Instantiate(newEmote, temps2.CoverCheck.position, transform.rotation) as GameObject;
				temp.transform.Translate(temp.transform.up * 0.3f);
				temp.transform.Rotate(temp.transform.right * 270);
				temp.transform.parent = temps2.transform;
				temps2.Emote = temp;
				temps2.isSad = true;
				print("sound pursue with emote");
			}
		
			temps2.EnemyName = EnemyName;
			temps2.health = health;
			temps2.stamina = stamina;
			temps2.action = formerAction;
			temps2.route = route;
			temps2.hasKey = hasKey;
			temps2.currentPoint = currentPoint;
			temps2.selfPrefab = Clone;
			temps2.routeDir = routeDir;
			temps2.targetDistance = targetDistance;
			temps2.circularRoute = circularRoute;
			temps2.willPoint = WillPoint;
			
			temps2.soundPos = soundPos;
			temps2.soundNav = soundNav;
			temps2.soundReactTimer = soundReactTimer;
			temps2.soundHeard = true;
			Enemy temps3 = temps.GetComponent<Enemy>();
			temps3.CullWhenPossible = true;
			temps3.GetComponent<Enemy>().CanCull = true;
			temps3.CullTriggers = gameObject.GetComponent<Enemy>().CullTriggers;
			temps3.UnCullTriggers = gameObject.GetComponent<Enemy>().UnCullTriggers;
			temps3.setTriggers = true;
			Destroy(gameObject);
		}
		else if(enemyType == 1 && spawning == false) 
		{
			GameObject temps = Instantiate(Clone, transform.position, transform.rotation) as GameObject;
			spawning = true;
			Warden temps2 = temps.GetComponent<Warden>();
			
			temps2.soundHeard = true;
			temps2.health = health;
			temps2.stamina = stamina;
			temps2.action = formerAction;
			temps2.route = route;
			temps2.currentPoint = currentPoint;
			temps2.selfPrefab = Clone;
			temps2.routeDir = routeDir;
			temps2.targetDistance = targetDistance;
			temps2.circularRoute = circularRoute;
			
			temps2.soundPos = soundPos;
			temps2.soundNav = soundNav;
			temps2.soundReactTimer = soundReactTimer;
			
			Enemy temps3 = temps.GetComponent<Enemy>();
			temps3.CullWhenPossible = true;
			temps3.GetComponent<Enemy>().CanCull = true;
			temps3.CullTriggers = gameObject.GetComponent<Enemy>().CullTriggers;
			temps3.UnCullTriggers = gameObject.GetComponent<Enemy>().UnCullTriggers;
			temps3.setTriggers = true;
			Destroy(gameObject);	
		}
	}
}
