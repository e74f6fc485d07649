/*
 * Turns this object from mouse input each frame in one of three axis modes. Each mode reads two
 * axis pairs, and the second pair counts at 0.3 of the sensitivity. The cc object moves forward or
 * back as pitch changes, and the cursor is locked every frame.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook: MonoBehaviour {
	public enum RotationAxes { MouseXAndY = 0,MouseX = 1,MouseY = 2}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	public float rotY = 0F;


  /// <summary>
  /// Accumulated pitch in degrees, kept between minimumY and maximumY; it also drives the cc offset
  /// below.
  /// </summary>
  public float rotationY = 0F;
  public GameObject cc;


  void Update (){
    Screen.lockCursor = true;
    if (axes == RotationAxes.MouseXAndY)
    {
        // Yaw starts from the current local angle each frame, so turning adds to where the object
        // already faces.
        float rotationX = transform.localEulerAngles.y + CFInput.GetAxis("Mouse X") * sensitivityX;
        rotationX = rotationX + (CFInput.GetAxis("Mouse X2") * sensitivityX * 0.3f);


        rotationY += CFInput.GetAxis("Mouse Y") * sensitivityY;
        rotationY += CFInput.GetAxis("Mouse Y2") * sensitivityY * 0.3f;
        rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
        
        transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
      
    }
    else if (axes == RotationAxes.MouseX)
    {
      float deltaX = (CFInput.GetAxis("Mouse X") * sensitivityX);
      deltaX = deltaX + (CFInput.GetAxis("Mouse X2") * sensitivityX * 0.3f);
      transform.Rotate(0, deltaX, 0);

      





    }
    else
    {
        rotationY += CFInput.GetAxis("Mouse Y") * sensitivityY;
        rotationY += CFInput.GetAxis("Mouse Y2") * sensitivityY * 0.3f;
        rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
        transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
    }

    // Z offset = -36 + 36 * rotationY / 55: pitch 0 gives -36, pitch 55 gives 0, and the -60 limit
    // gives about -75.3.
    cc.transform.localPosition = new Vector3(0, 9, -36 + (36 * (rotationY / 55.0f)));
  
  }

	
    /// <summary>
    /// Freezing rotation keeps physics from turning the body against the angles set from the mouse.
    /// </summary>
    void Start (){
    	// Make the rigid body not change rotation
      if (rigidbody)
        rigidbody.freezeRotation = true;
    }
}
