using UnityEngine;

public class AbductionPointClass : MonoBehaviour {
    //Needs a parent object of all of the possible abduction points and their containing colliders.
    public GameObject[] abductionPoints;

    //Index of the abduction point currently in use
    private int abductionID;

    //This is the abduction point (and its required area) that need to be used once the level starts - has to be manually set within the editor at the start of each level.
    public GameObject abductionPointActual;

    // Use this for initialization
    void Start () {
        abductionID = 0;
	}
	
	// Update is called once per frame
	void Update () {
        //If joystick button 4 or 5, or the Q key is pressed, the ship token moves to a new position within the scene
	    if (Input.GetKeyDown(KeyCode.JoystickButton4) || Input.GetKeyDown(KeyCode.JoystickButton5) || Input.GetKeyDown(KeyCode.Q))
	    {
            ChangeAbductionPoint();
	    }
	}

    //Function will only run if another abduction point is specifically called - won't run on its own.
    public void ChangeAbductionPoint()
    {
        if (abductionID < abductionPoints.Length - 1)
        {
            if (abductionPointActual.transform.position == abductionPoints[abductionID].transform.position)
            {
                abductionPointActual.transform.position = abductionPoints[++abductionID].transform.position;
            }
        }
        else
        {
            abductionID = 0;
            abductionPointActual.transform.position = abductionPoints[abductionID].transform.position;
        }
    }
}
