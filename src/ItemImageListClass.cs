/*
 * Each frame copies the three item-bar slot numbers from GameManager onto three UI images, hiding
 * a slot whose number is 8 and otherwise showing the sprite at that index in imageList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemImageListClass : MonoBehaviour
{
	public Image item1Image;
	public Image item2Image;
	public Image item3Image;
	public List<Sprite> imageList = new List<Sprite>();	//item image sprites
	
	//update item bar
	void Update() 
	{
		//Nothing in itembar
		if (GameManager.instance.item1Pic == 8) {	//pic8 is nothingHere sprite
			item1Image.enabled = false;
		} else {
			item1Image.enabled = true;	
			// Any value other than 8 indexes imageList directly, so a value of 3 needs at least
			// four sprites in the list.
			item1Image.sprite = imageList[GameManager.instance.item1Pic];	
		}
		if (GameManager.instance.item2Pic == 8) {
			item2Image.enabled = false;
		} else {
			item2Image.enabled = true;
			item2Image.sprite = imageList[GameManager.instance.item2Pic];
		}
		if (GameManager.instance.item3Pic == 8) {
			item3Image.enabled = false;
		} else {
			item3Image.enabled = true;
			item3Image.sprite = imageList[GameManager.instance.item3Pic];
		}
	}
}
