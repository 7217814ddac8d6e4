using UnityEngine;

public class SoundEffectVolume : MonoBehaviour {

	/// <summary>
	/// Only stores vol; nothing in this class reads it.
	/// </summary>
	public float vol = 1;
	
	// Use this for initialization
	void Start () {
	
	}
}
