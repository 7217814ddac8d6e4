/*
 * Scrolls the renderer's _AlphaMap texture vertically by elapsed time times scrollSpeed, while
 * grow ramps up and down between its limits.
 */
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
        
        actualGrowRate = growRate * Time.deltaTime;
        
        // grow rises by growRate per second until it passes maxGrowth, and doneUp then keeps it
        // falling until minGrowth.
        if (grow <= maxGrowth && !doneUp)
        {
            grow += actualGrowRate;
        }
        else
        {
            doneUp = true;
            grow -= actualGrowRate;
            
            if (grow <= minGrowth)
            {
                // Undoing this frame's step keeps grow above minGrowth, and clearing doneUp makes
                // it rise again next frame.
                grow += actualGrowRate;
                doneUp = false;
                print("min");
            }
        }

        renderer.material.SetTextureOffset ("_AlphaMap", new Vector2(0, offset));
    }
}
