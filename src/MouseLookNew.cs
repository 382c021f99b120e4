/*
 * Turns the object from touch drags: each moving touch on the right part of the screen adds yaw,
 * pitch or both, depending on axes, with pitch kept within minimumY..maximumY.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseLookNew : MonoBehaviour
{
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;
	
	public float minimumX = -360f;
	public float maximumX = 360f;
	
	public float minimumY = -60f;
	public float maximumY = 60f;
	
	private float rotationY = 0f;
	
	public void Update ()
	{

      

		if (Input.touchCount > 0)
		{ 
			Vector2 tDeltaPosition; 
			
			foreach(Touch  touch in Input.touches
			                     )
			{
				if (touch.phase == TouchPhase.Moved)
				{
					tDeltaPosition = touch.deltaPosition; 
					// Integer division sets the cut-off; on a 1024-pixel-wide screen, touches left
					// of x = 427 are ignored.
					if(!(touch.position.x < (Screen.width - 170)/2))
					{
						if (axes == RotationAxes.MouseXAndY)
						{
							var rotationX = transform.localEulerAngles.y + tDeltaPosition.x * sensitivityX * Time.deltaTime;
							
							rotationY += tDeltaPosition.y * sensitivityY * Time.deltaTime;
							// Pitch is kept in rotationY rather than read back from the transform,
							// since localEulerAngles returns 0 to 360 and would break the clamp.
							rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
							
							transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
						}
						else if (axes == RotationAxes.MouseX)
						{
							transform.Rotate(0, tDeltaPosition.x*sensitivityX, 0);
						}
						else
						{
							rotationY += tDeltaPosition.y * sensitivityY * Time.deltaTime;
							rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
							
							transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
						}
					}
				}
		}
		
			
		}
    }
	
	public void Start ()
	{
		// Freezing rotation keeps physics from turning the object against the touch look.
		if (rigidbody)
			rigidbody.freezeRotation = true;
		
	}
}
