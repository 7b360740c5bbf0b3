/*
 * Pans and zooms the main camera by moving its parent rig toward this object. Update clamps the
 * orthographic size to 2..7 from the trigger or scroll axis. During the introduction it schedules
 * an iTween move of the rig to GameManager.instance.introPos. Otherwise cameraVersion picks the
 * mode: 2 lerps the rig toward this object until a screen-edge marker comes into view, then holds
 * it; 1 steps the rig along one axis through trackPosition and moveCamera. CornersOkay,
 * cornerWithIssue and cameraFollow carry the edge state between frames.
 */
using UnityEngine;

public class GameCameraClass : MonoBehaviour {

	GameObject cameraGO;
	/// <summary>
	/// 0 means idle and 1–4 are the directions listed in moveCamera; trackPosition sets it and
	/// moveCamera clears it.
	/// </summary>
	int cameraMoveDir;
	private float zoomStep;
	
	public Vector2 introLocation;
	public Vector2 startLocation;
	 bool introMoved;
	
	public GameObject screenLeft;
	public GameObject screenRight;
	 /// <summary>
	 /// 1 means the left marker was seen, 2 the right one. CornersOkay only writes it when a marker
	 /// is visible, so the last value persists.
	 /// </summary>
	 int cornerWithIssue;
	
	 bool cameraFollow;
	
	public int cameraVersion = 2;
	
	/// <summary>
	/// Viewport coordinates run 0..1 across the screen, so Contains is true exactly when a marker
	/// projects on screen.
	/// </summary>
	Rect rect = new Rect(0, 0, 1, 1);
	
	// Use this for initialization
	void Start () {
		cameraGO = GameObject.FindWithTag("MainCamera");
		cameraMoveDir = 0;
		introMoved = false;
	}
	
	void trackPosition()
	{
		// This leaves a 3-unit dead zone around the rig. Later checks overwrite earlier ones, so z
		// wins: an offset of (4, 0, 5) sets 1, then 3.
		if(transform.position.x > cameraGO.transform.parent.position.x + 3)
		{
			cameraMoveDir = 1;
		}
		if(transform.position.x < cameraGO.transform.parent.position.x - 3)
		{
			cameraMoveDir = 2;
		}
		
		if(transform.position.z > cameraGO.transform.parent.position.z + 3)
		{
			cameraMoveDir = 3;
		}
		
		if(transform.position.z < cameraGO.transform.parent.position.z - 3)
		{
			cameraMoveDir = 4;
		}
	}
	
	/// <summary>
	/// Steps 0.1 unit per frame until the rig passes this object's coordinate; a 3.05 gap takes 31
	/// frames.
	/// </summary>
	void moveCamera()
	{
		//1 goes right
		//2 goes left
		//3 goes up
		//4 goes down
		if(cameraMoveDir == 1)
		{
			if(cameraGO.transform.parent.position.x < transform.position.x)
			{
			cameraGO.transform.parent.position = new Vector3(cameraGO.transform.parent.position.x + 0.1f, cameraGO.transform.parent.position.y, cameraGO.transform.parent.position.z);
			}else{
			cameraMoveDir = 0;
			}
		}else if(cameraMoveDir == 2)
		{
			if(cameraGO.transform.parent.position.x > transform.position.x)
			{
			cameraGO.transform.parent.position = new Vector3(cameraGO.transform.parent.position.x - 0.1f, cameraGO.transform.parent.position.y, cameraGO.transform.parent.position.z);
			}else{
			cameraMoveDir = 0;
			}
		}else if(cameraMoveDir == 3)
		{
			if(cameraGO.transform.parent.position.z < transform.position.z)
			{
			cameraGO.transform.parent.position = new Vector3(cameraGO.transform.parent.position.x , cameraGO.transform.parent.position.y, cameraGO.transform.parent.position.z + 0.1f);
			}else{
			cameraMoveDir = 0;
			}
		}else if(cameraMoveDir == 4)
		{
			if(cameraGO.transform.parent.position.z > transform.position.z)
			{
			cameraGO.transform.parent.position = new Vector3(cameraGO.transform.parent.position.x , cameraGO.transform.parent.position.y, cameraGO.transform.parent.position.z - 0.1f);
			}else{
			cameraMoveDir = 0;
			}
		}
	}
	
	void introMovement()
	{
	// Tween target keeps the rig's height and maps introPos.x and introPos.y onto world x and z;
	// it runs linear over 1 s.
	if(cameraGO.transform.parent.position != new Vector3(GameManager.instance.introPos.x, cameraGO.transform.parent.position.y, GameManager.instance.introPos.y) && !introMoved)
		{
		iTween.MoveTo(cameraGO.transform.parent.gameObject, iTween.Hash("easetype", "linear","position", new Vector3(GameManager.instance.introPos.x, cameraGO.transform.parent.position.y, GameManager.instance.introPos.y), "time", 1));
		}
	}
	
	void ToggleIntroFalse()
	{
	// The tween is stopped first, so the rig stops heading for introPos once the introduction flag
	// is cleared.
	iTween.Stop(cameraGO.transform.parent.gameObject);
	 GameManager.instance.introduction = false;
	}
	
	public bool CornersOkay()
	{
		// The left marker is checked first, so if both are visible cornerWithIssue becomes 1; the
		// method returns true only when neither is on screen.
		Vector3 leftViewportPos = Camera.main.WorldToViewportPoint(screenLeft.transform.position);
		
		if(rect.Contains(leftViewportPos))
		{
			cornerWithIssue = 1;
			cameraFollow = false;
			return false;
		}
		
		Vector3 rightViewportPos = Camera.main.WorldToViewportPoint(screenRight.transform.position);
		
		if(rect.Contains(rightViewportPos))
		{
			cornerWithIssue = 2;
			cameraFollow = false;
			return false;
		}
		
		cameraFollow = true;
		return true;
	
		
	}	
	// Update is called once per frame
	void Update ()
    {

			// Input is applied only while the size is in [2, 7]; a step can overshoot, and the
			// clamps below pull it back. Scroll is read after the triggers, so it wins when both
			// are nonzero: scroll 0.1 gives step 0.3, and size 5 becomes 4.7.
			if(cameraGO.GetComponent<Camera>().orthographicSize >= 2 && cameraGO.GetComponent<Camera>().orthographicSize <= 7)
			{
			if(Input.GetAxis("Triggers2") != 0)
			{
				zoomStep = Input.GetAxis("Triggers2") * 0.1f;
			}
			if(Input.GetAxis("Mouse ScrollWheel") != 0)
			{
				zoomStep = Input.GetAxis("Mouse ScrollWheel") * 3.0f;
			}
			if(Input.GetAxis("Triggers2") == 0 && Input.GetAxis("Mouse ScrollWheel") == 0)
			{
				zoomStep = 0.0f;
			}
			
			// Subtracting makes a positive axis shrink the orthographic size, which zooms in.
			cameraGO.GetComponent<Camera>().orthographicSize -= zoomStep;
			
			}
		
			if(cameraGO.GetComponent<Camera>().orthographicSize < 2)
			{
			cameraGO.GetComponent<Camera>().orthographicSize = 2;
			}
			
			if(cameraGO.GetComponent<Camera>().orthographicSize > 7)
			{
			cameraGO.GetComponent<Camera>().orthographicSize = 7;
			}
			
			if(GameManager.instance.introduction)
			{
			// A new one-second Invoke is queued on every introduction frame, so many calls are
			// pending at once.
			Invoke("introMovement", 1.0f);
			}else{
			
			
			if(cameraVersion == 2)
			{
				// CornersOkay sets cameraFollow before it is read, so the second test always
				// agrees with the return value.
				if(CornersOkay() && cameraFollow == true)
				{
					cameraGO.transform.parent.position = Vector3.Lerp(cameraGO.transform.parent.position, transform.position, 3 * Time.deltaTime);
					
				}else{
				
				
				// Blocked case: the target keeps the rig's own viewport x and depth but takes this
				// object's viewport y, so the rig follows only along the screen's vertical axis.
				Vector3 viewPortPos = Camera.main.WorldToViewportPoint(transform.position);
				Vector3 camPos = Camera.main.WorldToViewportPoint(cameraGO.transform.parent.position);
				Vector3 returnPos = Camera.main.ViewportToWorldPoint(new Vector3(camPos.x, viewPortPos.y, camPos.z));
				
				if(cameraGO.transform.parent.position != returnPos)
				{
				cameraGO.transform.parent.position = Vector3.Lerp(cameraGO.transform.parent.position, returnPos, 3 * Time.deltaTime);
				
				}
			// Rect(.5, 0, 1, 1) spans x 0.5..1.5. When the left marker was the problem, full
			// follow resumes once this object projects into the right half.
			if(cornerWithIssue == 1)
			{
			Rect rect = new Rect(.5f, 0f, 1f, 1f);
				if(rect.Contains(viewPortPos))
				{
					if(cameraGO.transform.parent.position != transform.position)
					{
					cameraGO.transform.parent.position =
						Vector3.Lerp(cameraGO.transform.parent.position, transform.position, 3 * Time.deltaTime); 							 cameraFollow = true;
					}else{
						cameraGO.transform.parent.position = transform.position;
						 cameraFollow = true;
					}
				}
			
			}else if(cornerWithIssue == 2)
			{
			
			// The mirror case: the right marker blocked, and following resumes once the object is
			// in the left half, x 0..0.5.
			Rect rect = new Rect(0f, 0f, .5f, 1f);
				if(rect.Contains(viewPortPos))
				{
					if(cameraGO.transform.parent.position != transform.position)
					{
					cameraGO.transform.parent.position =
						Vector3.Lerp(cameraGO.transform.parent.position, transform.position, 3 * Time.deltaTime);     						 cameraFollow = true;
					}else{
						cameraGO.transform.parent.position = transform.position;
						 cameraFollow = true;
					}
				}
			}
				
				}
			
			}else if(cameraVersion == 1){
			// Direction is picked first so that moveCamera steps toward it in the same frame.
			trackPosition();
			moveCamera();
			}
			}
	}
}
