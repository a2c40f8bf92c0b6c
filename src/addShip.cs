/*
 * Pressing H posts a form with the username and ship fields to addShipURL. A coroutine then waits
 * for the reply and logs either the response text or the error.
 */
using UnityEngine;
using System.Collections;

public class addShip : MonoBehaviour {

public string addShipURL = "http://ships.example/addShip.php";
string username = "TestCaptain";
string ship = "A new Ship";

	void Update () {
    	if(Input.GetKeyDown("h")) {
       		WWWForm form = new WWWForm();
       		form.AddField("username",username);
    		form.AddField("ship",ship);
    		WWW www = new WWW(addShipURL,form);
       		
       		StartCoroutine(addShipToDB(www));
		}
	}
	
    /// <summary>
    /// Yielding the WWW suspends this coroutine until the request finishes, and a null error is
    /// treated as success.
    /// </summary>
    public IEnumerator addShipToDB(WWW www) {
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
    	    Debug.Log("WWW Ok!: " + www.text);
			
		} else {
			Debug.Log("WWW Error: " + www.error);
		}    
	}
}
