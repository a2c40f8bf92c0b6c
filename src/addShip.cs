using UnityEngine;
using System.Collections;

public class addShip : MonoBehaviour {

public string addShipURL = "http://ships.example/addShip.php";
string username1 = "TestCaptain";
string ship1 = "A new Ship";

	void Update () {
    	if(Input.GetKeyDown("h")) {
       		WWWForm form = new WWWForm();
       		form.AddField("username",username1);
    		form.AddField("ship",ship1);
    		WWW www = new WWW(addShipURL,form);
       		
       		StartCoroutine(addShipToDB(www));
		}
	}
	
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
