/*
 * Changes the player's FallDamp when something enters the trigger. Type 0 eases it down to 0.2 at
 * 0.5 per second, type 2 raises it to 1 at 2 per second and then destroys this object, and type 1
 * sets it to 1 at once and destroys target and this object.
 */
using UnityEngine;

public class FallSlow : MonoBehaviour {
	
	PC1 pcscr;
	public int type;
	int dampTime;
	 public GameObject target;
	
	void Start () {
	pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void Update () {
	if(dampTime == 1){		
	if(pcscr.FallDamp > 0.2f){	
		pcscr.FallDamp -= 0.5f*Time.deltaTime;
	}else{
		pcscr.FallDamp = 0.2f;
	}
	} else if (dampTime == 2){
		if(pcscr.FallDamp < 1){
		pcscr.FallDamp += 2f*Time.deltaTime;		
		}else{
		pcscr.FallDamp = 1;
		}
		if(pcscr.FallDamp == 1){
		Destroy(gameObject);
		}
	}
	}
	
	void OnTriggerEnter(){
		if (type == 0){
		dampTime = 1;
		} else if(type == 1){
		pcscr.FallDamp = 1;
		Destroy(target);
		Destroy(gameObject);
		} else if(type == 2){
		dampTime = 2;
		}
	}
}
