using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
	public float fadeTimer;		// Time for every image
	
	void Update() 
	{
		// Change to the next screen after 6 seconds
		fadeTimer += Time.deltaTime;
		if (fadeTimer > 6) 
		{
			SceneManager.LoadScene (1);
		}
	}
}
