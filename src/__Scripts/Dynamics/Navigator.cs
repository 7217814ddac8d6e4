using UnityEngine;

public class Navigator : MonoBehaviour
{
	public bool isVisible;

	// Update is called once per frame
	void Update () 
	{
		gameObject.renderer.enabled = isVisible;
	}
}
