/*
 * Drives the local player's ship over the network. initAll looks up this player's ship through
 * netDataExchange. The OnGUI panel then sends fire, lane and speed changes as RPCs to all peers,
 * plus a position and rotation update every 0.1 seconds.
 */
using UnityEngine;

[System.Serializable]
public class playerControl : MonoBehaviour {
	
	public netDataExchange DataEx;
	private string[] lanesLabels = new string[] { "Outer Lane","Mid Lane","Inner Lane" };
	private int laneSelected;
	private int previousLane = -1;
	[HideInInspector] public float shipSpeed;
	[HideInInspector] public float shipMaxSpeed;
	private float prevShipspeed;
	
	
	private int myID;
	private bool openControl;
	private GameObject myShip;
	private shipManager myShipManager;
	public	Texture2D[] projIcons;
	private Vector3 myPos;
	private Quaternion myRot;
	
	/// <summary>
	/// Must run before the panel works, since myShip stays null until then and OnGUI skips ShowGUI.
	/// The ship arrays are indexed by myID.
	/// </summary>
	public void initAll()
	{
		DataEx = GetComponent<netDataExchange>();
		myID = DataEx.myID;
		myShip = DataEx.playerShipTransforms[myID];
		myShipManager = DataEx.playerShipManagers[myID];
		myShipManager.PlayerControl = this;
		// Speed starts at the manager's total speed, which also caps the slider.
		shipMaxSpeed = myShipManager.calculateTotalSpeed();
		shipSpeed = shipMaxSpeed;
		changeArmament(0);
		// Starts after 2 seconds and then repeats ten times a second.
		InvokeRepeating("sendmyPosRot",2f,0.1f);
	}
	
	void OnGUI()
	{
		openControl = GUI.Toggle(new Rect(0,0,100,30),openControl,"Ship Control");
		if(openControl && myShip)
			ShowGUI();
	}
	
	public void ShowGUI()
	{
		GUI.BeginGroup (new Rect (200, 30, 400, 400));
		
		GUILayout.BeginVertical();
		GUILayout.Box("Player "+myID);
		
		GUILayout.BeginHorizontal();
		if( GUILayout.Button("Fire Left") )
		{
			// Position and rotation are sent first so that peers place the shot from the current
			// transform. Side 0 is left and side 1 is right.
			sendmyPosRot();
			networkView.RPC("iFired",RPCMode.All,new object[]{myID,0});
		}
		else if( GUILayout.Button("Fire Right") )
		{
			sendmyPosRot();
			networkView.RPC("iFired",RPCMode.All,new object[]{myID,1});
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();

		GUILayout.Label ("Lane : ");
		
		laneSelected = GUILayout.Toolbar(laneSelected, lanesLabels);
		// previousLane starts at -1, so the first draw sends the current lane.
		if(previousLane!=laneSelected)
		{
			networkView.RPC("iLane",RPCMode.All,new object[]{myID,laneSelected});
			previousLane = laneSelected;
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();

		GUILayout.Label("Speed : "+shipSpeed.ToString("f1")+" knots");
		// The slider runs from 2 up to shipMaxSpeed.
		shipSpeed = GUILayout.HorizontalSlider(shipSpeed,2,shipMaxSpeed);
		
		// prevShipspeed starts at 0, so the first draw sends the speed. After that, every slider
		// change sends an RPC.
		if(prevShipspeed!=shipSpeed)
		{
			networkView.RPC("iSpeed",RPCMode.All,new object[]{myID,shipSpeed});
			prevShipspeed = shipSpeed;
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUI.EndGroup ();
	}
	
	public void changeArmament(int projectileIndex)
	{
		// The index must be valid for the projectiles array.
		myShipManager.CannonSettings.projInUse = myShipManager.projectiles[projectileIndex];
	}
	
	public void sendmyPosRot()
	{
		myPos = myShip.transform.position;
		myRot = myShip.transform.rotation;
		networkView.RPC("iPosRot",RPCMode.All,new object[]{myID,myPos,myRot});
	}

}
