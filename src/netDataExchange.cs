/*
 * Sets up and syncs a networked match. Once the server sees more than one client, it sends each
 * client its ID and the player count. It then tells every peer to spawn one ship per player, give
 * the ships spaced starting nodes, attach an orbit camera to the local ship and start
 * playerControl. Later RPCs carry fire, lane, speed and position updates by player ID, and OnGUI
 * can show per-player stats.
 */
using UnityEngine;

public class netDataExchange : MonoBehaviour {
	public playerControl PlayCont;
	
	public shipManager[] playerShipManagers;
	public GameObject[] playerShipTransforms;
	public int myID;
	public int playerCount;
	public Transform[] spawnNodes;
	public GameObject shipModels;
	public bool gameStarted=false;
	public bool intancingStarted=false;
	
	public GameObject oldCam;
	public GameObject camOrbit;
	public bool debugMode=false;
	private bool startDebug=false;
	
	void Update(){
		if(!gameStarted){
			// More than one connection means at least two clients plus the server; gameStarted
			// makes this happen once.
			if(Network.isServer && Network.connections.Length>1){
				sendAllIDs();
				// IDs go out first because iSetPlayers sizes its arrays from playerCount and picks
				// the camera ship by myID.
				networkView.RPC("iSetPlayers",RPCMode.All);
				gameStarted=true;
			}
		}
	}
	
	public void sendAllIDs(){
		// The server is player 0 and clients get 1 upward in connection order, e.g. two clients
		// give playerCount 3 and IDs 1 and 2.
		playerCount= Network.connections.Length+1;
		myID = 0;
		int cid =1;
		for(int x=0; x < Network.connections.Length;x++){
			networkView.RPC("iSetID",Network.connections[x],cid,playerCount);
			cid+=1;
		}
	}
	
	[RPC]
	public void iSetPlayers(){
		playerShipTransforms = new GameObject[playerCount];
		playerShipManagers = new shipManager[playerCount];
		// spawnNodes needs at least playerCount entries.
		for(int x=0;x<playerCount;x++){
			playerShipTransforms[x] = (GameObject)Instantiate(shipModels,spawnNodes[x].position,Quaternion.identity);
			playerShipTransforms[x].name = "Player "+x;
			playerShipManagers[x] = (shipManager)playerShipTransforms[x].GetComponent("shipManager");
		}
		// INITIALIZE THE POSITIONS OF PLAYERS
		int nextStartingNode=1;
		// Starting nodes go 1, 5, 9, ..., which shipManager turns into indices 0, 4, 8. This runs
		// after Instantiate's Awake but before the ship's Start reads the value.
		for(int player=0; player < playerCount;player++){
			playerShipManagers[player].startingNode = nextStartingNode;
			nextStartingNode+=4;
		}
		// SETUP THE EXTRA COMPONENT
		PlayCont = (playerControl)GetComponent("playerControl");
		
		// SETUP THE CAMERA
		oldCam.SetActiveRecursively(false);
		GameObject newcam = (GameObject)Instantiate(camOrbit,playerShipTransforms[myID].transform.position,Quaternion.identity);
		newcam.transform.parent = playerShipTransforms[myID].transform;
		MouseOrbit orbit = (MouseOrbit)newcam.GetComponent("MouseOrbit");
		orbit.target = playerShipTransforms[myID].transform;
		
		// call the components
		PlayCont.initAll();
		startDebug=true;
	}
	
	[RPC]
	public void iSetID(int givenID,int playerCnt){
		myID=givenID;
		playerCount = playerCnt;
	}
	
	/// <summary>
	/// Rejects IDs outside the spawned arrays or whose ship is gone, including RPCs that arrive
	/// before iSetPlayers has run.
	/// </summary>
	private bool isKnownPlayer(int id){
		return playerShipManagers != null && playerShipTransforms != null
			&& id >= 0 && id < playerShipManagers.Length && id < playerShipTransforms.Length
			&& playerShipManagers[id] != null && playerShipTransforms[id] != null;
	}
	
	[RPC]
	public void iFired(int id,int which){
		if(!isKnownPlayer(id)){
			return;
		}
		// 0 fires the left broadside and 1 the right; other values do nothing.
		if(which==0){
		playerShipManagers[id].fireLeftCannons();
		}else if(which==1){
		playerShipManagers[id].fireRightCannons();
		}
	}
	
	[RPC]
	public void iLane(int id,int where){
		if(!isKnownPlayer(id)){
			return;
		}
		playerShipManagers[id].changeLane(where);
	}
	[RPC]
	public void iSpeed(int id,float speed){
		if(!isKnownPlayer(id)){
			return;
		}
		playerShipManagers[id].shipMovementSpeed = speed;
	}
		[RPC]
	public void iPosRot(int id,Vector3 pos,Quaternion rot){
		if(!isKnownPlayer(id)){
			return;
		}
		playerShipTransforms[id].transform.position = pos;
		playerShipTransforms[id].transform.rotation = rot;
	}
	
	public void OnGUI(){
		if(startDebug && debugMode){
			showGUISTAT();
		}
	}
	
	public void showGUISTAT(){
		float left = 5;
		// Boxes are laid out left to right at x = 5, 110, 215, ..., all at y = 320.
		for(int x=0;x<playerCount;x++){
				ShowStats(left,320,100,100,x);
				left+=105;
		}
	}
	
	public void ShowStats(float left,float top,float width,float height,int playerID)
	{
		GUI.BeginGroup(new Rect (left, top, width, height));
		
		
		// We want a box
		GUI.Box (new Rect (0,0,100,100), "Player "+playerID);
		// with some text insidle
		GUI.Label(new Rect(0,20,100,20), "Crew: "+playerShipManagers[playerID].shipAtts.currentCrew+"/"+playerShipManagers[playerID].shipAtts.maxCrew);
		// Shows shipmaxDurability, which applyHullDamage lowers, so this is the remaining hull.
		GUI.Label(new Rect(0,40,100,20), "Ship: "+playerShipManagers[playerID].shipAtts.shipmaxDurability);
		GUI.Label(new Rect(0,60,100,20), "Sail: "+playerShipManagers[playerID].shipAtts.sailcurDurability+"/"+playerShipManagers[playerID].shipAtts.sailmaxDurability);
	
		// We close the group
		GUI.EndGroup ();
	}
}
