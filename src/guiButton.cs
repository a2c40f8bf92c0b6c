/*
 * Builds twelve button planes under the steering wheel along a slerped arc, turning each one a
 * further rotYoffset. A left click logs the name of whatever the mouse ray hits.
 */
using UnityEngine;

public class guiButton : MonoBehaviour {

	public GameObject steeringWheel;
	public GameObject projectilePlane;
	public float posXoffset;
	public float posZoffset;
	public float rotYoffset;

	public Vector3 projectileCurPos = new Vector3(0,0,0);
	public Vector3 projectilePlaneScale = new Vector3(0.0743107f,0.0743107f,0.0743107f);
	public Vector3 projectilePlaneEuler;

	public Vector3 starting = new Vector3(-4.5f,0.5f,0);
	public Vector3 ending = new Vector3(-4.5f,0.5f,0);

	// Use this for initialization
	void Start () {
		instantiateProjectiles();
	}

	public void instantiateProjectiles ()
	{
		float posXrem = 0;
		float posZrem = 0;
		float rotYrem = 0;

		for (int z =0; z <=11; z++)
		{

			// The centre is the midpoint pulled back 1 on z. With the default equal starting and
			// ending, both relative vectors come out as (0,0,1).
			Vector3 center = ( starting + ending ) * 0.5F;
			center.z = center.z-1f;
			
			Vector3 relCenter = starting - center;

			Vector3 relEnd = ending - center;
			
			GameObject button;
			button = Instantiate(projectilePlane,
					projectileCurPos,
					Quaternion.identity)
					as GameObject;
			button.transform.parent = steeringWheel.transform;
			button.transform.localScale = projectilePlaneScale;
			// The slerp factor z*0.0851 runs from 0 up to 0.9361 at z 11, so the last button stops
			// just short of relEnd. The added 0.1 lifts every button.
			button.transform.localPosition =
			Vector3.Slerp(relCenter, relEnd, z*0.0851f)
			+ new Vector3(0,0.1f,0);
			projectileCurPos = button.transform.localPosition;
			projectileCurPos += center;
			
			// Button z gets y rotation 90 plus z times rotYoffset, because rotYrem grows after
			// each button. The x and z angles come from the field.
			projectilePlaneEuler.y = 90+rotYrem;
			button.transform.localEulerAngles = 
			projectilePlaneEuler;
			posXrem = posXrem+posXoffset;
			posZrem = posZrem+posZoffset;
			rotYrem = rotYrem+rotYoffset;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetMouseButtonDown(0))
		{
			
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// The ray only reports objects that have a collider.
			if (Physics.Raycast(ray,out hit))
			{
					Debug.Log(hit.collider.name);
			}
		}
	}
}
