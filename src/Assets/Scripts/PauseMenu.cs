/*
 * A MonoBehaviour whose only member is one static flag, shared program-wide rather than per
 * instance.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	public static bool pause1;
}
