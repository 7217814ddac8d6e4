/*
 * Activates Target and removes itself when anything enters its trigger.
 */
using UnityEngine;

public class DropExtinguisher : MonoBehaviour {

    public GameObject Target;
    void Start () {
        
    }
    
    void OnTriggerEnter () {
        Target.SetActive(true);
        Destroy(this.gameObject);
    }
}
