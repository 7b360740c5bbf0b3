using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

//place indicator above the tracked objects, with an on screen and an off screen sprite
public class Indicator : MonoBehaviour 
{
	public Image OnScreenSprite;
	public Image OffScreenSprite;
	//list of objects the indicator points at
	public List<GameObject> objects;
	
	//at runtime, place indicators
	void Update() 
	{	
		PlaceIndicators();		
	}
	
	//place indicator above head
	void PlaceIndicators() 
	{
		foreach (GameObject item in objects) 
		{
			//get the pos of indicator item by converting it to a screen point
			Vector3 screenPos = Camera.main.WorldToScreenPoint(new Vector3(item.transform.position.x, item.transform.position.y+2.1f, item.transform.position.z));
			//if indicator is in screen, set it as on screen sprite arrow at new indicator position
			if(screenPos.z > 0 && screenPos.x < Screen.width && screenPos.x > 0 && screenPos.y < Screen.height && screenPos.y > 0)
			{
				OnScreenSprite.enabled = true;
				OnScreenSprite.transform.position = screenPos;
				OffScreenSprite.enabled = false;
			}
			//otherwise call indicator function on offscreen to force indicator in screen + set it as offscreen arrow sprite
			else 
			{
				PlaceOffscreen(screenPos);
				OnScreenSprite.enabled = false;
				OffScreenSprite.enabled = true;
			}
		}
	}		

	//if the object is off screen, place indicator back inside the screen
	void PlaceOffscreen(Vector3 screenpos) 
	{
		//initial pos of sprite
		float x = screenpos.x;
		float y = screenpos.y;				
		//offset margin
		float margin = 10f;
		
		if(screenpos.z < 0) 
		{
			//invert screenpos if it is negative
			screenpos = -screenpos;	
			x = screenpos.x;
			y = screenpos.y;
		}		
		//if sprite is outside screen, move sprite back inside screen with a small edge
		if(screenpos.x > Screen.width) 
		{
			x = Screen.width - margin;		
		}
		if(screenpos.x < 0) 
		{
			x = margin;		
		}		
		if(screenpos.y > Screen.height) 
		{
            y = Screen.height - margin;        
        }
		if(screenpos.y < 0) 
		{
            y = margin;
        }	
		//use new x and y value of sprite to place it on offscreenSprite pos in screen
		OffScreenSprite.transform.position = new Vector3(x, y, 0);	
	}
}
