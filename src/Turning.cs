/*
 * Sweeps a guard's FOV object between firstAngle and secondAngle on the y axis, switching
 * animations and pausing 3 s at each end. While GameManager.instance.objThrown is set, every guard
 * instead turns its FOV toward itemDestination and clears the flag after 3 s. Static guards face
 * yaw 0 until a throw. turnLeft sets the direction: when true, firstAngle is the lower end; when
 * false, it is the upper end.
 */
using UnityEngine;

public class Turning : MonoBehaviour {

	float timer;
	float tempTimer;
	/// <summary>
	/// True means the next sweep heads for firstAngle.
	/// </summary>
	public bool isTurned;
	public bool turnLeft= true;
	
	Animator anim;
	public GameObject FOV;
	
	public string firstAnimation;
	public string secondAnimation;
	public int firstAngle;
	public int secondAngle;
	/// <summary>
	/// Degrees per second.
	/// </summary>
	public int turnSpeed;
	
	[Header("Static")]
	public bool isStatic;
	public string staticAnimation;
	

	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator>();
		if(!isStatic){
		timer = 0.0f;
		isTurned = true;
		anim.Play(firstAnimation);
		}else{
		anim.Play(staticAnimation);}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if(!isStatic)
		{
			
			if(!GameManager.instance.objThrown)
			{
				//another guard may have ended the last throw, so each throw counts from 0
				tempTimer = 0.0f;
				// Patrol animations play at 0.3 speed.
				anim.speed = 0.3f;
				
				if(turnLeft){
					// The timer only accrues while waiting and is reset at each end, giving the 3
					// s pause.
					if(timer > 3.0f)
					{
						// Rotating about Vector3.down lowers the yaw; on reaching firstAngle it
						// snaps there exactly. With first 30, second 150 and speed 60, the sweep
						// takes 2 s.
						if(FOV.transform.localEulerAngles.y >= firstAngle && isTurned)
						{
							FOV.transform.RotateAround(FOV.transform.position, Vector3.down, turnSpeed * Time.deltaTime);
							
							anim.Play(secondAnimation);
							
							if(FOV.transform.localEulerAngles.y <= firstAngle)
							{
								isTurned = false;
								FOV.transform.localEulerAngles = new Vector3(0, firstAngle, 0);
								timer = 0.0f;
							}
						}
						else if(FOV.transform.localEulerAngles.y <= secondAngle && isTurned == false)
						{
							anim.Play(firstAnimation);
							FOV.transform.RotateAround(FOV.transform.position, Vector3.up, turnSpeed * Time.deltaTime);
							
							
							if(FOV.transform.localEulerAngles.y >= secondAngle)
							{
								isTurned = true;
								FOV.transform.localEulerAngles = new Vector3(0, secondAngle, 0);
								timer = 0.0f;
							}
						}
						
						
					}else{
						
						timer += Time.deltaTime;
				
					}
				}else{
					//reset to not go over -180 to 180
					if(FOV.transform.localEulerAngles.y > 0){
						// Any yaw strictly between 0 and 90 is snapped to firstAngle every frame.
						if(FOV.transform.localEulerAngles.y < 90){
							FOV.transform.localEulerAngles = new Vector3(0, firstAngle, 0);
						}
					}
					if(timer > 3.0f)
					{
						// In this branch it sweeps up to firstAngle and back down to secondAngle.
						if(FOV.transform.localEulerAngles.y <= firstAngle && isTurned)
						{
							FOV.transform.RotateAround(FOV.transform.position, Vector3.up, turnSpeed * Time.deltaTime);
						
							anim.Play(secondAnimation);
						
							if(FOV.transform.localEulerAngles.y >= firstAngle)
							{
								isTurned = false;
								FOV.transform.localEulerAngles = new Vector3(0, firstAngle, 0);
								timer = 0.0f;
							}
						}
						else if(FOV.transform.localEulerAngles.y >= secondAngle && isTurned == false)
						{
							anim.Play(firstAnimation);
							FOV.transform.RotateAround(FOV.transform.position, Vector3.down, turnSpeed * Time.deltaTime);
						
						
							if(FOV.transform.localEulerAngles.y <= secondAngle)
							{
								isTurned = true;
								FOV.transform.localEulerAngles = new Vector3(0, secondAngle, 0);
								timer = 0.0f;
							}
						}
						
						
					}else{
						
						timer += Time.deltaTime;
				
					}
					
					
				}
			}else{ //if objThrown
				
				// The direction is flattened, so the FOV only yaws; a Slerp factor of deltaTime
				// eases it toward the item.
				Vector3 direction = GameManager.instance.itemDestination - transform.position;
				direction.y = 0;
   				FOV.transform.rotation = Quaternion.Slerp(FOV.transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 1);
				
				
				// After 3 s this guard clears the shared objThrown, which ends the look for all
				// guards.
				if(tempTimer < 3.0f)
				{
					tempTimer += Time.deltaTime;
				}else{
				GameManager.instance.objThrown = false;
				tempTimer = 0.0f;
				}
				
			}
			
		}else{ //if static
			
			if(!GameManager.instance.objThrown)
			{
				tempTimer = 0.0f;
				// A static FOV snaps back to yaw 0 as soon as no throw is active.
				FOV.transform.localEulerAngles = new Vector3(0, 0, 0);
			}else{
			
				Vector3 direction = GameManager.instance.itemDestination - transform.position;
				direction.y = 0;
    			FOV.transform.rotation = Quaternion.Slerp(FOV.transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 1);
				
				if(tempTimer < 3.0f)
				{
					tempTimer += Time.deltaTime;
				}else{
				GameManager.instance.objThrown = false;
				tempTimer = 0.0f;
				}
			}
		}
		
			
	}
}
