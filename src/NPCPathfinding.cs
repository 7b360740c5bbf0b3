/*
 * Drives a patrolling guard through a frame counter and a few flags. While canMove is false, timer
 * counts to 75 frames, then GeneratePath routes to the first waypoint and the waypoint list
 * rotates so the legs loop; once a route exists, timer counts 10 more frames and StartMoving walks
 * it, and an empty route ends the leg with timer at -200. When GameManager reports a thrown
 * object, the guard halts, faces the item's destination and waits up to two seconds; if tempTarget
 * is set meanwhile, it routes to the item and puts the consumed waypoint back at the front.
 * recalculationNeeded asks for a fresh route from the next tile.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NPCPathfinding : MonoBehaviour
{
    private Vector2 myCurrentPos;
    public List<Vector2> targetLocation;
    public int speed = 5;
    /// <summary>
    /// Counts frames, not seconds, and can be negative after a leg ends.
    /// </summary>
    private int timer;
    /// <summary>
    /// True only between a successful GeneratePath and StartMoving finding the route empty; it
    /// selects which half of Update runs.
    /// </summary>
    private bool canMove;
    private List<Tile> generatedPaths;

    private Animator anim;

    public Sprite[] costumes;

    public bool recalculationNeeded;
    public GameObject tempTarget;

    public bool isDistracted;
    public List<Tile> walkedPaths;
    //for debugging
    List<Tile> generatedPathsForShow;

    bool moveToTemp;

    bool canSeeItem;
    /// <summary>
    /// Seconds spent facing a thrown item, summed from Time.deltaTime; reaching two clears
    /// GameManager's objThrown.
    /// </summary>
    float tempTimer;
    void Start()
    {
        generatedPaths = new List<Tile>();
        walkedPaths = new List<Tile>();
        canMove = false;
        timer = 0;
        anim = gameObject.GetComponent<Animator>();

        recalculationNeeded = false;
        moveToTemp = false;

        canSeeItem = true;
        tempTimer = 0;
    }

    /// <summary>
    /// Same best-first search as ChaserClass.GeneratePath, returning the route from the goal back
    /// to the tile after the start, or null with getCaught set; on success it also sets canMove,
    /// which starts the walk delay in Update.
    /// </summary>
    List<Tile> GeneratePath(Vector2 target)
    {
        generatedPaths = new List<Tile>();
        myCurrentPos = new Vector2(transform.position.x, transform.position.z);
        Tile startTile = FloorManager.instance.allTiles[0];
        Tile actualStarting = FloorManager.instance.allTiles[0];
        // Needs an exact match of the x/z position with a tile's currentPos, which is why Update
        // snaps the guard onto a tile before re-routing; with no match allTiles[0] is the start.
        foreach (Tile t in FloorManager.instance.allTiles)
        {
            if (t.currentPos == myCurrentPos)
            {
                startTile = t;
                actualStarting = startTile;
                break;
            }
        }
        List<Tile> waiting = new List<Tile>();
        List<Tile> closedTile = new List<Tile>();
        List<Tile> calculatedTiles = new List<Tile>();

        int costs = 0;
        waiting.Add(startTile);

        while (waiting.Count != 0)
        {
            //Destination Reached
            if (startTile.currentPos == target)
            {
                calculatedTiles.Add(startTile);

                // For a route S→A→B→T this yields [T, B, A]: the start is left out and StartMoving
                // consumes from the end; a goal on the start tile gives [S].
                while (calculatedTiles[calculatedTiles.Count - 1] != actualStarting && calculatedTiles[calculatedTiles.Count - 1].comeFromTile != actualStarting)
                {
                    calculatedTiles.Add(calculatedTiles[calculatedTiles.Count - 1].comeFromTile);
                }

                break;
            }

            waiting.Remove(startTile);
            closedTile.Add(startTile);

            for (int i = 0; i < 4; i++)
            {
                Vector2 direc = startTile.currentPos;

                // Right
                if (i == 0)
                {
                    direc.x += 1;
                }
                // Left
                else if (i == 1)
                {
                    direc.x -= 1;
                }
                // above
                else if (i == 2)
                {
                    direc.y += 1;
                }
                // below
                else if (i == 3)
                {
                    direc.y -= 1;
                }

                foreach(Tile t in FloorManager.instance.allTiles)
                {
                   
                    // Tiles already open or closed are skipped, so comeFromTile is fixed at first
                    // discovery.
                    if ((t.currentPos == direc) && (!t.containsObstacle) && !closedTile.Contains(t) && !waiting.Contains(t))
                    {
                        t.comeFromTile = startTile;
                        t.costSoFar = costs + 1;
                        t.estCost = FloorManager.instance.calculateHeuristicDist(t.currentPos, target);
                        waiting.Add(t);

                    }
                }             
            }

            //no way
            if(waiting.Count == 0)
            {
                // canMove is left as it was on this early return.
                GameManager.instance.getCaught = true;
                return null;
            }

            startTile = waiting[calculateBestOpenPath(waiting)];
            costs = startTile.costSoFar;
        }

        canMove = true;

        resetAllTiles();

        foreach (Tile t in calculatedTiles)
        {
            t.isAPath = true;
            t.goUsing = gameObject;
        }

        return calculatedTiles;
    }

    void resetAllTiles()
    {
        foreach (Tile t in FloorManager.instance.allTiles)
        {
            t.costSoFar = 0;
            t.estCost = 0;
            t.comeFromTile = FloorManager.instance.allTiles[0];
        }
    }

    /// <summary>
    /// Returns the index of the lowest estCost, the first one on ties, so [4, 2, 2] gives 1; -1
    /// marks that nothing has been seen yet.
    /// </summary>
    int calculateBestOpenPath(List<Tile> calTile)
    {
        int costIndex = 0;
        int lowCost = -1;

        for (int i = 0; i < calTile.Count; i++)
        {
            if ((calTile[i].estCost < lowCost) || (lowCost == -1))
            {
                costIndex = i;
                lowCost = calTile[i].estCost;
            }
        }

        return costIndex;
    }

    void StartMoving()
    {
        // The walk animation is set on every call, at 2 × speed (10 by default), and only the
        // empty-route branch switches it to Idle.
        anim.Play("Walk");
        anim.speed = 2 * speed;
        if (generatedPaths != null && generatedPaths.Count > 0)
        {
            Vector3 target = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
            Vector3 temp = transform.position;

            Vector2 actualCurrent = new Vector2(transform.position.x, transform.position.z);
            Vector2 targetVec = generatedPaths[generatedPaths.Count - 1].currentPos;
            // Steps of 0.05 × speed per frame (0.25 at speed 5), x before z; within 0.1 of the
            // tile the else branch snaps onto it.
            if (Vector2.Distance(actualCurrent, targetVec) > 0.1f)
            {
                //Rotation
                
                if (temp.x < target.x)
                {
                    transform.localRotation = Quaternion.Euler(0, 90, 0);
                    temp.x += 0.05f * speed;
                }
                else if(temp.x > target.x)
                {
                    transform.localRotation = Quaternion.Euler(0, 270, 0);
                    temp.x -= 0.05f * speed;
                }
                else if (temp.z < target.z)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    temp.z += 0.05f * speed;
                }
                else if (temp.z > target.z)
                {
                    transform.localRotation = Quaternion.Euler(0, 180, 0);
                    temp.z -= 0.05f * speed;
                }


                transform.position = temp;
            }
            else
            {
                transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                if (!walkedPaths.Contains(generatedPaths[generatedPaths.Count - 1]))
                {
                    walkedPaths.Add(generatedPaths[generatedPaths.Count - 1]);
                }
                generatedPaths[generatedPaths.Count - 1].isWalkedPath = true;
                generatedPaths[generatedPaths.Count - 1].isAPath = false;
                generatedPaths.RemoveAt(generatedPaths.Count - 1);
                isDistracted = false;
                // Clearing the item state at every reached tile means that, after the first step
                // of an item route, Update falls to the look-and-wait branch while objThrown is
                // set, then to the plain StartMoving call.
                tempTarget = null;
                moveToTemp = false;
            }
        }
        //Waiting Animation at End
        else
        {
            anim.Play("Idle");
            anim.speed = 1;
            canMove = false;
            // Ends the leg: the idle branch counts from -200 up to 75, a pause of 275 frames,
            // before routing to the next waypoint.
            timer = -200;
        }
    }

    void Update()
    {
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);

        //Start Moving Again After Recalculate
        if (!GameManager.instance.isPaused && !GameManager.instance.victorious && !GameManager.instance.introduction)
        {
            // Handled once per request, as the flag is cleared at the end of this block.
            if (recalculationNeeded)
            {
                if (canMove)
                {
                    //Start On a Tile
                    if(tempTarget == null)
                    {
                        // Puts the guard on the next route tile so GeneratePath's exact start
                        // lookup succeeds.
                        if(generatedPaths.Count > 0)
                        {
                            transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                        }
                        
                        // Clears marks on every tile, including ones other objects set through
                        // goUsing.
                        foreach(Tile t in FloorManager.instance.allTiles)
                        {
                            t.isAPath = false;
                            t.goUsing = null;
                            t.isWalkedPath = false;
                        }

                            // generatedPaths[0] is the goal, since the list runs from goal to
                            // start, so the guard re-routes to the same destination; timer 0
                            // restarts the 10-frame delay.
                            generatedPaths = GeneratePath(generatedPaths[0].currentPos);
                        timer = 0;
                        
                        
                    }
                    //Start on Non Tile
                    else if (tempTarget)
                    {
                        //Get Back on the Start of Previous Tile
                        transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                        foreach (Tile t in FloorManager.instance.allTiles)
                        {
                            t.isAPath = false;
                            t.goUsing = null;
                            t.isWalkedPath = false;
                        }
                        //GetBack To Move To Item

                            Vector2 itemVector = new Vector2(GameManager.instance.itemDestination.x, GameManager.instance.itemDestination.z);
                            // Re-routes toward the item's landing point instead of the old goal.
                            generatedPaths = GeneratePath(itemVector);
                        timer = 0;
                    }

                }
                else
                {
                    // Not walking: only marks are cleared, and timer 0 restarts the full 75-frame
                    // wait, even if it was counting up from -200.
                    foreach (Tile t in FloorManager.instance.allTiles)
                    {
                        t.isAPath = false;
                        t.goUsing = null;
                        t.isWalkedPath = false;
                    }
                    timer = 0;
                }
                recalculationNeeded = false;
            }

            //When object is thrown, before the monster could start moving
            if(timer < 75 && !canMove)
            {
                // While idle, a thrown object freezes timer, since timer++ runs only when
                // objThrown is false.
                if(GameManager.instance.objThrown)
                {
                    //Generate Path To Temp Target
                    if ((tempTarget == null) && !moveToTemp)
                    {
                        anim.Play("Idle");
                        anim.speed = 1;
                        
                        // The first frame faces the item, keeping yaw only; later frames wait up
                        // to two seconds, then objThrown is cleared and the guard returns to
                        // counting.
                        if(canSeeItem)
                        {
                            transform.LookAt(GameManager.instance.itemDestination);
                            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
                            canSeeItem = false;
                        }
                        else if(tempTimer < 2)
                        {
                            tempTimer += Time.deltaTime;
                        }
                        else
                        {
                            GameManager.instance.objThrown = false;
                            canSeeItem = true;
                            tempTimer = 0;
                        }

                        
                    }
                    //Search Item
                    if ((tempTarget != null) && !moveToTemp)
                    {
                        // This is a separate if, so a tempTarget that appears during the wait is
                        // acted on in the same frame; its position is floored to match a tile's
                        // currentPos.
                        anim.Play("Idle");
                        anim.speed = 1;
                        generatedPaths = GeneratePath(new Vector2(Mathf.FloorToInt(tempTarget.transform.position.x), Mathf.FloorToInt(tempTarget.transform.position.z)));

                        moveToTemp = true;
                    }
                    else if ((tempTarget != null) && moveToTemp)
                    {
                        StartMoving();
                    }
                }
                else
                {
                    timer++;
                }
                
            }
            //Initial Case
            else if(timer >= 75 && !canMove)
            {
                // Rotates the waypoints: [A, B, C] routes to A and becomes [B, C, A], so the legs
                // loop in order.
                generatedPaths = GeneratePath(targetLocation[0]);
                targetLocation.Add(targetLocation[0]);
                targetLocation.RemoveAt(0);
                timer = 0;
            }

			// A 10-frame delay before walking; if a route was made while timer was negative, the
			// count runs up from that value.
			if (timer < 10 && canMove)
			{
				timer++;
			}
			else if (timer >= 10 && canMove)
			{
                if (GameManager.instance.objThrown)
                {
                    // Starts the alert only if it is not already playing, so it is not restarted
                    // on each frame of the reaction.
                    if(!AudioManager.instance.humanAlert.isPlaying)
                    {
                        AudioManager.instance.AlertHuman();
                    }

                    //Generate Path To Temp Target
                    if ((tempTarget == null) && !moveToTemp)
                    {
                        anim.Play("Idle");
                        anim.speed = 1;
                        
                        if(canSeeItem)
                        {
                            // Snaps onto the next route tile before turning, so the guard halts on
                            // a tile centre rather than mid-step.
                            transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                            transform.LookAt(GameManager.instance.itemDestination);
                            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
                            canSeeItem = false;
                        }
                        else if(tempTimer < 2)
                        {
                            tempTimer += Time.deltaTime;
                        }
                        else
                        {
                            GameManager.instance.objThrown = false;
                            canSeeItem = true;
                            tempTimer = 0;
                        }
                    }
                    //Search Item
                    if ((tempTarget != null) && !moveToTemp)
                    {
                        anim.Play("Idle");
                        anim.speed = 1;
                        // Undoes the last rotation: [B, C, A] becomes [A, B, C], so after the item
                        // the guard heads again for the waypoint it was walking to.
                        targetLocation.Insert(0, targetLocation[targetLocation.Count - 1]);
                        targetLocation.RemoveAt(targetLocation.Count - 1);
                        generatedPaths = GeneratePath(new Vector2(Mathf.FloorToInt(tempTarget.transform.position.x), Mathf.FloorToInt(tempTarget.transform.position.z)));

                        moveToTemp = true;
                    }
                    else if ((tempTarget != null) && moveToTemp)
                    {
                        StartMoving();
                    }
                }
                else
                {
                    // No thrown object: keep walking the current route, or end the leg when it is
                    // empty.
                    StartMoving();
                }
                
            }

            
        }
    }
}
