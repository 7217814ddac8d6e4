/*
 * Provides public methods that a scripted end sequence can call to fire guard shots and play guard
 * death sounds at two fixed points, and then close the scene. Each shot raises a noise through the
 * player's PC1 script and casts a ray forward from the barrel. On a hit it draws a line to the hit
 * point and spawns a ring plus scattered sparks there. FinishScene hands the camera back to the
 * player and destroys the whole root object, so it has to be the last call.
 */
using UnityEngine;

public class EndScene : MonoBehaviour { 
 
	Transform Player;
	PC1 pcscr;
	/// <summary>
	/// Places[0] and Places[1] serve both as sound positions and as gun barrels, and the code reads
	/// Sounds[0] as the shot and Sounds[1] as the death sound, so each array needs at least two
	/// entries.
	/// </summary>
	public Transform[] Places;
	public AudioClip[] Sounds;
	public LayerMask MostThingsMask;
	public GameObject HitEffect;
	public GameObject HitRing;
	public GameObject EnemyLine;
	
	void Start () {
		Player = GameObject.Find ("Player").transform;
		pcscr = Player.gameObject.GetComponent<PC1>();
	}
	
	public void GuardDeathSound1(){
		pcscr.MakeNoise(Places[0].position, false, 0.3f, Sounds[1], false);
	}
	public void GuardDeathSound2(){
		pcscr.MakeNoise(Places[1].position, false, 0.3f, Sounds[1], false);
	}
	
	public void GuardFire1(){
		GuardFire(Places[0]);
	}
	public void GuardFire2(){
		GuardFire(Places[1]);
	}
	void GuardFire(Transform barrel){
		Transform tr = barrel;
		RaycastHit hit;
        float distance = 10;

		pcscr.MakeNoise(barrel.position, true, 0.4f, Sounds[0], false);

        // The ray reaches 1000 units and tests only the layers in MostThingsMask; a miss draws no
        // line and spawns no effect.
        if (Physics.Raycast(barrel.position, barrel.forward, out hit, 1000, MostThingsMask.value)){
        GameObject shotLine = Instantiate(EnemyLine, tr.position, tr.rotation) as GameObject;
       	shotLine.GetComponent<LineRenderer>().SetPosition(0, tr.position);
       	shotLine.GetComponent<LineRenderer>().SetPosition(1, hit.point);
       	SpawnHitEffect(hit.point, hit.normal, 5, true, barrel.position);
        distance = hit.distance;
       	}
    }
    
    void SpawnHitEffect (Vector3 hitPoint, Vector3 hitRot, int offShoots, bool ring, Vector3 Barrel)
   	{
   		if (ring){
    	GameObject Ring = Instantiate (HitRing, hitPoint, Quaternion.identity) as GameObject;
    	Ring.transform.LookAt(Barrel);
    	// The ring faces the barrel, so this moves it 0.1 units back toward the shooter, just off
    	// the hit surface.
    	Ring.transform.Translate(Ring.transform.forward * 0.1f, Space.World);
   		}
    	for (int i = 0; i < offShoots; i++){
    	GameObject effect = Instantiate (HitEffect, hitPoint, Quaternion.identity) as GameObject;
    	effect.transform.LookAt(Barrel);
    	// With int arguments Random.Range returns -30 to 29, so each spark is tilted up to about
    	// 30 degrees away from the line back to the barrel.
    	float tempX = Random.Range(-30, 30);
    	float tempY = Random.Range(-30, 30);
    	effect.transform.Rotate(new Vector3(tempX, tempY, 0));
    	}	
    }
    
    public void FinishScene(){
    pcscr.EndSpecialCam();
	Destroy(transform.root.gameObject);
    }
}
