using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuiClass : MonoBehaviour
{
	public Sprite gameOverScreen;	//gameOver panel sprite
	public Sprite victoryScreen;	//victory panel sprite
	public Sprite warningScreen;	//warning panel sprite
	Color alphaWarning;		// Set panel alpha
	private int stageNum;		// Number of the stage
	// Ranking images (C, B, A, S)
	public Image score;
	public Sprite cImage;	
	public Sprite bImage;
	public Sprite aImage;
	public Sprite sImage;
	// Collectables
	public Image collectable1;
	public Image collectable2;
	public Sprite collected1;
	public Sprite collected2;
	public int numOfCollectables;
	
	void Start() 
	{
		// Disabled the collectable images when the stage starts
		collectable1.enabled = false;
		collectable2.enabled = false;
		stageNum = SceneManager.GetActiveScene().buildIndex -2;
		
		// set alpha to 100% and disable the victory/game over panel, so they can only be shown after getting the result 
		alphaWarning = new Color(1f, 1f, 1f, 1);
		gameObject.GetComponent<Image>().enabled = false;
	}
	
	void Update() 
	{	
		//victory, gameOver & warnings panel
		// If player is victorious (reached the abduction zone)
		//Set alpha (Don't show the panel gradually)
		if (GameManager.instance.victorious == true) 
		{
			alphaWarning = new Color(1f, 1f, 1f, 1);
		       	gameObject.GetComponent<Image>().color = alphaWarning;
	
			// enable victory panel & change to victory sprite    
			gameObject.GetComponent<Image>().enabled = true;	       
			gameObject.GetComponent<Image>().sprite = victoryScreen;
			// show the score image
			score.enabled = true;
			// Show collected collectables
			// If any stage has 1 collectable
			if (GlobalManager.instance.collectables[stageNum, 0] == true) 
			{
				collectable1.sprite = collected1;
			}
			if (numOfCollectables == 2) 
			{
				collectable2.enabled = true;
				// If any stage has 2 collectables
				if (GlobalManager.instance.collectables[stageNum, 1] == true) 
				{
					collectable2.sprite = collected2;
				}
			}
			collectable1.enabled = true;
			
			// Show score picture
			if (GlobalManager.instance.levelScore[stageNum] == "C")
			{
				// Change Image to C by calling the image
				score.sprite = cImage;
			}
			else if (GlobalManager.instance.levelScore[stageNum] == "B")
			{
				// Change Image to B by calling the image 
				score.sprite = bImage;
			}
			else if (GlobalManager.instance.levelScore[stageNum] == "A")
			{
				// Change Image to A by calling the image
				score.sprite = aImage;
			}
			else if (GlobalManager.instance.levelScore[stageNum] == "S")
			{
				// Change Image to S by calling the image
				score.sprite = sImage;
			}
		}
		
		// If avatar got caught, don't gradually show image, show gameOver panel and set alpha to 100%
		if (GameManager.instance.getCaught == true) 
		{
			gameObject.GetComponent<Image>().enabled = true;
			alphaWarning = new Color(1f, 1f, 1f, 1f);
			gameObject.GetComponent<Image>().sprite = gameOverScreen;
			gameObject.GetComponent<Image>().color = alphaWarning;
		} 
			
		//if caught false AND victorius false show warning panel and make it fade in
		else if ((GameManager.instance.getCaught == false)  && (GameManager.instance.victorious == false))
		{
			//show warning panel & set to cloud sprite to warning panel
			gameObject.GetComponent<Image>().enabled = true;
			gameObject.GetComponent<Image>().sprite = warningScreen;
					
			// During the first 5 seconds after detection, call LERP to make it gradually appear
			if(GameManager.instance.detectedTimer >= 0 && GameManager.instance.detectedTimer < 5) 
			{
				alphaWarning = Color.Lerp(new Color(1f, 1f, 1f, 0), new Color(1f, 1f, 1f, 1), GameManager.instance.detectedTimer/5);	
				gameObject.GetComponent<Image>().color = alphaWarning;
			}
	 	}
	}
}
