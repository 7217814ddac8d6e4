/*
 * Stores inspector-set arrays of parent and content objects for four levels, with no behaviour of
 * its own.
 */
using UnityEngine;

public class GeometryMaster: MonoBehaviour
{

	public GameObject[] Level1Parents;
	public GameObject[] Level2Parents;
	public GameObject[] Level3Parents;
	public GameObject[] Level4Parents;





	public GameObject[] Level1Contents;
	public GameObject[] Level2Contents;
	public GameObject[] Level3Contents;
	public GameObject[] Level4Contents;
}
