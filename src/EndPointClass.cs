using UnityEngine;

public class EndPointClass : MonoBehaviour {
    //Target Object (moves to the goal position)
    public GameObject player;

    //If the goal has been reached, come to a halt
	void OnTriggerEnter (Collider col) 
    {
        if (col.gameObject == player)
        {
            GameManager.instance.victorious = true;
        }
	}
}
