/*
 * Moves a NavMeshAgent between targetPoint1 and its spawn position, or toward tempObjTarget, and
 * destroys targetGO 4 s after touching it. Update pins the height, waits 8 s during the
 * introduction, then alternates legs with 4.5 s idle pauses. Legs 1 and 0 stop on arrival through
 * Reached. Leg 3 stops only through OnCollisionEnter.
 */
using UnityEngine;

public class NPCMovement : MonoBehaviour {

	public NavMeshAgent navigate;
	
	/// <summary>
	/// Leg selector: 1 heads to targetPoint1, 0 heads home, and 3 heads to tempObjTarget; it is
	/// public.
	/// </summary>
	public float nextTargetToGo;
	public Vector3 targetPoint1;
	Vector3 originalPoint;
	public Vector3 targetPoint2;
	public Vector3 tempObjTarget;
	
	float delayTimer;
	bool startMoving;
	
	Animator anim;
	public Sprite[] costumes;
	
	public GameObject targetGO;
	
	// Use this for initialization
	void Start () {
		navigate = GetComponent<NavMeshAgent>();
		
		// The spawn position is kept as the home point for leg 0.
		originalPoint = transform.position;
		
		nextTargetToGo = 1.0f;
		delayTimer = 0.0f;
		startMoving = false;
		anim =  GameObject.Find("MaleNpc").GetComponent<Animator>();
		// Until set otherwise, tempObjTarget is the spawn position.
		tempObjTarget = transform.position;
	}
	
		void OnCollisionEnter(Collision collidedGO)
	{
			// Only contact with targetGO stops the agent; the destruction is delayed 4 s through
			// Invoke.
			if(collidedGO.gameObject == targetGO)
			{
			startMoving = false;
			Invoke("startDestroyingObject", 4.0f);
			}
	}
	
	 void startDestroyingObject()
	{
	Destroy(targetGO.gameObject);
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
		
		if(startMoving)
		{
			anim.Play("Walk");
			anim.speed = 2.0f;
			if(transform.position != targetPoint1 && nextTargetToGo == 1.0f)
			{
				navigate.SetDestination(targetPoint1);
			}
			
			if(Reached(targetPoint1) && nextTargetToGo == 1.0f)
			{
				startMoving = false;
			}
			// Legs are tested one after another, and only the block whose value matches
			// nextTargetToGo acts.
			if(transform.position !=originalPoint && nextTargetToGo == 0.0f)
			{
				navigate.SetDestination(originalPoint);
			}
			
			if(Reached(originalPoint) && nextTargetToGo == 0.0f)
			{
				startMoving = false;
			}
			
			// Leg 3 has no arrival check here.
			if(transform.position != tempObjTarget && nextTargetToGo == 3.0f)
			{
				navigate.SetDestination(tempObjTarget);
			}
		}else{
			anim.Play("Idle");
			anim.speed = 1.0f;
			
			if(GameManager.instance.introduction){
			delayTimer += Time.deltaTime;
			
			if(delayTimer > 8.0f)
			{
			startMoving = true;
			delayTimer = 0.0f;
			}
			}else{
			// After 4.5 s idle the legs flip 1→0 and 0→1, and 3 becomes 1; any other value is
			// kept, but moving still restarts.
			delayTimer += Time.deltaTime;
			
			if(delayTimer > 4.5f)
			{
				if(nextTargetToGo == 1.0f)
				{
				nextTargetToGo = 0.0f;
				}else if(nextTargetToGo == 0.0f)
                {
                    nextTargetToGo = 1.0f;
                }else if (nextTargetToGo == 3.0f)
                {
                    nextTargetToGo = 1.0f;
                }
				startMoving = true;
				delayTimer = 0.0f;
			}
			}
		}
	}
}
