using UnityEngine;

public class AlphaScroll : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    private float offset;
    private float grow = 2.0f;
    public float growRate = 0.1f;
    public float maxGrowth = 4.0f;
    public float minGrowth = 2.0f;
    private float actualGrowRate;
    private bool done;
    private bool doneUp;
    private bool doneDown;
    
    
    void Update() 
    {
        offset = Time.time * scrollSpeed;
        
        growRate *= Time.deltaTime;
        
        if (grow <= maxGrowth && !doneUp)
        {
            grow += growRate * Time.deltaTime;
        }
        else
        {
            doneUp = true;
            grow -= growRate * Time.deltaTime;
            
            if (grow <= minGrowth)
            {
                grow += growRate * Time.deltaTime;
                doneUp = false;
                print("min");
            }
        }

        renderer.material.SetTextureOffset ("_AlphaMap", new Vector2(0, offset));
    }
}
