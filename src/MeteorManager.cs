/*
 * Builds the asteroid spawners for one level. initialize picks a branch by level id and replaces
 * the group arrays with ones sized for that level. For each group it creates a GameObject,
 * attaches an AsteriodGroup, and configures it with setup and setup2. It then lays out the group's
 * path from straight, helix or circle segments plus optional stopper points, stores that path in
 * the static lane table, and starts spawning at once or after a delay. The static arrays are
 * shared by every instance and replaced on each call, so they describe only the level initialized
 * last. A level id with no branch, such as 5, leaves every array as it was.
 */
using UnityEngine;

/// <summary>
/// initialize is an ordinary public method, not a Unity message, so nothing here runs until it is
/// called explicitly.
/// </summary>
public class MeteorManager : MonoBehaviour {

	//Empty Target gameobject to create Iteration 3 lane cubes
	public Transform LaneCube;

	/// <summary>
	/// As a public field it can be filled in the Unity inspector.
	/// </summary>
	public Transform[] Asteriods;				//Array of Prefabs for random asteriods

	/// <summary>
	/// Holds one spawner component per group. Index i here matches AGsGO[i] and
	/// universalAsteriodLane[i]. It starts with length zero until a level branch reallocates it.
	/// </summary>
	private AsteriodGroup[] AGs = new AsteriodGroup[0];
	/// <summary>
	/// Holds the GameObjects that host the components in AGs, at the same index. Each one's
	/// transform is handed to its own group's setup call.
	/// </summary>
	private GameObject[] AGsGO = new GameObject[0];

	//to hold lane of cube spawn macro
		//IF THIS BECOMES TOO BIG TO FIT IN MEMORY WE WILL HAVE TO MOVE TO PERLIN NOISE
	public static Transform[][] universalAsteriodLane = new Transform[0][];		//multidimensional array, one dimensional(second array) per AG spawner
	/// <summary>
	/// Holds one counter per group. Each level branch reallocates it to the group count, so all
	/// entries start at zero. initialize itself never writes to its entries.
	/// </summary>
	public static int[] AsteriodGroupSpawnCount = new int[0];

	//to be called AFTER all prefabs and the like are instantiated
	public void initialize(int levelID) {

		//***** TESTING and BASIC AG METHODS: Commence now!
		if(levelID == 0) {
			// Every branch first reallocates all four arrays to that level's group count, here
			// one, so indices left over from a previously initialized level no longer apply.
			AGs = new AsteriodGroup[1];
			AGsGO = new GameObject[1];
			universalAsteriodLane = new Transform[1][];
			AsteriodGroupSpawnCount = new int[1];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			// The component is added by type name, and GetComponent on the next line fetches the
			// typed reference. The add must therefore come first, or AGs[0] would be null.
			AGsGO [0].AddComponent("AsteriodGroup");
			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			//
			//FUNCTIONS CALLED:
			//(scaleVarFirst, scaleVarLast, spawnRate, numPartRand1, id, distToTravel, travelRate, rangeMod, rangeProb, pathLoopOrNot, lockFirstScale, parent transform, [optional] iter3 tunnel)
			AGs[0].setup(1, 10, 0.8f, 100, 0, 1f, 0.1f, 5, 95, true, true, AGsGO[0].transform, this);
			//
			//ag_pathStraight2
			//(start, destination) - STRAIGHT PATH from player
			//or
			//(start dest, end dest) - this just starts the asteriods a little out from the main path

			//min/max range for obstacle randomization (constant range + random range)
			//NOTHING LIKE ZERO - THAT HAS CRASHED ME SO MANY TIMES
			AGs[0].setup2(100, 0, 0, 0);

			//Player will get gem during cLastPerfect
			AGs[0].ag_pathStraight2 (new Vector3(0,200,550), new Vector3(0,0,100));

			//HELP THE ASTERIOD RETREAT
			AGs[0].ag_pathStraight2 (new Vector3(0,0,100), new Vector3(0,0,-100));

			//start spawning in desired delay time
			universalAsteriodLane[0] = AGs[0].retrievePath();
			// The lane slot is filled on the line above before spawning is started, and every
			// branch keeps this order.
			AGs [0].startSpawning();
		}
		else if(levelID == 1) {
			// Level 1 has three groups, each dropping in and then running toward negative z. Group
			// 0 starts at once, and groups 1 and 2 wait via delaySpawn(30) and delaySpawn(60).
			AGs = new AsteriodGroup[3];
			AGsGO = new GameObject[3];
			universalAsteriodLane = new Transform[3][];
			AsteriodGroupSpawnCount = new int[3];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			AGsGO [0].AddComponent("AsteriodGroup");
			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			AGs[0].setup(3, 5, 0.8f, 100, 0, 3, 0.3f, 5, 45, true, true, AGsGO[0].transform, this);
			AGs[0].setup2(60, 100, 0, 0);

			//V
			AGs[0].ag_pathStraight2 (new Vector3(0, 100, 250), new Vector3(0,0,100));
			AGs[0].ag_pathStraight2 (new Vector3(0,0,100), new Vector3(0, 0, -100));
			// This stopper sits at z 100, the path's turn point. Group 1 places its stopper 20
			// past its turn (220 against 200), and group 2 places it right at its turn (300).
			AGs[0].spawnStopper (new Vector3 (0, 0, 100));
			universalAsteriodLane[0] = AGs[0].retrievePath();
			AGs [0].startSpawning();

			AGsGO [1] = new GameObject("AsteriodGroup 1");
			AGsGO [1].AddComponent("AsteriodGroup");
			AGs [1] = AGsGO[1].GetComponent<AsteriodGroup> ();
			AGs[1].setup(1, 10, 1.5f, 100, 1, 3, 0.2f, 5, 25, true, false, AGsGO[1].transform, this);
			AGs[1].setup2(20, 0, 0, 100);

			//V2
			AGs[1].ag_pathStraight2 (new Vector3(0, 100, 450), new Vector3(0,0,200));
			AGs[1].ag_pathStraight2 (new Vector3(0,0,200), new Vector3(0, 0, -100));
			AGs[1].spawnStopper (new Vector3 (0, 0, 220));

			universalAsteriodLane[1] = AGs[1].retrievePath();
			// This group uses delaySpawn instead of startSpawning, but its lane is stored first,
			// so the lane table is complete even while the group waits.
			AGs [1].delaySpawn(30);

			AGsGO [2] = new GameObject("AsteriodGroup 2");
			AGsGO [2].AddComponent("AsteriodGroup");
			AGs [2] = AGsGO[2].GetComponent<AsteriodGroup> ();
			AGs[2].setup(3, 5, 0.8f, 100, 2, 3, 0.3f, 5, 85, true, true, AGsGO[2].transform, this);
			AGs[2].setup2(70, 0, 100, 0);

			//V3
			AGs[2].ag_pathStraight2 (new Vector3(0, 100, 750), new Vector3(0,0,300));
			AGs[2].ag_pathStraight2 (new Vector3(0,0,300), new Vector3(0, 0, -100));
			AGs[2].spawnStopper (new Vector3 (0, 0, 300));
			universalAsteriodLane[2] = AGs[2].retrievePath();
			AGs [2].delaySpawn(60);

		}
		else if(levelID == 2) {
			// Level 2 is a single group whose path starts below and far ahead at z 1150 and runs
			// back to -100. It makes no spawnStopper call and starts immediately.
			AGs = new AsteriodGroup[1];
			AGsGO = new GameObject[1];
			universalAsteriodLane = new Transform[1][];
			AsteriodGroupSpawnCount = new int[1];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			AGsGO [0].AddComponent("AsteriodGroup");
			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			AGs[0].setup(5, 10, 0.1f, 400, 0, 10, 0.8f, 15, 120, true, true, AGsGO[0].transform, this);
			AGs[0].setup2(10, 40, 80, 100);

			//V
			AGs[0].ag_pathStraight2 (new Vector3(0, -300, 1150), new Vector3(0,0,1000));
			AGs[0].ag_pathStraight2 (new Vector3(0,0,1000), new Vector3(0, 0, -100));
			universalAsteriodLane[0] = AGs[0].retrievePath();
			AGs [0].startSpawning();
		}

		else if(levelID == 3) {
			// Level 3 has five groups that share one start point. Each turns toward x -150 at a z
			// that grows by 200 per group, from 200 to 1000. Each stopper sits 60 past its turn,
			// and the start delays are 0, 10, 15, 20 and 30.
			AGs = new AsteriodGroup[5];
			AGsGO = new GameObject[5];
			universalAsteriodLane = new Transform[5][];
			AsteriodGroupSpawnCount = new int[5];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			AGsGO [0].AddComponent("AsteriodGroup");
			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			AGs[0].setup(3, 5, 0.1f, 200, 0, 3, 0.3f, 25, 85, false, true, AGsGO[0].transform, this);
			AGs[0].setup2(90, 93, 96, 100);
			AGs[0].ag_pathStraight2 (new Vector3(706.1559f, 175, 733.9707f), new Vector3(0,0,200));
			AGs[0].ag_pathStraight2 (new Vector3(0,0,200), new Vector3(-150,0,200));
			AGs[0].spawnStopper (new Vector3 (0, 0, 260));
			universalAsteriodLane[0] = AGs[0].retrievePath();
			AGs [0].startSpawning();

			AGsGO [1] = new GameObject("AsteriodGroup 1");
			AGsGO [1].AddComponent("AsteriodGroup");
			AGs [1] = AGsGO[1].GetComponent<AsteriodGroup> ();
			AGs[1].setup(5, 8, 0.2f, 150, 1, 5, 0.5f, 25, 95, false, true, AGsGO[1].transform, this);
			AGs[1].setup2(70, 80, 90, 100);
			AGs[1].ag_pathStraight2 (new Vector3(706.1559f, 175, 733.9707f), new Vector3(0,0,400));
			AGs[1].ag_pathStraight2 (new Vector3(0,0,400), new Vector3(-150,0,400));
			AGs[1].spawnStopper (new Vector3 (0, 0, 460));
			universalAsteriodLane[1] = AGs[1].retrievePath();

			AGs [1].delaySpawn(10);

			AGsGO [2] = new GameObject("AsteriodGroup 2");
			AGsGO [2].AddComponent("AsteriodGroup");
			AGs [2] = AGsGO[2].GetComponent<AsteriodGroup> ();
			AGs[2].setup(8, 11, 0.3f, 100, 2, 3, 0.7f, 25, 115, false, true, AGsGO[2].transform, this);
			AGs[2].setup2(50, 65, 85, 100);
			AGs[2].ag_pathStraight2 (new Vector3(706.1559f, 175, 733.9707f), new Vector3(0,0,600));
			AGs[2].ag_pathStraight2 (new Vector3(0,0,600), new Vector3(-150,0,600));
			AGs[2].spawnStopper (new Vector3 (0, 0, 660));
			universalAsteriodLane[2] = AGs[2].retrievePath();
			AGs [2].delaySpawn(15);

			AGsGO [3] = new GameObject("AsteriodGroup 3");
			AGsGO [3].AddComponent("AsteriodGroup");
			AGs [3] = AGsGO[3].GetComponent<AsteriodGroup> ();
			AGs[3].setup(11, 12, 0.4f, 150, 3, 5, 0.9f, 25, 125, false, true, AGsGO[3].transform, this);
			AGs[3].setup2(30, 50, 70, 100);
			AGs[3].ag_pathStraight2 (new Vector3(706.1559f, 175, 733.9707f), new Vector3(0,0,800));
			AGs[3].ag_pathStraight2 (new Vector3(0,0,800), new Vector3(-150,0,800));
			AGs[3].spawnStopper (new Vector3 (0, 0, 860));
			universalAsteriodLane[3] = AGs[3].retrievePath();
			AGs [3].delaySpawn(20);

			AGsGO [4] = new GameObject("AsteriodGroup 4");
			AGsGO [4].AddComponent("AsteriodGroup");
			AGs [4] = AGsGO[4].GetComponent<AsteriodGroup> ();
			AGs[4].setup(12, 15, 0.5f, 200, 4, 3, 0.8f, 25, 125, false, true, AGsGO[4].transform, this);
			AGs[4].setup2(10, 15, 20, 100);
			AGs[4].ag_pathStraight2 (new Vector3(706.1559f, 175, 733.9707f), new Vector3(0,0,1000));
			AGs[4].ag_pathStraight2 (new Vector3(0,0,1000), new Vector3(-150,0,1000));
			AGs[4].spawnStopper (new Vector3 (0, 0, 1060));
			universalAsteriodLane[4] = AGs[4].retrievePath();
			AGs [4].delaySpawn(30);
		}
		else if(levelID == 4) {
			// Level 4 has three groups, each with three segments forming an arc. Each stopper sits
			// 50 past the path's farthest z: 300 gives 350, 500 gives 550, 700 gives 750. Group 1
			// runs from positive to negative x, while groups 0 and 2 run the other way.
			AGs = new AsteriodGroup[3];
			AGsGO = new GameObject[3];
			universalAsteriodLane = new Transform[3][];
			AsteriodGroupSpawnCount = new int[3];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			AGsGO [0].AddComponent("AsteriodGroup");
			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			AGs[0].setup(10, 15, 0.4f, 200, 0, 15, 1f, 15, 45, false, false, AGsGO[0].transform, this);
			AGs[0].setup2(90, 93, 96, 100);
			AGs[0].ag_pathStraight2 (new Vector3(-300, 0, 200), new Vector3(-100, 0, 300));
			AGs[0].ag_pathStraight2 (new Vector3(-100, 0, 300), new Vector3(100, 0, 300));
			AGs[0].ag_pathStraight2 (new Vector3(100, 0, 300), new Vector3(300, 0, 200));
			AGs[0].spawnStopper (new Vector3 (0, 0, 350));
			universalAsteriodLane[0] = AGs[0].retrievePath();
			AGs [0].startSpawning();

			AGsGO [1] = new GameObject("AsteriodGroup 1");
			AGsGO [1].AddComponent("AsteriodGroup");
			AGs [1] = AGsGO[1].GetComponent<AsteriodGroup> ();
			AGs[1].setup(10, 15, 0.3f, 150, 1, 25, 1.1f, 15, 45, false, false, AGsGO[1].transform, this);
			AGs[1].setup2(90, 93, 96, 100);
			AGs[1].ag_pathStraight2 (new Vector3(200, 0, 400), new Vector3(100, 0, 500));
			AGs[1].ag_pathStraight2 (new Vector3(100, 0, 500), new Vector3(-100, 0, 500));
			AGs[1].ag_pathStraight2 (new Vector3(-100, 0, 500), new Vector3(-200, 0, 400));
			AGs[1].spawnStopper (new Vector3 (0, 0, 550));
			universalAsteriodLane[1] = AGs[1].retrievePath();
			AGs [1].delaySpawn(5);

			AGsGO [2] = new GameObject("AsteriodGroup 2");
			AGsGO [2].AddComponent("AsteriodGroup");
			AGs [2] = AGsGO[2].GetComponent<AsteriodGroup> ();
			AGs[2].setup(10, 15, 0.2f, 100, 2, 35, 1.2f, 15, 45, false, false, AGsGO[2].transform, this);
			AGs[2].setup2(90, 93, 96, 100);
			AGs[2].ag_pathStraight2 (new Vector3(-300, 0, 600), new Vector3(-100, 0, 700));
			AGs[2].ag_pathStraight2 (new Vector3(-100, 0, 700), new Vector3(100, 0, 700));
			AGs[2].ag_pathStraight2 (new Vector3(100, 0, 700), new Vector3(300, 0, 600));
			AGs[2].spawnStopper (new Vector3 (0, 0, 750));
			universalAsteriodLane[2] = AGs[2].retrievePath();
			AGs [2].delaySpawn(10);
		}
		else if(levelID == 6) {
			// Level 6 has seven helix groups centred at z 200, 400 and so on up to 1400, with path
			// size shrinking 60, 60, 50, 40, 30, 20, 10. The first stopper is 10 past its centre
			// and the others 50 past. Groups 0–2 start at once, and the rest wait 15, 20, 30 and
			// 35.
			AGs = new AsteriodGroup[7];
			AGsGO = new GameObject[7];
			universalAsteriodLane = new Transform[7][];
			AsteriodGroupSpawnCount = new int[7];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			AGsGO [0].AddComponent("AsteriodGroup");
			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			AGs[0].setup(10, 15, 0.4f, 200, 0, 2, 1, 10, 45, false, false, AGsGO[0].transform, this);
			AGs[0].setup2(100, 0, 0, 0);

			//ag_pathHelix (startCenter, pathSize, cubesInHelix, spacingBetweenCubes, travelDist)
			AGs[0].ag_pathHelix (new Vector3 (60, 0, 200), 60, 7, 3, -100);

			AGs[0].spawnStopper (new Vector3 (0, 0, 210));
			universalAsteriodLane[0] = AGs[0].retrievePath();
			AGs [0].startSpawning();

			//real
			AGsGO [1] = new GameObject("AsteriodGroup 1");
			AGsGO [1].AddComponent("AsteriodGroup");
			AGs [1] = AGsGO[1].GetComponent<AsteriodGroup> ();
			AGs[1].setup(1, 10, 0.3f, 150, 1, 50, 1.1f, 10, 45, false, true, AGsGO[1].transform, this);
			AGs[1].setup2(90, 93, 96, 100);
			AGs[1].ag_pathHelix (new Vector3 (0, 0, 400), 60, 7, 3, -300);

			AGs[1].spawnStopper (new Vector3 (0, 0, 450));
			universalAsteriodLane[1] = AGs[1].retrievePath();
			AGs [1].startSpawning();

			//real
			AGsGO [2] = new GameObject("AsteriodGroup 2");
			AGsGO [2].AddComponent("AsteriodGroup");
			AGs [2] = AGsGO[2].GetComponent<AsteriodGroup> ();
			AGs[2].setup(1, 10, 0.2f, 200, 2, 50, 2.2f, 10, 45, false, false, AGsGO[2].transform, this);
			AGs[2].setup2(90, 93, 96, 100);

			AGs[2].ag_pathHelix (new Vector3 (100, 0, 600), 50, 7, 3, -200);
			AGs[2].spawnStopper (new Vector3 (0, 0, 650));
			universalAsteriodLane[2] = AGs[2].retrievePath();
			AGs [2].startSpawning();

			//real but not sure why it needed to be so far off
			AGsGO [3] = new GameObject("AsteriodGroup 3");
			AGsGO [3].AddComponent("AsteriodGroup");
			AGs [3] = AGsGO[3].GetComponent<AsteriodGroup> ();
			AGs[3].setup(1, 5, 0.2f, 300, 3, 50, 3, 10, 40, false, false, AGsGO[3].transform, this);
			AGs[3].setup2(70, 80, 90, 100);

			AGs[3].ag_pathHelix (new Vector3 (0, 0, 800), 40, 7, 3, -200);

			AGs[3].spawnStopper (new Vector3 (0, 0, 850));
			universalAsteriodLane[3] = AGs[3].retrievePath();
			AGs [3].delaySpawn(15);

			//real
			AGsGO [4] = new GameObject("AsteriodGroup 4");
			AGsGO [4].AddComponent("AsteriodGroup");
			AGs [4] = AGsGO[4].GetComponent<AsteriodGroup> ();
			AGs[4].setup(1, 5, 0.1f, 200, 4, 50, 4, 10, 35, false, true, AGsGO[4].transform, this);
			AGs[4].setup2(50, 75, 85, 100);

			AGs[4].ag_pathHelix (new Vector3 (60, 0, 1000), 30, 7, 3, -200);
			AGs[4].spawnStopper (new Vector3 (0, 0, 1050));
			universalAsteriodLane[4] = AGs[4].retrievePath();
			AGs [4].delaySpawn(20);

			AGsGO [5] = new GameObject("AsteriodGroup 5");
			AGsGO [5].AddComponent("AsteriodGroup");
			AGs [5] = AGsGO[5].GetComponent<AsteriodGroup> ();
			AGs[5].setup(1, 5, 0.05f, 200, 5, 50, 4.5f, 10, 35, false, true, AGsGO[5].transform, this);
			AGs[5].setup2(30, 55, 80, 100);

			AGs[5].ag_pathHelix (new Vector3 (0, 0, 1200), 20, 7, 3, -200);
			AGs[5].spawnStopper (new Vector3 (0, 0, 1250));
			universalAsteriodLane[5] = AGs[5].retrievePath();
			AGs [5].delaySpawn(30);

			AGsGO [6] = new GameObject("AsteriodGroup 6");
			AGsGO [6].AddComponent("AsteriodGroup");
			AGs [6] = AGsGO[6].GetComponent<AsteriodGroup> ();
			AGs[6].setup(1, 5, 0.02f, 200, 6, 50, 5, 10, 35, false, true, AGsGO[6].transform, this);
			AGs[6].setup2(10, 40, 70, 100);

			AGs[6].ag_pathHelix (new Vector3 (20, 0, 1400), 10, 7, 3, -200);
			AGs[6].spawnStopper (new Vector3 (0, 0, 1450));
			universalAsteriodLane[6] = AGs[6].retrievePath();
			AGs [6].delaySpawn(35);
		}

		else if(levelID == 7) {
			// Level 7 has fourteen groups. The first loop configures all of them identically.
			// Groups 0–6 then get hand-placed straight paths, and groups 7–13 get vertical sweeps.
			AGs = new AsteriodGroup[14];
			AGsGO = new GameObject[14];
			universalAsteriodLane = new Transform[14][];
			AsteriodGroupSpawnCount = new int[14];

			//7 STANDARD PATH
			for (int i = 0; i < AGs.Length; i++) {
				AGsGO [i] = new GameObject("AsteriodGroup " + i);
				AGsGO [i].AddComponent("AsteriodGroup");
				AGs [i] = AGsGO[i].GetComponent<AsteriodGroup> ();
				// The same arguments go to all fourteen groups, with only the id varying as i.
				AGs[i].setup(5, 10, 0.4f, 100, i, 25, 3, 10, 25, false, false, AGsGO[i].transform, this);
				AGs[i].setup2(100, 0, 0, 0);
			}


			//7 LINEAR
			AGs[0].ag_pathStraight2 (new Vector3(-11,0,92), new Vector3(189,0,92));
			AGs[0].spawnStopper (new Vector3 (0, 0, 180));
			//
			AGs[1].ag_pathStraight2 (new Vector3(11,0,268), new Vector3(-189,0,268));
			AGs[1].spawnStopper (new Vector3 (0, 0, 360));
			//
			AGs[2].ag_pathStraight2 (new Vector3(89.94518f,0,728), new Vector3 (89.94518f,0,188));
			AGs[2].spawnStopper (new Vector3 (0, 0, 540));
			//
			AGs[3].ag_pathStraight2 (new Vector3(-89.94518f,0,898), new Vector3 (-89.94518f,0,358));
			AGs[3].spawnStopper (new Vector3 (0, 0, 720));
			//
			//BIG U
			AGs[4].ag_pathStraight2 (new Vector3(0,0,810), new Vector3(120.94518f,0,810));
			AGs[4].ag_pathStraight2 (new Vector3(120.94518f,0,800), new Vector3 (0,0,800));
			AGs[4].spawnStopper (new Vector3 (0, 0, 900));
			//
			//BIG U 2
			AGs[5].ag_pathStraight2 (new Vector3(-89.94518f,0,1080), new Vector3(-89.94518f,0,880));
			AGs[5].ag_pathStraight2 (new Vector3(-70.94518f,0,880), new Vector3 (-70.94518f,0,1080));
			AGs[5].spawnStopper (new Vector3 (0, 0, 1080));

			//BIG W
			AGs[6].ag_pathStraight2 (new Vector3(0,0,1168), new Vector3(120.94518f,0,1168));
			AGs[6].ag_pathStraight2 (new Vector3(120.94518f,0,1168), new Vector3 (0,0,1168));
			AGs[6].ag_pathStraight2 (new Vector3(89.94518f,0,1268), new Vector3 (89.94518f,0,1058));
			AGs[6].ag_pathStraight2 (new Vector3(70.94518f,0,1058), new Vector3 (70.94518f,0,1268));
			AGs[6].spawnStopper (new Vector3 (0, 0, 1260));
			//

			for(int j = 0; j < 7; j++)
			{
				// The delay (j+1)*3 gives 3 for group 0, rising by 3 per group to 21 for group 6.
				universalAsteriodLane[j] = AGs[j].retrievePath();
				AGs[j].delaySpawn((j+1) * 3);
			}

			//7 HELTIX
			int zVal = 180;
			int xVal = 270;
			for (int i = 7; i < AGs.Length; i++) {
				// Even indices 8, 10 and 12 sweep from y 100 down to -100 with the stopper at x
				// 89. Odd indices 7, 9, 11 and 13 sweep upward with the stopper at x -89.
				if (i % 2 == 0) {
					AGs [i].ag_pathStraight2 (new Vector3 (0, 100, zVal), new Vector3 (0, -100, zVal));
					AGs [i].spawnStopper (new Vector3 (89, 0, xVal));		//@ right
				} else {
					AGs [i].ag_pathStraight2 (new Vector3 (0, -100, zVal), new Vector3 (0, 100, zVal));
					AGs [i].spawnStopper (new Vector3 (-89, 0, xVal));		//@ left

				}

				// Both counters advance only after the current group's path and stopper are set,
				// so group 7 uses the initial values 180 and 270.
				xVal = xVal + 180;
				zVal = zVal + 180;

				universalAsteriodLane [i] = AGs [i].retrievePath ();
				// The delay (i-6)*3 gives 3 for group 7 up to 21 for group 13, matching groups 0–6
				// delay for delay.
				AGs [i].delaySpawn ((i - 6)*3);
			}
		}

		//MOVING BACKWARD
		//MOVING BACKWARD
		//MOVING BACKWARD
		else if(levelID == 8) {
			// Level 8 has two groups. Group 0 drops from above to z 1600 and then travels back to
			// z 400. Group 1 travels from the origin out to z 1600 and waits 15 before spawning.
			// Both stoppers sit at z 1650.
			AGs = new AsteriodGroup[2];
			AGsGO = new GameObject[2];
			universalAsteriodLane = new Transform[2][];
			AsteriodGroupSpawnCount = new int[2];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			AGsGO [0].AddComponent("AsteriodGroup");

			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			AGs[0].setup(10, 15, 0.1f, 500, 0, 15, 7, 20, 95, true, true, AGsGO[0].transform, this);
			AGs[0].setup2(100, 0, 0, 0);

			//green rapture finale - near
			AGs[0].ag_pathStraight2 (new Vector3(0, 300, 1700), new Vector3(0,0,1600));
			AGs[0].ag_pathStraight2 (new Vector3(0,0,1600), new Vector3(0,0,400));
			AGs [0].spawnStopper (new Vector3 (0, 0, 1650));

			universalAsteriodLane[0] = AGs[0].retrievePath();
			AGs [0].startSpawning();

			//Second spawner
			AGsGO [1] = new GameObject("AsteriodGroup 1");
			AGsGO [1].AddComponent("AsteriodGroup");
			AGs [1] = AGsGO[1].GetComponent<AsteriodGroup> ();
			AGs[1].setup(1, 10, 0.1f, 350, 1, 15, 8, 20, 125, true, false, AGsGO[1].transform, this);
			AGs[1].setup2(90, 93, 96, 100);

			//green rapture finale - far
			AGs[1].ag_pathStraight2 (new Vector3(0, 0, 0), new Vector3(0,0,1600));
			AGs [1].spawnStopper (new Vector3 (0, 0, 1650));

			universalAsteriodLane[1] = AGs[1].retrievePath();
			AGs [1].delaySpawn(15);
		}
		//BACKWARD, UP DOWN
		else if (levelID == 9) {
			// Level 9 has ten looped circular groups around the centre (-150, 0, 400). Group 0
			// spawns at (-750, 0, 400) and circles forward. Group 1 spawns at the centre and
			// circles reversed. Groups 2–9 are built in the loop below.
			AGs = new AsteriodGroup[10];
			AGsGO = new GameObject[10];
			universalAsteriodLane = new Transform[10][];
			AsteriodGroupSpawnCount = new int[10];

			AGsGO [0] = new GameObject("AsteriodGroup 0");
			AGsGO [0].AddComponent("AsteriodGroup");
			AGs [0] = AGsGO[0].GetComponent<AsteriodGroup> ();
			AGs[0].setup(1, 10, 0.2f, 250, 0, 20, 10, 10, 55, true, true, AGsGO[0].transform, this);
			AGs[0].setup2(100, 0, 0, 0);

			// For groups 0 and 1, makePathLooped, spawnHere and increaseScaleOvertime all run
			// before the circle path is added. The loop below likewise calls makePathLooped before
			// its circle.
			AGs[0].makePathLooped ();
			AGs[0].spawnHere (new Vector3 (-750, 0, 400));
			AGs[0].increaseScaleOvertime (15);
			AGs[0].ag_pathCircle (new Vector3 (-150, 0, 400), -300, 3);

			universalAsteriodLane[0] = AGs[0].retrievePath();
			AGs [0].startSpawning();

			AGsGO [1] = new GameObject("AsteriodGroup 1");
			AGsGO [1].AddComponent("AsteriodGroup");
			AGs [1] = AGsGO[1].GetComponent<AsteriodGroup> ();
			AGs[1].setup(1, 10, 0.2f, 250, 1, 20, 10, 10, 55, true, true, AGsGO[1].transform, this);
			AGs[1].setup2(90, 93, 96, 100);

			AGs[1].makePathLooped ();
			AGs[1].spawnHere (new Vector3 (-150, 0, 400));
			AGs[1].increaseScaleOvertime (15);
			AGs[1].ag_pathCircleReversed (new Vector3 (-150, 0, 400), -300, 3);

			universalAsteriodLane[1] = AGs[1].retrievePath();
			AGs [1].startSpawning();

			for (int i = 2; i < AGs.Length; i++) {
				AGsGO [i] = new GameObject ("AsteriodGroup " + i);
				// The position is set before the component is added and before setup receives this
				// transform, so the group's parent already sits at the circle centre.
				AGsGO [i].transform.position = new Vector3 (-150, 0, 400);
				AGsGO [i].AddComponent ("AsteriodGroup");
				AGs [i] = AGsGO [i].GetComponent<AsteriodGroup> ();

				//minScaling, maxScaling, spawnDelay, maxNumParts,     idNum,				
				//distance, travelRate, rangeMod, probabilityRange, changeOnlyFirst, chainAG, tempTrans, tempMeteorManager
				AGs [i].setup (1+i, 10+i, 0.5f, 50, i, 10, 3, 20, 55, true, true, AGsGO [i].transform, this);
				AGs [i].setup2 (30, 50, 90, 100);
				AGs [i].makePathLooped ();

				// Even groups 2, 4, 6 and 8 circle reversed and odd groups 3, 5, 7 and 9 circle
				// forward, so neighbouring groups turn opposite ways.
				if (i % 2 == 0)
					AGs [i].ag_pathCircleReversed (new Vector3 (-150, 0, 400), -300, 3);
				else
					AGs [i].ag_pathCircle (new Vector3 (-150, 0, 400), -300, 3);
				
				universalAsteriodLane [i] = AGs [i].retrievePath ();

				// The random rotation is applied after setup and after the lane is stored, giving
				// each of groups 2–9 a different orientation of its GameObject.
				AGsGO [i].transform.rotation = Random.rotation;
				// The delay i*20 gives 40 for group 2, rising by 20 per group to 180 for group 9.
				// Groups 0 and 1 start immediately.
				AGs [i].delaySpawn (i*20);
			}
		}
	}

}
