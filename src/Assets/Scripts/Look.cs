/*
 * Turns this object from mouse movement on one axis while the player's PC1 reports it is not
 * paused, dead, look-locked or in its opening sequence. Start stores the starting local rotation
 * and finds PC1 on the object named Player. Update adds scaled input to an accumulated angle and
 * sets the rotation to the start rotation times a turn by that angle, so turns never compound
 * across frames.
 */
using UnityEngine;
using System.Collections;public class Look : MonoBehaviour {
    public enum RotationAxis
    {
    	MouseX = 1,
    	MouseY = 2,
    }
    /// <summary>
    /// Update tests this with equality against one member per branch.
    /// </summary>
    public RotationAxis RotXY = RotationAxis.MouseY | RotationAxis.MouseX;//rotation type
    public float SensX = 400.0f;//sensitivities
    public float MinX = -360.0f;//min and max values for clamping of X and Y rotation
    public float MaxX = 360.0f;
   	public float SensY = 400.0f;
    public float MinY = -50.0f;
    public float MaxY = 50.0f;
    public float RotationY = 0.0f;
    
    public Quaternion OriginalRotation;
    public GameObject Player;
    private PC1 pcscr;
	void Start ()
    {
        OriginalRotation = transform.localRotation;
        Player = GameObject.Find("Player");
        pcscr = Player.GetComponent<PC1>();
    }
    private float RotationX = 0.0f;
   
    void Update ()
    {
        if (!pcscr.isPaused && !pcscr.dead && !pcscr.lockVerticalLooking && !pcscr.OpeningSequence)
        {
            if (RotXY == RotationAxis.MouseX)
            {
                RotationX += Input.GetAxis("Mouse X") * SensX;
                Quaternion rotation = Quaternion.AngleAxis(RotationX, Vector3.up);
                transform.localRotation = OriginalRotation * rotation;
            }

            if (RotXY == RotationAxis.MouseY)
            {
                // While an object named Player exists, vertical input is subtracted and the turn
                // is about the forward axis; otherwise it is added and the turn is about the right
                // axis.
                if (GameObject.Find("Player") != null)
                {
                    RotationY -= Input.GetAxis("Mouse Y") * SensY;
                }
                else
                {
                    RotationY += Input.GetAxis("Mouse Y") * SensY;
                }



                RotationY = ClampAngle(RotationY, MinY, MaxY);
                Quaternion rotation;

                if (GameObject.Find("Player") != null)
                {
                    rotation = Quaternion.AngleAxis(RotationY, Vector3.forward);
                }
                else
                {
                    rotation = Quaternion.AngleAxis(RotationY, Vector3.right);
                }
                
                transform.localRotation = OriginalRotation * rotation;
                
            }
        }
    }

    /// <summary>
    /// Shifts the angle by 360 at most once, then clamps; with limits -50 and 50, 370 becomes 10
    /// and 60 becomes 50.
    /// </summary>
    public static float ClampAngle(float Angle, float Min, float Max)
    {
        if (Angle < -360.0f)
            Angle += 360.0f;
        if (Angle > 360.0f)
            Angle -= 360.0f;
        return Mathf.Clamp(Angle, Min, Max);
    }
}
