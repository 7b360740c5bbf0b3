using UnityEngine;
using UnityEngine.UI;

public class RankImageClass : MonoBehaviour
{
	public Sprite cImage;
	public Sprite bImage;
	public Sprite aImage;
	public Sprite sImage;
	// Index of the stage in the level scores
	public int stageNum;
	
	void Start()
	{
		// Change image when stage begins
		Image image = gameObject.GetComponent<Image>();
		
		if (GlobalManager.instance.levelScore[stageNum] == "U")
		{
			// Disable the image when "U"
			image.enabled = false;
		}
		else if (GlobalManager.instance.levelScore[stageNum] == "C")
		{
			// Change Image to C
			image.sprite = cImage;
		}
		else if (GlobalManager.instance.levelScore[stageNum] == "B")
		{
			// Change Image to B
			image.sprite = bImage;
		}
		else if (GlobalManager.instance.levelScore[stageNum] == "A")
		{
			// Change Image to A
			image.sprite = aImage;
		}
		else if (GlobalManager.instance.levelScore[stageNum] == "S")
		{
			// Change Image to S
			image.sprite = sImage;
		}
	}
}
