// A stand-in for the standard-asset mouse orbit: circles its target at a distance by the mouse axes.
using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
	public Transform target;
	public float distance = 10f, xSpeed = 250f, ySpeed = 120f, yMinLimit = -20f, yMaxLimit = 80f;
	float x, y;

	void Start()
	{
		x = transform.eulerAngles.y;
		y = transform.eulerAngles.x > 180 ? transform.eulerAngles.x - 360 : transform.eulerAngles.x;
	}

	void LateUpdate()
	{
		if (!target)
			return;
		x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
		y = Mathf.Clamp(y - Input.GetAxis("Mouse Y") * ySpeed * 0.02f, yMinLimit, yMaxLimit);
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		transform.rotation = rotation;
		transform.position = target.position + rotation * new Vector3(0, 0, -distance);
	}
}
