using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;


	//// Level State ////

	public bool isPaused;
	public bool victorious;
	public bool getCaught;
	public bool introduction = true;
	public bool inDialog;
	public bool firstPush;
	public float detectedTimer;
	//Where the camera looks during the introduction (x, z)
	public Vector2 introPos;


	//// Throwing ////

	public bool objThrown;
	public bool allNPCAlert;
	public Vector3 itemDestination;
	public List<Vector3> itemPath = new List<Vector3>();


	//// Item Bar (8 = nothing here) ////

	public int item1Pic = 8;
	public int item2Pic = 8;
	public int item3Pic = 8;


	//// Pushing ////

	//The crate in front of the player
	public GameObject itemToMove;


	//// Unity Functions ////

	public static GameManager instance
	{
		get
		{
			if (Instance == null)
			{
				Instance = FindObjectOfType<GameManager>();

				if (Instance == null)
				{
					GameObject containerObj = new GameObject("GameManager");
					Instance = containerObj.AddComponent<GameManager>();
				}
			}

			return Instance;
		}
	}

	void Update()
	{
		//Hand the crate one tile in front of the player (on x or z) on to Movement
		itemToMove = null;
		if (Movement.instance == null)
			return;

		Transform player = Movement.instance.transform;
		foreach (GameObject crate in GameObject.FindGameObjectsWithTag("MoveableObj"))
		{
			Vector3 offset = crate.transform.position - player.position;
			offset.y = 0;
			float ahead = Vector3.Dot(offset, player.forward);
			float aside = (offset - player.forward * ahead).magnitude;

			if (ahead > 0 && ahead <= 1.05f && aside < 0.5f)
			{
				itemToMove = crate;
				firstPush = true;
				break;
			}
		}
	}
}
