using UnityEngine;

public class Shell : MonoBehaviour {
	public bool turning;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (turning == true) {
			// Once turning, it restarts "NewTalking" whenever neither clip is playing, so talking
			// follows the turn.
			if (animation.IsPlaying("NewTurnAround") == false && animation.IsPlaying("NewTalking") == false) {
				animation.CrossFade("NewTalking", 1f);
			}
		}
	}
}
