/*
 * Shows its message for duration seconds through the player's PC1 on trigger entry, then destroys
 * itself so it fires once.
 */
using UnityEngine;

public class MessageTrigger : MonoBehaviour
{
	private PC1 pcscr;
	public string message;
	public float duration = 6.0f;
	
	void Start()
	{
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void OnTriggerEnter()
	{
		pcscr.SpecialMessage(message, duration);
		Destroy (gameObject);
	}
	
	
}
