/*
 * A component that only holds a public volume value, 1 by default.
 */
using UnityEngine;

public class AmbientSoundVolume : MonoBehaviour {

	public float vol = 1;
}
