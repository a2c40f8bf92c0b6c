// A stand-in for the standard-asset mouse look: turns its object by the mouse axes while enabled.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public enum RotationAxes { MouseXAndY, MouseX, MouseY }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15f, sensitivityY = 15f;
	public float minimumY = -60f, maximumY = 60f;

	void Update()
	{
		Vector3 e = transform.localEulerAngles;
		float pitch = e.x > 180 ? e.x - 360 : e.x, yaw = e.y;
		if (axes != RotationAxes.MouseY)
			yaw += Input.GetAxis("Mouse X") * sensitivityX;
		// Mouse Y up looks up, which is a negative turn about the right axis; the look is kept within minimumY..maximumY.
		if (axes != RotationAxes.MouseX)
			pitch = -Mathf.Clamp(-pitch + Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY);
		transform.localEulerAngles = new Vector3(pitch, yaw, e.z);
	}
}
