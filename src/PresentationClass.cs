using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PresentationClass : MonoBehaviour
{
	public Sprite slide1;			// First sprite change to
	public Sprite slide2;			// Second sprit change to
	private int i;
	
	void Start() 
	{
		i = 1;
	}
	
	void Update() 
	{
		// Presentation ends when the player hits space or the left mouse button
		if ((Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))) 
		{
	   	   	if (i == 1) 
		    {
          		i++;
          		gameObject.GetComponent<Image>().sprite = slide2;
        	} 
		 	else if (i == 2) {
				SceneManager.LoadScene(11);
			}
       	}
		// Change the presentation to the previous slide when the player hits backspace or the right mouse button
		if ((Input.GetKeyDown(KeyCode.Backspace) || Input.GetMouseButtonDown(1))) 
		{
        	if (i == 2) 
			{
          		i--;
          		gameObject.GetComponent<Image>().sprite = slide1;
        	}
		}
	}
}
