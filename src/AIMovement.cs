/*
 * Walks a NavMeshAgent through three fixed waypoints and then back to a fourth point, pausing
 * between legs. Update runs every step: it pins the height, waits out the introduction delay,
 * re-issues the destination for the current leg while moving, and stops on arrival. While idle
 * outside the introduction it advances nextTargetToGo after a pause. Arriving back at the fourth
 * point sets GameManager.instance.getCaught.
 */
using UnityEngine;

public class AIMovement : MonoBehaviour {

	public NavMeshAgent navigate;
	
	/// <summary>
	/// Current leg as a float: starts at 1.0 and only ever grows by 1, so the exact == tests
	/// against 1.0 to 4.0 stay reliable.
	/// </summary>
	float nextTargetToGo;
	Vector3 targetPoint1;
    Vector3 targetPoint2;
    Vector3 targetPoint3;
    Vector3 targetPointOrigin;
	
	float delayTimer;
	bool startMoving;
	
	Animator anim;
	
	// Use this for initialization
	void Start () {
		navigate = GetComponent<NavMeshAgent>();
		nextTargetToGo = 1.0f;
		// Waypoints are fixed world coordinates; only x and z matter to Reached, and y copies the
		// start height.
		targetPointOrigin = new Vector3(17, transform.position.y, 1);
		targetPoint1 = new Vector3(8, transform.position.y, 1);
        targetPoint2 = new Vector3(-6.5f, transform.position.y, 16);
        targetPoint3 = new Vector3(0, transform.position.y, -7);
		delayTimer = 0.0f;
		startMoving = false;
		// The Animator comes from the scene object named MFatNpc, not from this GameObject.
		anim =  GameObject.Find("MFatNpc").GetComponent<Animator>();
	}
	
	// The agent stops within its stopping distance and the height is pinned, so a point counts as
	// reached on x and z
	bool Reached(Vector3 point)
	{
		return Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(point.x, point.z)) <= navigate.stoppingDistance + 0.1f;
	}
	
	// Update is called once per frame
	void Update () {
	
			transform.position = new Vector3(transform.position.x, .5f, transform.position.z);
		// During the introduction the first departure waits until delayTimer passes 8 s, about 481
		// frames at 60 fps.
		if(GameManager.instance.introduction){
		delayTimer += Time.deltaTime;
		
			if(delayTimer > 8.0f)
			{
			startMoving = true;
			delayTimer = 0.0f;
			}
			
		}
		
		if(startMoving)
		{
			anim.Play("Walk");
			anim.speed = 2.0f;
			// Only one of these four blocks can match a given nextTargetToGo, and that destination
			// is re-sent every frame while the leg lasts.
			if(transform.position != targetPoint1 && nextTargetToGo == 1.0f)
			{
				navigate.SetDestination(targetPoint1);
			}
            if (transform.position != targetPoint2 && nextTargetToGo == 2.0f)
            {
                navigate.SetDestination(targetPoint2);
            }
            if (transform.position != targetPoint3 && nextTargetToGo == 3.0f)
            {
                navigate.SetDestination(targetPoint3);
            }
            if (transform.position != targetPointOrigin && nextTargetToGo == 4.0f)
            {
                navigate.SetDestination(targetPointOrigin);
            }
			
			
			// Leg 4 never clears startMoving, so once the origin is reached getCaught is set every
			// frame and the leg counter stops at 4.
			if(Reached(targetPointOrigin) && nextTargetToGo == 4.0f)
			{
				GameManager.instance.getCaught = true;
			}

            // Reaching waypoints 1 to 3 ends the leg; the idle branch then advances it.
            if (Reached(targetPoint1) && nextTargetToGo == 1.0f || Reached(targetPoint2) && nextTargetToGo == 2.0f || Reached(targetPoint3) && nextTargetToGo == 3.0f)
			{
				startMoving = false;
			}
		}else{
			anim.Play("Idle");
			anim.speed = 1.0f;
			if(!GameManager.instance.introduction){
			delayTimer += Time.deltaTime;
		
			// Between legs the agent idles 4.5 s, then moves on: 1→2→3→4.
			if(delayTimer > 4.5f)
			{
				nextTargetToGo += 1;
				delayTimer = 0.0f;
				startMoving = true;
			}
			}
		}
	
	}
}
