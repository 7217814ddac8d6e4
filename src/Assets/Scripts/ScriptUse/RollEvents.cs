/*
 * Two public hooks that find the Player object by name and set its roll-slowing flag or re-enable
 * jumping.
 */
using UnityEngine;

public class RollEvents : MonoBehaviour {

    public void RollSlow() {

		PC1 scr = GameObject.Find("Player").GetComponent<PC1>();

		scr.rollSlowing = true;

	}

	public void JumpTime() {

		PC1 scr = GameObject.Find("Player").GetComponent<PC1>();

		scr.canJump = true;
		scr.justRolled = 1.14f;

	}

}
