using UnityEngine;

public class SetMaterial : MonoBehaviour {
	public Renderer TheRend;
	private float timer = 1;
	private float timer2 = 4;

	// Use this for initialization
	void Start () {
		TheRend = GameObject.Find("LevelGeo").GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (TheRend != null)
		{
			// Whenever this object's material differs from the one on the object named LevelGeo,
			// LevelGeo's material is assigned again.
			if (gameObject.renderer.sharedMaterial != TheRend.sharedMaterial)
			{
				gameObject.renderer.material = TheRend.sharedMaterial;
			}
		}
	}
}
