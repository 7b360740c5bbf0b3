using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	//// Sounds ////

	public AudioSource abducted;
	public AudioSource humanAlert;
	public AudioSource dialog;
	public AudioSource push;


	//// Unity Functions ////

	public static AudioManager instance
	{
		get
		{
			if (Instance == null)
			{
				Instance = FindObjectOfType<AudioManager>();

				if (Instance == null)
				{
					GameObject containerObj = new GameObject("AudioManager");
					Instance = containerObj.AddComponent<AudioManager>();
				}
			}

			return Instance;
		}
	}

	void Awake()
	{
		//Sounds that the scene leaves unset get a source of their own
		if (abducted == null) abducted = gameObject.AddComponent<AudioSource>();
		if (humanAlert == null) humanAlert = gameObject.AddComponent<AudioSource>();
		if (dialog == null) dialog = gameObject.AddComponent<AudioSource>();
		if (push == null) push = gameObject.AddComponent<AudioSource>();
	}


	//// Playing ////

	public void Abducted()
	{
		abducted.Play();
	}

	public void AlertHuman()
	{
		humanAlert.Play();
	}

	public void Dialog()
	{
		dialog.Play();
	}

	//Called every frame while a crate is selected: start only when not already playing
	public void Push()
	{
		if (!push.isPlaying)
			push.Play();
	}
}
