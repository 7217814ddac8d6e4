using UnityEngine;

public class IconFollow : MonoBehaviour
{
    public Transform target;

    public bool destroyIcon = true;
    public float destroyIconTimer = 5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the icon 0.75 world units above the target.
        transform.position = target.position + Vector3.up * 0.75f;

        // Counts down in real seconds, so the default 5 removes the icon after five seconds.
        destroyIconTimer -= 1f * Time.deltaTime;
        if(destroyIconTimer <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
