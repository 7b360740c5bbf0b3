/*
 * Drives the player character on each physics step. When GameManager.instance.itemToMove is null
 * the player walks freely in eight directions; when it is set, the player pushes or pulls that
 * item one tile at a time, from keyboard keys or a gamepad stick. Update only picks the key
 * mapping and toggles joystickMode, and FixedUpdate reads both. Walking sets Rigidbody velocity,
 * while pushing and pulling write transform positions directly in 0.1 steps. destination and
 * playerBehind carry a move across steps, with nullDestination meaning none, and SnapObject ends a
 * move by placing the item on a tile and clearing that state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Expects an Animator and a Rigidbody on the same object, since Start and FixedUpdate fetch both
/// with GetComponent and use them without null checks.
/// </summary>
public class Movement : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently awakened Movement, so with several in a scene only the
	/// last one is reachable here.
	/// </summary>
	public static Movement instance { get; private set; }

	/// <summary>
	/// True while walking, pushing or pulling. Together with movingMode it picks the animation at
	/// the end of FixedUpdate, and a false value there also zeroes the velocity.
	/// </summary>
	private bool moving;
	private Animator anim;
	/// <summary>
	/// Walking speed: velocity is set to transform.forward times this value, so the player moves 5
	/// world units per second along its facing.
	/// </summary>
	private float straight;
	/// <summary>
	/// Reference point for moveWithObs, held as (x, z). Vector2.zero counts as not yet taken, so
	/// the next call seeds it from the item, and a reference lying exactly at the origin is taken
	/// again on every call.
	/// </summary>
	private Vector2 objRefPos = Vector2.zero;
	private GameObject objToMove;
	/// <summary>
	/// True while a push or pull is in progress. It selects the Push animation and is cleared by
	/// SnapObject and by every plain walking branch.
	/// </summary>
	private bool movingMode;
	/// <summary>
	/// Objects with a Tile component that the player is currently touching, kept up to date by the
	/// two collision callbacks below.
	/// </summary>
	private List<GameObject> stepOnTiles;
	private float distAway;
	/// <summary>
	/// Grid position (x, z) of the tile the item is moving onto, or nullDestination when no move is
	/// under way. A set value lets later steps keep stepping the item instead of searching again;
	/// its y component holds world z.
	/// </summary>
	private Vector2 destination;
	/// <summary>
	/// Sentinel that means no target. destination and playerBehind are compared against it rather
	/// than being nullable.
	/// </summary>
	private Vector2 nullDestination = new Vector2(99f, 99f);
	/// <summary>
	/// Tile two cells from the item on the pulling side, where the player ends up after a pull. The
	/// pull step runs only while this sits exactly one cell past destination, and SnapObject does
	/// not place a destination that equals it.
	/// </summary>
	private Vector2 playerBehind;
	
	/// <summary>
	/// Logical direction keys. Update rewrites them every frame from
	/// GlobalManager.instance.controlType, and every keyboard branch reads these fields rather than
	/// fixed key codes.
	/// </summary>
	private KeyCode W;
	private KeyCode A;
	private KeyCode S;
	private KeyCode D;
	
	/// <summary>
	/// Yaw in degrees applied in joystick mode. It keeps its last value whenever no branch sets it.
	/// </summary>
	private float rotation;
	/// <summary>
	/// Selects the keyboard branch or the stick branch of FixedUpdate. Update turns it on with
	/// JoystickButton0 and off with E.
	/// </summary>
	public bool joystickMode;
	//JoystickButton0 as the last physics step saw it
	private bool pushHeld;

	/// <summary>
	/// Scales only the Walk animation rate (2 * speed). It does not affect movement velocity.
	/// </summary>
	public int speed = 1;
	
	/// <summary>
	/// Publishes this component through instance during Awake, before any Start runs, so other
	/// scripts can already use it in their own Start.
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Clears the flags, caches the Animator and sets both destination and playerBehind to the
	/// sentinel, so the first push begins with a tile search.
	/// </summary>
	void Start()
	{
		movingMode = false;
		straight = 5.0f;
		moving = false;
		
		anim = GetComponent<Animator>();
		
		stepOnTiles = new List<GameObject>();
		playerBehind = nullDestination;
		destination = nullDestination;
		
		joystickMode = false;
		
		W = KeyCode.W;
		A = KeyCode.A;
		S = KeyCode.S;
		D = KeyCode.D;
	}
	
	/// <summary>
	/// Records a touched object only if it carries a Tile component; all other contacts are
	/// ignored.
	/// </summary>
	void OnCollisionEnter(Collision tileObj)
	{
		if (tileObj.gameObject.GetComponent<Tile>())
		{
			stepOnTiles.Add(tileObj.gameObject);
		}
	}
	
	/// <summary>
	/// Drops the tile when contact ends. List.Remove takes out one matching entry and does nothing
	/// if the tile is absent.
	/// </summary>
	void OnCollisionExit(Collision tileObj)
	{
		if (tileObj.gameObject.GetComponent<Tile>())
		{
			stepOnTiles.Remove(tileObj.gameObject);
		}
	}
	
	/// <summary>
	/// Moves the player toward objRefPos by 0.05 per call along one axis chosen by i, pinning the
	/// other axis to the reference: 1 is +z, 2 is -z, 3 is +x and 4 is -x. Any other i writes the
	/// position back unchanged. Once the player is within 0.1, it is set onto the reference and the
	/// reference is refreshed to the item's current (x, z).
	/// </summary>
	void moveWithObs(int i)
	{
		if (objRefPos == Vector2.zero)
		{
			objRefPos = GameManager.instance.itemToMove.transform.position;
		}
		
		// Works in (x, z), where the vector's y holds world z. The player's height is carried over
		// unchanged when the position is written back.
		Vector2 currPos = new Vector2(transform.position.x, transform.position.z);

		if (Vector3.Distance(currPos, objRefPos) > .1f)
		{
			
			// Example for i = 1: from (2, 3) with the reference at (2.4, 5), x jumps to 2.4 and z
			// becomes 3.05. Repeated calls close the remaining gap in z.
			if (i == 1)
			{
				currPos.x = objRefPos.x;
				currPos.y += .05f;

			}
			if (i == 2)
			{
				currPos.x = objRefPos.x;
				currPos.y -= .05f;

			}
			if (i == 3)
			{
				currPos.y = objRefPos.y;
				currPos.x += .05f;

			}
			if (i == 4)
			{
				currPos.y = objRefPos.y;
				currPos.x -= .05f;
			}
			// Writes the moved position back in the x–z plane and keeps the current height.
			transform.position = new Vector3(currPos.x, transform.position.y, currPos.y);
		}

		else
		{
			// Close enough: land exactly on the reference, then take the item's new spot as the
			// next reference, so successive calls follow an item that keeps moving.
			currPos = objRefPos;
			transform.position = new Vector3(currPos.x, transform.position.y, currPos.y);
			objRefPos = new Vector2(GameManager.instance.itemToMove.transform.position.x,
			                        GameManager.instance.itemToMove.transform.position.z);
		}
	}
	
	/// <summary>
	/// Ends a push or pull and places the item on the grid. With a target pending, the item goes to
	/// destination rounded to whole numbers; with no target, it goes to the nearest tile in
	/// FloorManager.instance.allTiles. In every case the player stops and the move state is
	/// cleared, so calling this with nothing under way still zeroes velocity and leaves the Idle
	/// flags.
	/// </summary>
	public void SnapObject()
	{
		// A pending target that equals playerBehind is not placed here. It falls through to the
		// shared reset, which clears destination but not playerBehind.
		if (destination != nullDestination && GameManager.instance.itemToMove && destination != playerBehind)
		{
			// Example: destination (3, 4) with the item at height 1.02 places it at (3, 1, 4). A
			// half-finished push with the item at x 2.4 therefore jumps straight to the target
			// tile, and the player is not moved.
			int x = Mathf.RoundToInt(destination.x);
			int y = Mathf.RoundToInt(GameManager.instance.itemToMove.transform.position.y);
			int z = Mathf.RoundToInt(destination.y);
			
			GameManager.instance.itemToMove.transform.position = new Vector3(x, y, z);
			
			destination = nullDestination;
			playerBehind = nullDestination;
		
		}
		else if (destination == nullDestination && GameManager.instance.itemToMove)
		{
			// No target pending: a linear search for the tile whose currentPos is nearest to the
			// item's (x, z). Starting from the sentinel lets the first tile win unconditionally.
			Vector2 leastDist = nullDestination;
			Vector2 crate = new Vector2(GameManager.instance.itemToMove.transform.position.x,
			                            GameManager.instance.itemToMove.transform.position.z);
			
			foreach (Tile tile in FloorManager.instance.allTiles)
			{
				// Only a strictly closer tile replaces the current best, so among tiles at equal
				// distance the earliest one in the list is kept.
				if (leastDist == nullDestination || Vector2.Distance(crate, tile.currentPos) < Vector2.Distance(crate, leastDist))
				{
					leastDist = tile.currentPos;
				}
			}
			
			// Only x and z change, and the item keeps its height. Example: an item at (2.3, 4.8)
			// over tiles at whole coordinates lands on (2, 5), which is 0.36 away, rather than on
			// (3, 5) at 0.73.
			GameManager.instance.itemToMove.transform.position = new Vector3(leastDist.x,
			                                                                 GameManager.instance.itemToMove.transform.position.y,
			                                                                 leastDist.y);
			
		}
		
		// Shared reset for all cases: walking and push flags off and the body halted. Callers that
		// keep walking must set moving and velocity again afterwards, as the fallback branches in
		// FixedUpdate do.
		movingMode = false;		
		moving = false;
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		destination = nullDestination;
	}
	
	/// <summary>
	/// Runs once per frame and only sets input state that FixedUpdate reads: the direction key
	/// mapping and joystickMode.
	/// </summary>
	void Update()
	{
		// The mapping is rebuilt every frame, so a change of controlType takes effect on the next
		// frame. Any value other than 1 or 2 keeps the mapping that was last set.
		if (GlobalManager.instance.controlType == 1)
		{
			W = KeyCode.W;
			A = KeyCode.A;
			S = KeyCode.S;
			D = KeyCode.D;
		}
		
		else if (GlobalManager.instance.controlType == 2)
		{
			// Mapping 2 shifts each logical key by one: the branch written for W is driven by the
			// D key, A by W, S by A, and D by S. Example: under this mapping, pressing D runs the
			// W branch and turns the player to yaw 180.
			W = KeyCode.D;
			A = KeyCode.W;
			S = KeyCode.A;
			D = KeyCode.S;
		}
		
		
		// E returns to keyboard control and JoystickButton0 switches to stick control. GetKey is
		// level based, so the switch happens on the first frame the key is down.
		if (joystickMode)
		{
			if (Input.GetKey(KeyCode.E))
			{
				joystickMode = false;
			}
		}

		else

		{
			if (Input.GetKey(KeyCode.JoystickButton0))
			{
				joystickMode = true;
			}
		}
	}
	
	/// <summary>
	/// Physics-step driver. It takes either the keyboard path (pushing, Space pulling, free
	/// walking) or the stick path, then picks an animation from the flags they leave. Both paths
	/// move the item by writing its transform, so it is never moved through physics.
	/// </summary>
	void FixedUpdate () {
		
		// Cleared at the start of every step, so the player keeps moving only on steps where some
		// branch sets velocity again.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		// Input is ignored while paused, won, caught, in the introduction or in dialog; those
		// states fall through to the idle branches at the end.
		if (!GameManager.instance.isPaused && !GameManager.instance.victorious
		    && !GameManager.instance.introduction && !GameManager.instance.getCaught && 
		    !GameManager.instance.inDialog)
		{
			if (!joystickMode)
			{

			// Keyboard pushing. Each direction branch needs exactly its one logical key held, so
			// diagonals and empty input fall to the SnapObject branches further down.
			if (GameManager.instance.itemToMove != null)
			{
				// Logical A walks toward +x. Three cases follow: start a push, continue a push, or
				// walk off when the item is not lined up in front of the player.
				if (Input.GetKey(A) && !Input.GetKey(W) && !Input.GetKey(S) && !Input.GetKey(D))
				{
										
					moving = true;
					
					// Quaternion.Euler(0, yaw, 0) turns forward into (sin yaw, 0, cos yaw), so a
					// yaw of 90 faces +x.
					transform.localRotation = Quaternion.Euler(0, 90, 0);
					
					// A push can start only when the item is ahead in +x, within 0.5 of the
					// player's z, and no target is pending.
					if (GameManager.instance.itemToMove.transform.position.x > transform.position.x &&
					    Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f &&
					    destination == nullDestination)
					{
						movingMode = true;
						// Matches a tile only when currentPos equals item x + 1 exactly on the
						// item's row. The first obstacle-free match ends the search. If none is
						// found, destination stays on the sentinel, the Push animation still
						// plays, and the search repeats on the next step.
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x + 1
							    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
							{
								if (!tile.containsObstacle)
								{
									destination = tile.currentPos;
									break;
								}
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.x > transform.position.x &&
					    destination != nullDestination)
					{
						// Continuing a push: the item and the player each move 0.1 in +x per step
						// until the item reaches the target x.
						movingMode = true;
						// Example: an item at x 2 with destination x 3 steps through 2.1, 2.2 and
						// so on for about ten steps. Once item x is no longer below 3, the else
						// branch sets it to exactly 3 and clears destination, while the player
						// keeps its own accumulated x.
						if (GameManager.instance.itemToMove.transform.position.x < destination.x)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x + .1f,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							transform.position = new Vector3(transform.position.x + .1f,
							                                 transform.position.y,
							                                 transform.position.z);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							destination = nullDestination;
						}
						
						// Eases the player's z toward the item's z in 0.1 steps and stops once
						// within 0.05. A push begun up to 0.5 off the row is straightened out
						// while it runs.
						if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
						}
						
						else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
						}
					}
					
					else
					{
						// Reached when no push applies. An item ahead and on the row is always
						// taken by the branches above, so this test comes down to the item being
						// 0.5 or more off the player's row. With the item behind on the same row,
						// nothing moves here, and that case is left to the Space pull branch.
						if (GameManager.instance.itemToMove.transform.position.x > transform.position.x
						    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f))
						{
							// SnapObject first settles the item and clears the flags; walking is
							// then switched back on with velocity along the new facing.
							SnapObject();
							
							moving = true;
							movingMode = false;
							
							GetComponent<Rigidbody>().velocity = transform.forward * straight;
						}
					}
					
				}
				
				else if (Input.GetKey(D) && !Input.GetKey(W) && !Input.GetKey(A) && !Input.GetKey(S))
				{
					// Mirror of the A branch for logical D: yaw 270 faces -x, the push target is
					// item x - 1, and each step subtracts 0.1.
					moving = true;
					
					transform.localRotation = Quaternion.Euler(0, 270, 0);
					
					if (GameManager.instance.itemToMove.transform.position.x < transform.position.x &&
					    Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f &&
					    destination == nullDestination)
					{
						movingMode = true;
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							// Same exact-match search as the A branch, one cell on the -x side of
							// the item; the first obstacle-free tile ends it.
							if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x - 1
							    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
							{
								if (!tile.containsObstacle)
								{
									destination = tile.currentPos;
									break;
								}
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.x < transform.position.x &&
					    destination != nullDestination)
					{
						movingMode = true;
						// Steps while item x is still above the target. Example: from 5 toward 4,
						// about ten steps, then the item is set to exactly 4.
						if (GameManager.instance.itemToMove.transform.position.x > destination.x)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x - .1f,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							transform.position = new Vector3(transform.position.x - .1f,
							                                 transform.position.y,
							                                 transform.position.z);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							destination = nullDestination;
						}
						
						if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
						}
						
						else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
						}
					}
					
					else
					{
						// As in the A branch, the player walks only when the item is 0.5 or more
						// off the player's row.
						if (GameManager.instance.itemToMove.transform.position.x < transform.position.x
						    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f))
						{
							SnapObject();
							
							moving = true;
							movingMode = false;
							
							GetComponent<Rigidbody>().velocity = transform.forward * straight;
						}
					}
					
				}
				
				else if (Input.GetKey(W) && !Input.GetKey(A) && !Input.GetKey(S) && !Input.GetKey(D))
				{
					// Logical W: yaw 180 faces -z, so x and z swap roles. The push target is item
					// z - 1 and the alignment test is on x.
					moving = true;
					
					transform.localRotation = Quaternion.Euler(0, 180, 0);
					
					if (GameManager.instance.itemToMove.transform.position.z < transform.position.z &&
					    Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f &&
					    destination == nullDestination)
					{
						movingMode = true;
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							// The tile's y component is compared with world z, because tile
							// positions are (x, z) pairs stored in a Vector2.
							if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z - 1
							    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
							{
								if (!tile.containsObstacle)
								{
									destination = tile.currentPos;
									break;
								}
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.z < transform.position.z &&
					    destination != nullDestination)
					{
						movingMode = true;
						// Compares world z with destination.y, which holds z; the item steps down
						// by 0.1 until it is no longer above the target.
						if (GameManager.instance.itemToMove.transform.position.z > destination.y)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z - .1f);
							
							transform.position = new Vector3(transform.position.x,
							                                 transform.position.y,
							                                 transform.position.z - .1f);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 destination.y);
							
							destination = nullDestination;
						}
						
						// Keeps the player centred on the item's x column to within 0.05 while
						// pushing along z.
						if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
						{
							transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
						}
						
						else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
						{
							transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
						}
					}
					
					else
					{
						// Walks only when the item is 0.5 or more off the player's x column.
						if (GameManager.instance.itemToMove.transform.position.z < transform.position.z
						    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f))
						{
							SnapObject();
							
							moving = true;
							movingMode = false;
							
							GetComponent<Rigidbody>().velocity = transform.forward * straight;
						}
					}
					
				}
				
				else if (Input.GetKey(S) && !Input.GetKey(W) && !Input.GetKey(A) && !Input.GetKey(D))
				{
					// Logical S: yaw 0 faces +z. The push target is item z + 1 and each step adds
					// 0.1 to z.
					moving = true;
					
					transform.localRotation = Quaternion.Euler(0, 0, 0);
					
					if (GameManager.instance.itemToMove.transform.position.z > transform.position.z &&
					    Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f &&
					    destination == nullDestination)
					{
						movingMode = true;
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z + 1
							    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
							{
								if (!tile.containsObstacle)
								{
									destination = tile.currentPos;
									break;
								}
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.z > transform.position.z &&
					    destination != nullDestination)
					{
						movingMode = true;
						// Example: an item at z 1 with destination y 2 rises by 0.1 per step; once
						// it is no longer below 2, it is set to exactly 2.
						if (GameManager.instance.itemToMove.transform.position.z < destination.y)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z + .1f);
							
							transform.position = new Vector3(transform.position.x,
							                                 transform.position.y,
							                                 transform.position.z + .1f);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 destination.y);
							
							destination = nullDestination;
						}
						
						if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
						{
							transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
						}
						
						else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
						{
							transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
						}
					}
					
					else
					{
						// Same walk-off rule as the other directions, tested on the x column.
						if (GameManager.instance.itemToMove.transform.position.z > transform.position.z
						    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f))
						{
							SnapObject();
							
							moving = true;
							movingMode = false;
							
							GetComponent<Rigidbody>().velocity = transform.forward * straight;
						}
					}
				}

				else if (Input.GetKeyUp(W) || Input.GetKeyUp(A) ||Input.GetKeyUp(S) ||Input.GetKeyUp(D))
				{
					// GetKeyUp is true on the frame a key was released. Both this branch and the
					// else below call SnapObject, so any step without exactly one direction key
					// held settles the item onto a tile and idles the player.
					SnapObject();
				}
				
				else
				{
					// Covers no keys as well as two or more keys. With no target pending,
					// SnapObject moves the item to its nearest tile on every such step.
					SnapObject();
				}
				
				
			}

			// Pulling while Space is held: the player faces an item lying opposite the walking
			// direction and drags it one tile. This runs after the push branches in the same step;
			// with the item behind and on the row, those branches leave it alone. Before anything
			// moves, a free tile is needed for the item (destination) and, one cell further, a
			// free tile for the player (playerBehind).
			if (Input.GetKey(KeyCode.Space) && GameManager.instance.itemToMove != null)
			{
				// Logical A with the item on the -x side: the player turns to yaw 270 to face it,
				// while the pull carries both toward +x.
				if (GameManager.instance.itemToMove.transform.position.x < transform.position.x &&
				    Input.GetKey(A) && !Input.GetKey(W) && !Input.GetKey(S) && !Input.GetKey(D))
				{
					moving = true;
					
					transform.localRotation = Quaternion.Euler(0, 270, 0);
					
					if (GameManager.instance.itemToMove.transform.position.x < transform.position.x
					    && destination == nullDestination)
					{
						movingMode = true;
						// Unlike the push search there is no break, so if several tiles match, the
						// last obstacle-free one wins. destination is item x + 1 and playerBehind
						// is item x + 2.
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x + 1
							    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
							{
								if (!tile.containsObstacle)
									destination = tile.currentPos;
							}
							
							if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x + 2
							    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
							{
								if (!tile.containsObstacle)
									playerBehind = tile.currentPos;
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.x < transform.position.x &&
					    destination != nullDestination && playerBehind.x == destination.x + 1)
					{
						// Runs only while playerBehind is exactly one cell past destination, which
						// holds only if the search found a free cell for the player. Example: item
						// at 2, destination 3 and playerBehind 4 move both by +0.1 per step until
						// item x reaches 3.
						movingMode = true;
						if (GameManager.instance.itemToMove.transform.position.x < destination.x)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x + .1f,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							transform.position = new Vector3(transform.position.x + .1f,
							                                 transform.position.y,
							                                 transform.position.z);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							destination = nullDestination;
						}
						
						if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
						}
						
						else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
						}
					}
				}
				
				else if (GameManager.instance.itemToMove.transform.position.x > transform.position.x
				         && Input.GetKey(D) && !Input.GetKey(W) && !Input.GetKey(A) && !Input.GetKey(S))
				{
					// Logical D with the item on the +x side: the player faces it at yaw 90 and
					// pulls toward -x. The targets are item x - 1 and x - 2, and a step needs
					// playerBehind.x == destination.x - 1.
					moving = true;
					
					transform.localRotation = Quaternion.Euler(0, 90, 0);
					
					if (GameManager.instance.itemToMove.transform.position.x > transform.position.x
					    && destination == nullDestination)
					{
						movingMode = true;
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x - 1
							    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
							{
								if (!tile.containsObstacle)
									destination = tile.currentPos;
							}
							
							if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x - 2
							    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
							{
								if (!tile.containsObstacle)
									playerBehind = tile.currentPos;
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.x > transform.position.x &&
					    destination != nullDestination && playerBehind.x == destination.x - 1)
					{
						// Example: item at 5, destination 4 and playerBehind 3 meet the gate, and
						// both objects lose 0.1 in x per step until the item reaches 4.
						movingMode = true;
						if (GameManager.instance.itemToMove.transform.position.x > destination.x)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x - .1f,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							transform.position = new Vector3(transform.position.x - .1f,
							                                 transform.position.y,
							                                 transform.position.z);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z);
							
							destination = nullDestination;
						}
						
						if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
						}
						
						else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
						{
							transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
						}
					}
				}
				
				else if (GameManager.instance.itemToMove.transform.position.z > transform.position.z
				         && Input.GetKey(W) && !Input.GetKey(A) && !Input.GetKey(S) && !Input.GetKey(D))
				{
					// Logical W with the item on the +z side: the player faces it at yaw 0 and
					// pulls toward -z, with targets at item z - 1 and z - 2.
					moving = true;
					
					transform.localRotation = Quaternion.Euler(0, 0, 0);
					
					if (GameManager.instance.itemToMove.transform.position.z > transform.position.z
					    && destination == nullDestination)
					{
						movingMode = true;
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z - 1
							    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
							{
								if (!tile.containsObstacle)
									destination = tile.currentPos;
							}
							
							if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z - 2
							    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
							{
								if (!tile.containsObstacle)
									playerBehind = tile.currentPos;
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.z > transform.position.z &&
					    destination != nullDestination && playerBehind.y == destination.y - 1)
					{
						// The gate compares the y components, which hold world z: playerBehind
						// must lie one cell below destination in z.
						movingMode = true;
						if (GameManager.instance.itemToMove.transform.position.z > destination.y)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z - .1f);
							
							transform.position = new Vector3(transform.position.x,
							                                 transform.position.y,
							                                 transform.position.z - .1f);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 destination.y);
							
							destination = nullDestination;
						}
						
						if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
						{
							transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
						}
						
						else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
						{
							transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
						}
					}
				}
				
				else if (GameManager.instance.itemToMove.transform.position.z < transform.position.z
				         && Input.GetKey(S) && !Input.GetKey(W) && !Input.GetKey(A) && !Input.GetKey(D))
				{
					// Logical S with the item on the -z side: the player faces it at yaw 180 and
					// pulls toward +z, with targets at item z + 1 and z + 2.
					moving = true;
					
					transform.localRotation = Quaternion.Euler(0, 180, 0);
					
					if (GameManager.instance.itemToMove.transform.position.z < transform.position.z
					    && destination == nullDestination)
					{
						movingMode = true;
						foreach (Tile tile in FloorManager.instance.allTiles)
						{
							if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z + 1
							    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
							{
								if (!tile.containsObstacle)
									destination = tile.currentPos;
							}
							
							if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z + 2
							    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
							{
								if (!tile.containsObstacle)
									playerBehind = tile.currentPos;
							}
						}
					}
					
					else if (GameManager.instance.itemToMove.transform.position.z < transform.position.z &&
					    destination != nullDestination && playerBehind.y == destination.y + 1)
					{
						// Gate for the +z pull: playerBehind must be one cell above destination in
						// z before the item and player rise by 0.1 per step.
						movingMode = true;
						if (GameManager.instance.itemToMove.transform.position.z < destination.y)
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 GameManager.instance.itemToMove.transform.position.z + .1f);
							
							transform.position = new Vector3(transform.position.x,
							                                 transform.position.y,
							                                 transform.position.z + .1f);
						}
						
						else
						{
							GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
							                                                                 GameManager.instance.itemToMove.transform.position.y,
							                                                                 destination.y);
							
							destination = nullDestination;
						}
						
						if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
						{
							transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
						}
						
						else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
						{
							transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
						}
					}
				}

				// Releasing any direction key ends the pull, and a pending target is applied at
				// once through SnapObject.
				if (Input.GetKeyUp(W) || Input.GetKeyUp(A) ||Input.GetKeyUp(S) ||Input.GetKeyUp(D))
				{
					SnapObject();
				}
				
			}
			
			// Free walking with no item set: velocity along one of eight yaws, 45 degrees apart.
			if (GameManager.instance.itemToMove == null)
			{
				// Diagonals are tested before single keys. Opposite pairs such as W with S match
				// no diagonal and fall to whichever single key is tested first, S in that case.
				if (Input.GetKey(S) && Input.GetKey(A))
				{
					moving = true;
					movingMode = false;
					// A yaw of 45 gives forward (sin 45, 0, cos 45), about (0.71, 0, 0.71). S with
					// A therefore moves toward +x and +z at 5 units per second overall, between S
					// alone (+z) and A alone (+x).
					transform.localRotation = Quaternion.Euler(0,45,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else if (Input.GetKey(W) && Input.GetKey(A))
				{
					moving = true;
					movingMode = false;
					transform.localRotation = Quaternion.Euler(0,135,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else if (Input.GetKey(D) && Input.GetKey(S))
				{
					moving = true;
					movingMode = false;
					transform.localRotation = Quaternion.Euler(0,315,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else if (Input.GetKey(W) && Input.GetKey(D))
				{
					moving = true;
					movingMode = false;
					transform.localRotation = Quaternion.Euler(0,225,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else if (Input.GetKey(S))
				{
					// Single keys: S is yaw 0 (+z), A is 90 (+x), W is 180 (-z) and D is 270 (-x).
					moving = true;
					movingMode = false;
					transform.localRotation = Quaternion.Euler(0,0,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else if (Input.GetKey(A))
				{
					moving = true;
					movingMode = false;
					transform.localRotation = Quaternion.Euler(0,90,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else if (Input.GetKey(W))
				{
					moving = true;
					movingMode = false;
					transform.localRotation = Quaternion.Euler(0,180,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else if (Input.GetKey(D))
				{
					moving = true;
					movingMode = false;
					transform.localRotation = Quaternion.Euler(0,270,0);
					GetComponent<Rigidbody>().velocity = transform.forward * straight;
				}
				
				else
				{
					// No key held: stop and clear both flags so that the Idle animation is chosen
					// below.
					moving = false;
					movingMode = false;
					GetComponent<Rigidbody>().velocity = Vector3.zero;
				}
			}
			}

			else

			{
				// Stick walking while JoystickButton0 is up. The stick direction becomes a yaw
				// that changes continuously with the stick angle.
				if (!Input.GetKey(KeyCode.JoystickButton0))
				{
					// With both axes at zero nothing runs, and the velocity cleared at the top of
					// the step stays zero; the flags are cleared further down.
					if (Input.GetAxis ("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
					{
						moving = true;
						movingMode = false;

						if (Input.GetAxis("Vertical") > 0.0f && Input.GetAxis("Horizontal") > 0.0f)
						{
							// Each quadrant formula offsets the stick angle so that it meets the
							// neighbouring pure-axis yaws. Here H = V gives atan(1) = 45 and a yaw
							// of 180, and H = 1, V = 0.5 gives 225 - 26.57 = 198.43. As V shrinks
							// this tends to 225 (pure right); as H shrinks it tends to 135 (pure
							// up).
							rotation = 225 - Mathf.Abs(Mathf.Atan(Input.GetAxis("Vertical") / Input.GetAxis("Horizontal")) * Mathf.Rad2Deg);
						}
				
						else if (Input.GetAxis("Vertical") > 0.0f && Input.GetAxis("Horizontal") < 0.0f)
						{
							// Horizontal negative and Vertical positive: runs from 45 at pure left
							// to 135 at pure up; H = -1, V = 1 gives 90.
							rotation = 45 + Mathf.Abs(Mathf.Atan(Input.GetAxis("Vertical") / Input.GetAxis("Horizontal")) * Mathf.Rad2Deg);
						}
				
						else if (Input.GetAxis("Vertical") < 0.0f && Input.GetAxis("Horizontal") < 0.0f)
						{
							// Both axes negative: 45 minus the angle reaches down to about -45,
							// which Quaternion.Euler treats the same as 315 (pure down); H = V =
							// -1 gives 0.
							rotation = 45 - Mathf.Abs(Mathf.Atan(Input.GetAxis("Vertical") / Input.GetAxis("Horizontal")) * Mathf.Rad2Deg);
						}
				
						else if (Input.GetAxis("Vertical") < 0.0f && Input.GetAxis("Horizontal") > 0.0f)
						{
							// Horizontal positive and Vertical negative: runs from 225 at pure
							// right to 315 at pure down; H = 1, V = -1 gives 270.
							rotation = 225 + Mathf.Abs(Mathf.Atan(Input.GetAxis("Vertical") / Input.GetAxis("Horizontal")) * Mathf.Rad2Deg);
						}
				
						else if (Input.GetAxis("Vertical") == 0.0f && Input.GetAxis("Horizontal") < 0.0f)
						{
							// A zero axis is handled separately, so the atan division above only
							// ever divides by a non-zero Horizontal.
							rotation = 45;
						}
				
						else if (Input.GetAxis("Vertical") == 0.0f && Input.GetAxis("Horizontal") > 0.0f)
						{
							rotation = 225;
						}
				
						else if (Input.GetAxis("Vertical") < 0.0f && Input.GetAxis("Horizontal") == 0.0f)
						{
							rotation = 315;
						}

						else if (Input.GetAxis("Vertical") > 0.0f && Input.GetAxis("Horizontal") == 0.0f)
						{
							rotation = 135;
						}
				
						// The yaw is applied before the velocity, so forward already points in the
						// new direction.
						transform.localRotation = Quaternion.Euler(0, rotation, 0);
						GetComponent<Rigidbody>().velocity = transform.forward * straight;
					}
				}

				else if (Input.GetKey(KeyCode.JoystickButton0))
				{
					// With the button held, every step counts as pushing or pulling. With no item
					// set, the Push animation still plays whenever the stick is moved.
					movingMode = true;
					moving = true;
			
					// Only diagonal stick input acts here. Each quadrant maps to one world axis
					// and holds both a push (item ahead) and a pull (item behind); the chosen yaw
					// is applied at the end of the block.
					if (GameManager.instance.itemToMove != null)
					{
						// Up-right means world -z, matching the stick-walk yaw of 180 at H = V.
						// The first part pushes an item lying on the -z side toward item z - 1.
						if (Input.GetAxis("Vertical") > 0.0f && Input.GetAxis("Horizontal") > 0.0f)
						{
							if (GameManager.instance.itemToMove.transform.position.z < transform.position.z &&
							    Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f &&
							    destination == nullDestination)
							{
								// Faces -z toward the item. With no break in the loop below, the
								// last free matching tile becomes destination.
								rotation = 180f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z - 1
									    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}

								}
							}
					
							else if (GameManager.instance.itemToMove.transform.position.z < transform.position.z &&
							    destination != nullDestination)
							{
								movingMode = true;
								// Same stepping as the keyboard W push: 0.1 in -z per step, then
								// the item is set to destination.y.
								if (GameManager.instance.itemToMove.transform.position.z > destination.y)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z - .1f);
									
									transform.position = new Vector3(transform.position.x,
									                                 transform.position.y,
									                                 transform.position.z - .1f);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 destination.y);
									
									destination = nullDestination;
								}
								
								if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
								{
									transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
								}
								
								else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
								{
									transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
								}
							}
							
							else
							{
								// Walk fallback when the item is 0.5 or more off the player's x
								// column, as in the keyboard branches.
								if (GameManager.instance.itemToMove.transform.position.z < transform.position.z
								    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f))
								{
									SnapObject();
									moving = true;
									movingMode = false;									
									GetComponent<Rigidbody>().velocity = transform.forward * straight;
								}
							}
							
							// Second part, tested in the same step: pull an item lying on the +z
							// side toward -z, facing it at yaw 0, with destination at item z - 1
							// and playerBehind at z - 2. This part needs the item on the opposite
							// side from the push part, so at most one of the two sets a target in
							// a step.
							if (GameManager.instance.itemToMove.transform.position.z > transform.position.z
							    && destination == nullDestination)
							{
								rotation = 0f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z - 1
									    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}
									
									if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z - 2
									    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
									{
										if (!tile.containsObstacle)
											playerBehind = tile.currentPos;
									}
								}
							}
							
							else if (GameManager.instance.itemToMove.transform.position.z > transform.position.z &&
							    destination != nullDestination && playerBehind.y == destination.y - 1)
							{
								// Pull step, gated like the keyboard pull on playerBehind.y ==
								// destination.y - 1.
								movingMode = true;
								if (GameManager.instance.itemToMove.transform.position.z > destination.y)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z - .1f);
									
									transform.position = new Vector3(transform.position.x,
									                                 transform.position.y,
									                                 transform.position.z - .1f);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 destination.y);
									
									destination = nullDestination;
								}
								
								if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
								{
									transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
								}
								
								else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
								{
									transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
								}
							}
						}
						
						else if (Input.GetAxis("Vertical") > 0.0f && Input.GetAxis("Horizontal") < 0.0f)
						{
							// Up-left means world +x (the stick yaw is 90 at H = -V). Push an item
							// lying on the +x side to item x + 1, facing yaw 90.
							if (GameManager.instance.itemToMove.transform.position.x > transform.position.x &&
							    Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f &&
							    destination == nullDestination)
							{
								rotation = 90f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x + 1
									    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}
								}
							}
							
							else if (GameManager.instance.itemToMove.transform.position.x > transform.position.x &&
							    destination != nullDestination)
							{
								movingMode = true;
								if (GameManager.instance.itemToMove.transform.position.x < destination.x)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x + .1f,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									transform.position = new Vector3(transform.position.x + .1f,
									                                 transform.position.y,
									                                 transform.position.z);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									destination = nullDestination;
								}
								
								if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
								}
								
								else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
								}
							}
							
							else
							{
								if (GameManager.instance.itemToMove.transform.position.x > transform.position.x
								    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f))
								{
									SnapObject();
									moving = true;
									movingMode = false;									
									GetComponent<Rigidbody>().velocity = transform.forward * straight;									
								}
							}
							
							// Pull an item lying on the -x side toward +x, facing yaw 270, with
							// destination at item x + 1 and playerBehind at x + 2.
							if (GameManager.instance.itemToMove.transform.position.x < transform.position.x
							    && destination == nullDestination)
							{
								rotation = 270f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x + 1
									    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}
									
									if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x + 2
									    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
									{
										if (!tile.containsObstacle)
											playerBehind = tile.currentPos;
									}
								}
							}
							
							else if (GameManager.instance.itemToMove.transform.position.x < transform.position.x &&
							    destination != nullDestination && playerBehind.x == destination.x + 1)
							{
								// Steps only while playerBehind.x is one more than destination.x,
								// moving both objects 0.1 in +x per step.
								movingMode = true;
								if (GameManager.instance.itemToMove.transform.position.x < destination.x)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x + .1f,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									transform.position = new Vector3(transform.position.x + .1f,
									                                 transform.position.y,
									                                 transform.position.z);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									destination = nullDestination;
								}
								
								if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
								}
								
								else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
								}
							}
						}
						
						else if (Input.GetAxis("Vertical") < 0.0f && Input.GetAxis("Horizontal") < 0.0f)
						{
							// Down-left means world +z (the stick yaw is 0 at H = V < 0). Push an
							// item lying on the +z side to item z + 1, facing yaw 0.
							if (GameManager.instance.itemToMove.transform.position.z > transform.position.z &&
							    Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f &&
							    destination == nullDestination)
							{
								rotation = 0f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z + 1
									    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}
								}
							}
							
							else if (GameManager.instance.itemToMove.transform.position.z > transform.position.z &&
							    destination != nullDestination)
							{
								movingMode = true;
								if (GameManager.instance.itemToMove.transform.position.z < destination.y)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z + .1f);
									
									transform.position = new Vector3(transform.position.x,
									                                 transform.position.y,
									                                 transform.position.z + .1f);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 destination.y);
									
									destination = nullDestination;
								}
								
								if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
								{
									transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
								}
								
								else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
								{
									transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
								}
							}
							
							else
							{
								if (GameManager.instance.itemToMove.transform.position.z > transform.position.z
								    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.x - transform.position.x) < 0.50f))
								{
									SnapObject();
									moving = true;
									movingMode = false;									
									GetComponent<Rigidbody>().velocity = transform.forward * straight;									
								}
							}
							
							// Pull an item lying on the -z side toward +z, facing yaw 180, with
							// targets at item z + 1 and z + 2.
							if (GameManager.instance.itemToMove.transform.position.z < transform.position.z
							    && destination == nullDestination)
							{
								rotation = 180f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z + 1
									    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}
									
									if (tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z + 2
									    && tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x)
									{
										if (!tile.containsObstacle)
											playerBehind = tile.currentPos;
									}
								}
							}
							
							else if (GameManager.instance.itemToMove.transform.position.z < transform.position.z &&
							    destination != nullDestination && playerBehind.y == destination.y + 1)
							{
								movingMode = true;
								if (GameManager.instance.itemToMove.transform.position.z < destination.y)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z + .1f);
									
									transform.position = new Vector3(transform.position.x,
									                                 transform.position.y,
									                                 transform.position.z + .1f);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 destination.y);
									
									destination = nullDestination;
								}
								
								if (transform.position.x < GameManager.instance.itemToMove.transform.position.x - .05f)
								{
									transform.position = new Vector3(transform.position.x + .1f, transform.position.y, transform.position.z);
								}
								
								else if (transform.position.x > GameManager.instance.itemToMove.transform.position.x + .05f)
								{
									transform.position = new Vector3(transform.position.x - .1f, transform.position.y, transform.position.z);
								}
							}
						}
						
						else if (Input.GetAxis("Vertical") < 0.0f && Input.GetAxis("Horizontal") > 0.0f)
						{
							// Down-right means world -x (stick yaw 270). Push an item lying on the
							// -x side to item x - 1, facing yaw 270.
							if (GameManager.instance.itemToMove.transform.position.x < transform.position.x &&
							    Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f &&
							    destination == nullDestination)
							{
								rotation = 270f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x - 1
									    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}
								}
							}
							
							else if (GameManager.instance.itemToMove.transform.position.x < transform.position.x &&
							    destination != nullDestination)
							{
								movingMode = true;
								if (GameManager.instance.itemToMove.transform.position.x > destination.x)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x - .1f,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									transform.position = new Vector3(transform.position.x - .1f,
									                                 transform.position.y,
									                                 transform.position.z);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									destination = nullDestination;
								}
								
								if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
								}
								
								else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
								}
							}
							
							else
							{
								if (GameManager.instance.itemToMove.transform.position.x < transform.position.x
								    || !(Mathf.Abs(GameManager.instance.itemToMove.transform.position.z - transform.position.z) < 0.50f))
								{
									SnapObject();
									moving = true;
									movingMode = false;									
									GetComponent<Rigidbody>().velocity = transform.forward * straight;									
								}
							}
							
							// Pull an item lying on the +x side toward -x, facing yaw 90, with
							// targets at item x - 1 and x - 2.
							if (GameManager.instance.itemToMove.transform.position.x > transform.position.x
							    && destination == nullDestination)
							{
								rotation = 90f;
								movingMode = true;
								foreach (Tile tile in FloorManager.instance.allTiles)
								{
									if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x - 1
									    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
									{
										if (!tile.containsObstacle)
											destination = tile.currentPos;
									}
									
									if (tile.currentPos.x == GameManager.instance.itemToMove.transform.position.x - 2
									    && tile.currentPos.y == GameManager.instance.itemToMove.transform.position.z)
									{
										if (!tile.containsObstacle)
											playerBehind = tile.currentPos;
									}
								}
							}
							
							else if (GameManager.instance.itemToMove.transform.position.x > transform.position.x &&
							    destination != nullDestination && playerBehind.x == destination.x - 1)
							{
								movingMode = true;
								if (GameManager.instance.itemToMove.transform.position.x > destination.x)
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(GameManager.instance.itemToMove.transform.position.x - .1f,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									transform.position = new Vector3(transform.position.x - .1f,
									                                 transform.position.y,
									                                 transform.position.z);
								}
								
								else
								{
									GameManager.instance.itemToMove.transform.position = new Vector3(destination.x,
									                                                                 GameManager.instance.itemToMove.transform.position.y,
									                                                                 GameManager.instance.itemToMove.transform.position.z);
									
									destination = nullDestination;
								}
								
								if (transform.position.z < GameManager.instance.itemToMove.transform.position.z - .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + .1f);
								}
								
								else if (transform.position.z > GameManager.instance.itemToMove.transform.position.z + .05f)
								{
									transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - .1f);
								}
							}
							
						}
			
						// Applies whichever yaw the branches above chose; if none chose one, the
						// previous value is applied again.
						transform.localRotation = Quaternion.Euler(0, rotation, 0);
					}
				}
				
				//a frame may run no physics step, so the release is seen at the next one
				if (pushHeld && !Input.GetKey(KeyCode.JoystickButton0))
				{
					// Letting go of the button settles any pending target onto its tile and stops
					// the player.
					SnapObject();
				}
				// Stored after the check, so the next step compares against this step's button
				// state.
				pushHeld = Input.GetKey(KeyCode.JoystickButton0);
		
				// A centred stick clears both flags, covering walking and pushing alike, so Idle
				// is chosen below.
				if (Input.GetAxis("Vertical") == 0.0f && Input.GetAxis("Horizontal") == 0.0f)
				{
					moving = false;
					movingMode = false;
				}
			}
		
		// Animation choice: walking without a push plays Walk, no movement plays Idle and halts
		// the body, and movement during a push or pull plays Push.
		if (moving && !movingMode)
		{
			anim.Play("Walk");
			// With the default speed of 1, the Walk clip runs at twice its normal rate.
			anim.speed = 2 * speed;
		}
		else if (!moving)
		{
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			anim.Play("Idle");
			anim.speed = 1;
		}
		else if (movingMode)
		{
			// Push plays at a fixed rate of 2, whatever speed is set to.
			anim.Play("Push");
			anim.speed = 2.0f;
		}
		}

		else if (GameManager.instance.victorious || GameManager.instance.getCaught)
		{
			// Won or caught: only the animation is reset here; the velocity was already cleared at
			// the top of this step.
			anim.Play("Idle");
			anim.speed = 1f;
		}
		
		else
		{
			// Paused, in the introduction or in dialog: the player stops and idles.
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			anim.Play("Idle");
			anim.speed = 1;
		}
	}
}
