/*
 * On any trigger entry, skips null entries, marks Cull enemies cullable and restores UnCull
 * enemies through SimpleAI.Uncull if present, otherwise by clearing CanCull.
 */
using UnityEngine;

public class CullAI : MonoBehaviour {
	
	public Enemy[] Cull;
	public Enemy[] UnCull;
	
	void Start () 
	{
	
	}
	
	void OnTriggerEnter()
	{
		for (int i = 0; i < Cull.Length; i ++)
		{
			if (Cull[i] != null)
			{
				Cull[i].CanCull = true;
			}
		}
		for (int i = 0; i < UnCull.Length; i ++)
		{
			if (UnCull[i] != null)
			{
				if (UnCull[i].gameObject.GetComponent<SimpleAI>() != null)
				{
					UnCull[i].gameObject.GetComponent<SimpleAI>().Uncull();
				}
				else
				{
					UnCull[i].CanCull = false;
				}
			}
		}
	}
}
