using UnityEngine;

public class BGMClass : MonoBehaviour
{
	public static BGMClass Instance;

	//// Volume ////

	public float curSfxVolume = 1f;


	//// Unity Functions ////

	public static BGMClass instance
	{
		get
		{
			if (Instance == null)
			{
				Instance = FindObjectOfType<BGMClass>();

				if (Instance == null)
				{
					GameObject containerObj = new GameObject("BGMClass");
					Instance = containerObj.AddComponent<BGMClass>();
				}
			}

			return Instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		if (Instance == null)
			Instance = this;
		else
			Destroy(gameObject);
	}
}
