/*
 * Keeps this object facing the player and moves the enemy aim node onto the player through the
 * lornesMark object. The fight ends, unlocking vertical looking, once no WraithProjectile remains
 * under it.
 */
using UnityEngine;

public class WraithFight : MonoBehaviour 
{
	private bool pistolNavigatorShown = false;
	private bool shotgunNavigatorShown = false;

	// Use this for initialization
	void Start () 
	{
		PC1.Pc.lockVerticalLooking = true;
		PC1.Pc.inWraithFight = true;
		PC1.Pc.enemyAimNode.position = GameObject.Find ("lornesMark").transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.LookAt(PC1.Pc.transform.position);
		GameObject.Find ("lornesMark").transform.position = PC1.Pc.transform.position;
		PC1.Pc.enemyAimNode.position = GameObject.Find ("lornesMark").transform.position;

		// GetComponentInChildren also checks this object itself; Destroy runs after the frame, so
		// the checks below still run.
		if (GetComponentInChildren<WraithProjectile> () == null) 
		{
			PC1.Pc.lockVerticalLooking = false;
			Destroy (gameObject);
		}

		// Each flag makes its navigator reveal happen once, on the first frame that weapon is
		// held.
		if (PC1.Pc.hasPistol == true && pistolNavigatorShown == false)
		{ 
			pistolNavigatorShown = true;
			GameObject.Find ("Player").GetComponent<PC1> ().Navigators [6].isVisible = true; 
		}

		if (PC1.Pc.hasShotgun == true && shotgunNavigatorShown == false) 
		{
			shotgunNavigatorShown = true;
			GameObject.Find ("Player").GetComponent<PC1> ().Navigators [7].isVisible = true; 
		}




	}
}
