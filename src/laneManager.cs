/*
 * Holds the node arrays of the outer, mid and inner lanes that ships follow. collectNodes fills an
 * array from a parent's children in hierarchy order.
 */
using UnityEngine;

public class laneManager : MonoBehaviour {

	public Transform outerLaneParent;
	public Transform midLaneParent;
	public Transform innerLaneParent;
	
	public Transform[] outerLaneNodes;
	public Transform[] midLaneNodes;
	public Transform[] innerLaneNodes;
	
	/// <summary>
	/// The array must already have at least as many slots as the parent has children; it is filled
	/// in place, not reallocated.
	/// </summary>
	public void collectNodes(Transform laneParent,Transform[] laneNodes){
		int index=0;
		
		foreach(Transform node in laneParent){
			laneNodes[index] = node;
			index++;
		}
	}
}
