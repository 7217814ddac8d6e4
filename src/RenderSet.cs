/*
 * Sets the render queue of this object's shared material to RenderLayer at start, which also
 * affects every other renderer using that material.
 */
using UnityEngine;

public class RenderSet : MonoBehaviour {
	public int RenderLayer = 1;
	public bool hasParticles;
	
	// Use this for initialization
	void Start () {
		if (gameObject.renderer != null) {
			gameObject.renderer.sharedMaterial.renderQueue = RenderLayer;	
		}
	}
}
