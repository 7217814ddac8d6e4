/*
 * When any collider enters, starts the player's shell dialogue and special camera and, if an
 * animation is set, hands it to PC1, crossfades it to turning around and sets the Shell flag that
 * later switches it to talking; then it destroys itself.
 */
using UnityEngine;

public class ShellDialogueScene : MonoBehaviour {
	private PC1 pcscr;
	public int words;
	public int newGroup;
	public Transform CamTarget;
	public Animation Shell;

	// Use this for initialization
	void Start () {
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void OnTriggerEnter () {
		pcscr.BeginShellTalk(words, newGroup);
		pcscr.StartSpecialCam(CamTarget);
		if (Shell != null)
		{
			pcscr.ShellAnim = Shell;
			pcscr.ShellAnim.CrossFade("NewTurnAround", 1f);
			// The Shell component must be on the animated object, or this lookup yields null.
			pcscr.ShellAnim.gameObject.GetComponent<Shell>().turning = true;
		}
		Destroy (gameObject);
	}
}
