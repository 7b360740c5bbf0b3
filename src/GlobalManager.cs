/*
 * A singleton that lives across scene loads and holds per-level score strings, a 10x2 collectables
 * grid and the control type. The lowercase instance property finds or creates the object on first
 * use. Awake keeps the first copy and destroys later ones.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour
{
    public static GlobalManager Instance;


	//// Level/Score-related Variables ////

	public string[] levelScore;


	//// Collectable-related Variables ////

	public bool[,] collectables;


	

	//// Control Type-related Variables ////
	
	//0 = Click & Click
	//1 = Slingshot
	public int controlType = 1;


		
	//// Unity Functions ////
	
	public static GlobalManager instance
	{
		get
		{
			if (Instance == null)
			{
				Instance = FindObjectOfType<GlobalManager>();
			
				if (Instance == null)
				{
					GameObject containerObj = new GameObject("GlobalManager");
					Instance = containerObj.AddComponent<GlobalManager>();
				}
			}
		
			return Instance; 
		}
	}
	
	void Awake () 
	{
		DontDestroyOnLoad(gameObject);
	
		// The first GlobalManager to wake becomes the instance; any later one destroys its own
		// GameObject.
		if (Instance == null)
			Instance = this; 
			else
			Destroy(gameObject);	


		//Level Stuff - 
		collectables = new bool[10,2];
		
		// Awake replaces both arrays, so any values written to them before Awake are lost.
		levelScore = new string[15] {"U", "U", "U", "U", "U", "U", "U", "U", "U", "U", "U", "U", "U", "U", "U"};
	}
}
