/*
 * Fills an array with 0 to 9 and logs it. It then shuffles the array in place eight times in a
 * row, logging after each, so each shuffle starts from the previous result.
 */
using UnityEngine;

public class shuffleTest : MonoBehaviour {

	private int[] orig = new int[10];
	/// <summary>
	/// One Random instance is shared across calls and seeded from the clock, so runs differ.
	/// </summary>
	private System.Random rnd = new System.Random();
	

	void Start () {
for(int y=0;y<orig.Length;y++)
{
orig[y] = y;
}
for(int y=0;y<orig.Length;y++)
{
Debug.Log(orig[y]);
}
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
shuffle(orig);
Debug.Log(orig[0]+" "+orig[1]+" "+orig[2]+" "+orig[3]+" "+orig[4]+" "+orig[5]+" "+orig[6]+" "+orig[7]+" "+orig[8]+" "+orig[9]);
	}

	void Update () {
	
	}
	
	/// <summary>
	/// A Fisher-Yates shuffle done in place. Walking i down from the last index, j is picked from 0
	/// to i inclusive, so an element may stay where it is. For ten items the first pick is from 0
	/// to 9 and the last from 0 to 1. Arrays of length 0 or 1 are left unchanged.
	/// </summary>
	public void shuffle(int[] original)
	{
		
		int n = original.Length;
		for(int i = n - 1; i > 0; i--)
			{ 
		    int j = rnd.Next(i + 1);
		    int temp = original[i];
		    original[i] = original[j];
		    original[j] = temp;
			}
	}
	
}
