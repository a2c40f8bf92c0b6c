/*
 * Cycles through gameCameras on Jump, turning off the current camera and turning on the next, and
 * wrapping to index 0 after the last.
 */
using UnityEngine;

public class cameraManager : MonoBehaviour {

	public GameObject[] gameCameras;
    public int currentActiveCam = 0;

	/// <summary>
	/// Example with 3 cameras: from current 1, i=1 turns camera 1 off, then i=2 turns camera 2 on
	/// and stores 2. From current 2, i=2 turns it off and, since it is last, camera 0 is turned on
	/// and stored.
	/// </summary>
	public void switchCamera()
	{
		int arrayLength = gameCameras.Length;
        for (int i = currentActiveCam; i < arrayLength; i++)
		{
			if(i != currentActiveCam)
			{
                gameCameras[i].SetActiveRecursively(true);
                currentActiveCam = i;
				break;
			}
            else
            {
                gameCameras[i].SetActiveRecursively(false);
            }

            if (i == (arrayLength - 1))
            {
                currentActiveCam = 0;
                gameCameras[0].SetActiveRecursively(true);
                break;
            }
		}
	}
	
    void Update()
    {
        //This is mostly for debugging (from FPSController)
        ///////////////////////////////////////////////////////////////////////
        // Only if the Jump button was pressed and was only pressed this frame
        if (Input.GetButtonDown("Jump"))
            switchCamera();
        ///////////////////////////////////////////////////////////////////////
    }
}
