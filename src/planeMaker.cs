/*
 * Draws debug lines between the cubes every frame. It can also sort four node positions into
 * corner slots by x and y, logging the positions before and after.
 */
using UnityEngine;

public class planeMaker : MonoBehaviour {
	
	public Transform cubeTiny;
	public Transform[] cubes = new Transform[4];
	
	void Start () {
		
	}
	
	void Update () {
		// Redraws every frame, since Debug.DrawLine lines last only one frame.
		drawLineToAll(cubes);
	}
	
	public void arrangeNodes(Transform[] nodes)
	{
		// Needs at least four nodes.
		Debug.Log("Un-arrange Node 0: "+nodes[0].position+" "+nodes[0].name);
		Debug.Log("Un-arrange Node 1: "+nodes[1].position+" "+nodes[1].name);
		Debug.Log("Un-arrange Node 2: "+nodes[2].position+" "+nodes[2].name);
		Debug.Log("Un-arrange Node 3: "+nodes[3].position+" "+nodes[3].name);
		
		
		// Each slot is seeded so that its test can pass. Slot 0 seeks the lowest x and y, slot 1
		// the highest x and lowest y, slot 2 the lowest x and highest y, and slot 3 the highest x
		// and y.
		Vector3[] arrangedNodes = new Vector3[4];
		
		arrangedNodes [0] = new Vector3 (999, 999, 999);
		arrangedNodes [1] = new Vector3 (0, 999, 999);
		arrangedNodes [2] = new Vector3 (999, 0, 999);
		arrangedNodes [3] = new Vector3 (0, 0, 999);
		
		
		// Only outer passes 0 to 3 act, one per slot, and each scans every node. A node replaces
		// the slot only when it beats or ties it on both axes, so node order matters. For nodes
		// (0,0), (1,0), (0,1), (1,1), the slots end as (0,0), (1,0), (0,1), (1,1).
		for (int i=0; i<nodes.Length; i++)
		{
			for (int j=0; j<nodes.Length; j++)
			{
				
				if(i==0)
				{
					if (nodes [j].position.x <= arrangedNodes [0].x)
					{
						if (nodes [j].position.y <= arrangedNodes [0].y)
						{
							arrangedNodes [0] = nodes [j].position;
						}					
					}
				}
				
				else if(i==1)
				{
					// Slots 1 and 3 start at x 0, so a node with negative x never fills them.
					if (nodes [j].position.x >= arrangedNodes [1].x)
					{
						if (nodes [j].position.y <= arrangedNodes [1].y)
						{
							arrangedNodes [1] = nodes [j].position;
						}					
					}
				}
				
				else if(i==2)
				{
					if (nodes [j].position.x <= arrangedNodes [2].x)
					{
						if (nodes [j].position.y >= arrangedNodes [2].y)
						{
							arrangedNodes [2] = nodes [j].position;
						}					
					}
				}
				
				
				
				else if(i==3)
				{
					if (nodes [j].position.x >= arrangedNodes [3].x)
					{
						if (nodes [j].position.y >= arrangedNodes [3].y)
						{
							arrangedNodes [3] = nodes [j].position;
						}					
					}
				}
				
				
				
				
				
				
				
			}
			
		}
		
		Debug.Log("Arrange Node 0: " + arrangedNodes [0]);
		Debug.Log("Arrange Node 1: " + arrangedNodes [1]);
		Debug.Log("Arrange Node 2: " + arrangedNodes [2]);
		Debug.Log("Arrange Node 3: " + arrangedNodes [3]);
		
	}
	
	public void drawLineToAll(Transform[] nodes)
	{
		for (int i=0; i<nodes.Length; i++)
		{
			for (int j=0; j<nodes.Length; j++)
			{
				// Visits every ordered pair, including each node with itself, so four cubes make
				// 16 calls.
				Debug.DrawLine(nodes [i].position, nodes [j].position, Color.green);
			}
		}
	}
}
