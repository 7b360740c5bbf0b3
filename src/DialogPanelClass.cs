using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogPanelClass : MonoBehaviour
{
	public Animator dialogAnim;		// Panel in & out animation
	public Text dialogBox;			// Panel's text display
	public int dialogNo;			// Number of dialog being displayed
	public float timer;				// Timer used for certain dialogs
	public bool pushDialog;			// Make pushing dialog
	public bool dialogEnd;			// Make dialog end when hovering over note with dialog

	// Index 0: Tutorial level 1; Index 1: Tutorial level 2; Index 2: Tutorial level 3;
	// Index 3: Tutorial level 4; Index 4: Tutorial level 5; Index 5: Tutorial level 6;
	// Index 6: Real Level 1; Index 7: Real Level 2; Index 8: Real Level 3;
	// Index 9: Real Level 4

	//dialog used throughout the game
	public string[][] dialog = new string[][] {
	// Index 0: Tutorial level 1 dialog
	new string[] {"Welcome to your first "
						+ "mission on Earth, Cadet.\nTry taking a step forward. "
						+ "\n\n[Press W or D to move forward]", 
				"Now on to business.\n\n[Controls can be changed"
						+ " in the Options Menu]",
				"See that guard in the room ahead?"
						+ "\n\n[Press E to continue]",
				"Wait for him to look away so that you can sneak past undetected.\n\n[Press E to continue]",
				"Your destination is just down the corridor after this room.\n"
						+ "Now move!.\n\n[Press E to continue]"},
	// Index 1: Tutorial level 2 dialog
	new string[] {"Look Cadet, your first target for abduction is "
						+ "just up ahead.\nNow move!.\n\n[Press E to continue]",
				"Push the crate into the target’s path so that he walks into the Abduction Zone.\n\n[Press E to continue]",
				"Remember to stay out of sight. Once you get caught, it’s all "
						+ "over. Good Luck Cadet!\n\n[Press E to continue]",
				"Pushing objects into the target’s path will alter the "
						+ "path that they take to reach their destination"},
	// Index 2: Tutorial level 3 dialog
	new string[] {"Good job on your first abduction Cadet. Now for your next target.\n\n[Press E to continue]",
				"The target isn’t alone anymore so be careful to not get spotted.\n\n[Press E to continue]",
				"Pull small objects by standing next to them and move while holding SPACE.\n\n[Press E to continue]",
				"Now commence your mission Cadet.\n\n[Press E to continue]"},
	// Index 3: Tutorial level 4 dialog
	new string[] {"Nicely done Cadet. Keep this up and you’ll be promoted in no time.\n\n[Press E to continue]",
				"The next target is accompanied by a patrolling co-worker. Be careful.\n\n[Press E to continue]"},
	// Index 4: Tutorial level 5 dialog
	new string[] {"Good job Cadet. Looks like you’ve reached the main laboratory of the building.\n\n[Press E to continue]",
				"Dr. Puer Chia is the man overseeing this Tea Laboratory and he is our final target here.\n\n[Press E to continue]",
				"Utilize what you have learnt up till now to carry out the mission. Best of luck Cadet!\n\n[Press E to continue]"},
	// Index 5: Tutorial level 6 dialog
	new string[] {"Awesome job with Puer Cadet! Now we’re in the Great Earl Bank for our next target."
						+"\n\n[Press E to continue]",
				"Distract that guard so you can sneak past. Maybe if you throw something...\n\n[Press E to continue]",
				"Green glowing objects are throwables which you can throw to distract others. They will go to your itembar and you can select them with 1, 2 or 3."},
	// Index 6: Real level 1 dialog
	new string[] {"Distract the patrolling enemy by throwing an object and then sneak past them.\n\n[Press E to continue]"},
	// Index 7: Real level 2 dialog
	new string[] {"Good job. Your next target is just uphead.\n\n[Press E to continue]",
				"Extra Abduction Zones can be toggled by pressing Q but only 1 can be active at any time.\n\n[Press E to continue]",
				"Now go abduct your target Cadet.\n\n[Press E to continue]"},
	// Index 8: Real level 3 dialog
	new string[] {"You up for a challenge Cadet?\n\n[Press E to continue]",
				"Abduct your next target but beware of the patrolling human.\n\n[Press E to continue]"},
	// Index 9: Real level 4 dialog
	new string[] {"Looks like you found your way to the core vault. Booker Teh should be here soon...\n\n[Press E to continue]",
				"There he is! He is incharge of his company’s finances and is our final target here.\n\n[Press E to continue]",
				"Draw from your past experiences and abduct him cadet. Good Luck!\n\n[Press E to continue]"}
	};
 
	void Start() 
	{	
		GameManager.instance.firstPush = false;
		GameManager.instance.inDialog = true;
		dialogNo = 0;
		changeDialog(dialogNo);
		AudioManager.instance.Dialog ();
		// Set timer to 0 and change dialogBox to show the first sentence of the first dialog
		timer = 0;
		dialogBox.text = dialog[SceneManager.GetActiveScene().buildIndex - 2][0];
	}
	
	void Update () 
	{
		// Level Specific Dialog Logic
		// Tutorial 1
		if (SceneManager.GetActiveScene().buildIndex == 2) 
		{
			// Dialog Box function (Push W, Push E); If the dialog is not at the last few lines do the dialog code here
			// set inDialog(pause the game) - off; If dialog is not on 2, 3, (If dialog is on 1: If the player starts moving with WD continue dialog)
			if (dialogNo < 2) 
			{
				// In tutorial level 1, disable inDialog
				GameManager.instance.inDialog = false;
				// When the player presses the joystick button, or WD while dialogNo == 0, change dialogNo to 1 and change dialogBox to show the 2th sentence of the 1th dialog
				if (Input.GetKeyDown(KeyCode.JoystickButton0) || (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.D)) && dialogNo == 0) {
					dialogNo = 1;
					dialogBox.text = dialog[0][1];
				} 
				else if (dialogNo == 1) {
					timer += Time.deltaTime;
					GameManager.instance.inDialog = true;
					// Wait 2 secs (Gives the player time to look at the screen & control pop up) & then dialogNo to 2
					// Change dialogBox to show the 3th sentence of the 1th dialog
					if (dialogNo == 1 && timer > 2f) {
						dialogNo = 2;
						dialogBox.text = dialog[0][2];
					}
				}
			} 
			else 
		   	{
				// When the player presses E during the dialog, dialogNo++ and change the dialogBox by calling the function changeDialog()
		   		if ((Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E)) && GameManager.instance.inDialog == true) 
				{
		     		dialogNo++;
		     		if (dialogNo < dialog[SceneManager.GetActiveScene().buildIndex - 2].Length) {
		       			changeDialog(dialogNo);
		     		}
		   		}
		   		// Otherwise, once dialogNo >= dialog.Length, end dialog 		
		   		else if (dialogNo >= dialog[SceneManager.GetActiveScene().buildIndex - 2].Length) {
		      		StartCoroutine("StopIntro", new Vector2(4f, 6f));
		   		}
		 	}
		// Set avatar(player) position when dialogue says what will be there
		if (dialogNo == 2) {
		  	GameManager.instance.introPos = new Vector2(8, -10);
		} else if (dialogNo == 4) {
		   	GameManager.instance.introPos = new Vector2(-3, -5);
		}
		} 
		// Tutorial 1 end 
		// Tutorial 2 & Tutorial 6
		else if (SceneManager.GetActiveScene().buildIndex == 3 || SceneManager.GetActiveScene().buildIndex == 7) 
		{
			// When the player presses E and the dialogNo < Dialog.Length -2, dialogNo++ and change the dialogBox by calling the function changeDialog()
			if ((Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E)) && dialogNo < dialog[SceneManager.GetActiveScene().buildIndex - 2].Length - 2) 
			{
				dialogNo++;
				changeDialog(dialogNo);
			}	
			// Once dialogNo reaches Dialog.Length - 2, end dialog
			else if ((Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E)) && dialogNo == dialog[SceneManager.GetActiveScene().buildIndex - 2].Length - 2) 
			{
		    	StartCoroutine("StopIntro", new Vector2(5f, 3f));
			}
			// If GM pushFirst is true and the CurIntroText is the dialog for pushing,
			// start the coroutine that makes it appear and show that line of dialog
			else if (GameManager.instance.firstPush == true && dialogNo == dialog[SceneManager.GetActiveScene().buildIndex - 2].Length - 2) 
			{
				dialogNo ++;
				StartCoroutine("BoxDialog");
			}
			// Set avatar(player) position when dialogue says what will be there
			if (SceneManager.GetActiveScene().buildIndex == 3) {
				 if (dialogNo == 0) {
					GameManager.instance.introPos = new Vector2(2,-5);
				} else if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(1,6);
				} 
			} else if (SceneManager.GetActiveScene().buildIndex == 7) {
				if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(-2, 1);
				} else if (dialogNo == 2) {
					GameManager.instance.introPos = new Vector2(-1, 10);
				}
			}
		}
		// level 4 - 6, 8 - 11
		else
		{
			// Set avatar(player) position when dialogue says what will be there
			 if (SceneManager.GetActiveScene().buildIndex == 4) {
				 if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(2,0);
				}
			} else if (SceneManager.GetActiveScene().buildIndex == 5) {
				 if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(5,-2);
				}
			} else if (SceneManager.GetActiveScene().buildIndex == 6) {
				if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(16,-3);
				}
			} else if (SceneManager.GetActiveScene().buildIndex == 8) {
				GameManager.instance.introPos = new Vector2(-5,1);
				
			} else if (SceneManager.GetActiveScene().buildIndex == 9) {
				if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(1,1);
				} 
			} else if (SceneManager.GetActiveScene().buildIndex == 10) {
				if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(0,5);
				} 
			} else if (SceneManager.GetActiveScene().buildIndex == 11) {
				if (dialogNo == 1) {
					GameManager.instance.introPos = new Vector2(12,-2);
				} 
			}
			// When the player presses E during the dialog, dialogNo++ and change the dialogBox by calling the function changeDialog()
			if ((Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.E)) && GameManager.instance.inDialog == true) 
			{
		    	dialogNo++;
		     	if (dialogNo < dialog[SceneManager.GetActiveScene().buildIndex - 2].Length) 
				{
		       		changeDialog(dialogNo);
		     	}
		  	}
		  	// Otherwise, once dialogNo >= dialog.Length, end dialog
		  	else if (dialogNo >= dialog[SceneManager.GetActiveScene().buildIndex - 2].Length) 
			{
		  		if (SceneManager.GetActiveScene().buildIndex == 4) 
				{
		  			StartCoroutine("StopIntro", new Vector2(4f, -9f));
		   		} 
				else if (SceneManager.GetActiveScene().buildIndex == 5) 
				{
		   			StartCoroutine("StopIntro", new Vector2(-4f, -2f));
		  		} 
				else if (SceneManager.GetActiveScene().buildIndex == 6) 
				{
		    		StartCoroutine("StopIntro", new Vector2(-7f, -10f));
		   	 	} 
				else if (SceneManager.GetActiveScene().buildIndex == 8) 
				{
		   			StartCoroutine("StopIntro", new Vector2(2f, 3f));
		  		} 
				else if (SceneManager.GetActiveScene().buildIndex == 9) 
				{
		    		StartCoroutine("StopIntro", new Vector2(8, -1));
		   		} 
				else if (SceneManager.GetActiveScene().buildIndex == 10) 
				{
		   			StartCoroutine("StopIntro", new Vector2(1, -11));
		  		} 
				else if (SceneManager.GetActiveScene().buildIndex == 11) 
				{
		    		StartCoroutine("StopIntro", new Vector2(-12, -2));
		   	 	} 
		  	}
		}
	}
	
	// Coroutine StopIntro
	// Input: Avatar position
	// Sets avatar pos, plays off animation for dialog box, stop this coroutine call
	IEnumerator StopIntro(Vector2 pos) 
	{
		GameManager.instance.introPos = pos;
		yield return new WaitForSeconds(1f);
		dialogAnim.Play("DialogPanelOut");		
		GameManager.instance.inDialog = false;	
		GameManager.instance.introduction = false;
		StopCoroutine("StopIntro");
	}
	
	// Coroutine BoxDialog
	// Play on animation of the dialog box, call the function changeDialog(), wait 7 sec, play off animation
	IEnumerator BoxDialog() 
	{
			dialogAnim.Play("DialogPanelIn");		
		 	changeDialog(dialogNo);
		 	yield return new WaitForSeconds(7);	
			dialogAnim.Play("DialogPanelOut");
	}

	// Function changeDialog()
	// Input: a number for selecting the sentences in the dialog array
	// Changes dialogBox.text to show a sentence from the dialog array
	public void changeDialog(int num) 
	{
	  dialogBox.text = dialog[SceneManager.GetActiveScene().buildIndex - 2][num];
	}
}
