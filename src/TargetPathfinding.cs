/*
 * Drives a grid-walking character around a loop of waypoints, one leg at a time, from a
 * frame-counted Update. Update waits a set number of frames and plans a route to the first
 * waypoint with a greedy best-first search over FloorManager's tiles. It then redraws every leg of
 * the loop and rotates the waypoint list, after which StartMoving consumes the planned steps one
 * tile per arrival. Both searches share the tile fields comeFromTile, costSoFar and estCost, which
 * are reset after each successful search. Route tiles are marked yellow and reached tiles green,
 * and a failed search sets GameManager's getCaught, which stops all further planning and movement.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetPathfinding : MonoBehaviour {

    /// <summary>
    /// Scales both the per-frame step (0.05 × speed world units) and the walk animation rate (2 ×
    /// speed); at 5 a step is 0.25 units and the animation plays at 10×.
    /// </summary>
    public int speed = 5;
    Vector2 myCurrentPos;
    /// <summary>
    /// Waypoints as tile coordinates (world x, world z); index 0 is always the next waypoint
    /// because the list is rotated each time a leg is planned.
    /// </summary>
    public List<Vector2> targetLocation;
    /// <summary>
    /// Frame counter whose meaning depends on canMove: it counts up to 60 while idle before
    /// planning, and up to 10 after planning before steps begin.
    /// </summary>
    private int timer;
    /// <summary>
    /// Set true by a successful search and set false only when StartMoving runs out of steps.
    /// </summary>
    private bool canMove;
    /// <summary>
    /// Pending steps for the current leg, with the destination at index 0 and the next tile at the
    /// end, so steps are consumed by removing the last element.
    /// </summary>
    private List<Tile> generatedPaths;
    private Animator anim;
    public Sprite[] costumes;
    /// <summary>
    /// Read once per unpaused frame by Update and cleared after rerouting.
    /// </summary>
    public bool recalculationNeeded;
    /// <summary>
    /// When non-null during a mid-route reroute, the route goes to GameManager's itemDestination
    /// instead of the current leg's end.
    /// </summary>
    public GameObject tempTarget;
    public bool isDistracted;
    /// <summary>
    /// Every tile reached, each added once; nothing here clears it.
    /// </summary>
    public List<Tile> walkedPaths;
    private List<Tile> generatedPathsForShow;

    void Start() {
        generatedPaths = new List<Tile>();
        walkedPaths = new List<Tile>();
        // canMove false with timer 0 means the first leg is planned after 60 frames.
        canMove = false;
        timer = 0;
        anim = this.gameObject.GetComponent<Animator>();
        recalculationNeeded = false;
    }

    //Generate paths from current position to target position (The first path)
    private List<Tile> GeneratePath(Vector2 target) {
        generatedPaths = new List<Tile>();
        // The character's world x and z must equal a tile's currentPos exactly for the search to
        // start there; otherwise it starts from allTiles[0].
        myCurrentPos = new Vector2(transform.position.x, transform.position.z);
        Tile firstT = FloorManager.instance.allTiles[0];
        Tile initialT = FloorManager.instance.allTiles[0];
        
        //Setting up nodes traversal
        foreach(Tile t in FloorManager.instance.allTiles) {
            if(t.currentPos == myCurrentPos) {
                firstT = t;
                initialT = firstT;
                break;
            }
        }
        List<Tile> openPaths = new List<Tile>();
        List<Tile> visitedPaths = new List<Tile>();
        List<Tile> finishedPath = new List<Tile>();
        // Step count of the tile being expanded, so each neighbour gets its parent's cost plus
        // one; the choice of the next tile uses only estCost.
        int comeFromCost = 0;

        
        openPaths.Add(firstT);

        while(openPaths.Count != 0) {
            //If reach node is target
            if (firstT.currentPos == target) {
                finishedPath.Add(firstT);
                // Follows comeFromTile links back from the target and stops before the start tile,
                // so the list runs target-first and excludes the tile the character stands on;
                // e.g. route S→A→B→T gives [T, B, A], and a target on the start tile gives [S].
                while(finishedPath[finishedPath.Count - 1] != initialT && finishedPath[finishedPath.Count - 1].comeFromTile != initialT) {
                    finishedPath.Add(finishedPath[finishedPath.Count - 1].comeFromTile);
                }
                break;
            }
            //Accessing nearby nodes
            openPaths.Remove(firstT);
            visitedPaths.Add(firstT);
            // Checks the four grid neighbours at ±1 in x and ±1 in y; there are no diagonal moves.
            for (int j = 0; j < 4; j++) {
                Vector2 tempPos = firstT.currentPos;
                if (j == 0) {
                    tempPos.x += 1;
                } 
                else if (j == 1) {
                    tempPos.x -= 1;
                } 
                else if (j == 2) {
                    tempPos.y += 1;
                } 
                else if (j == 3) {
                    tempPos.y -= 1;
                }
                //Looking for nodes nearby and adding them as an adjacent node to the current node
                foreach(Tile t in FloorManager.instance.allTiles) {
                    // Each neighbour is found by a full scan of allTiles; a tile is added at most
                    // once per search because visited and open tiles are skipped, so its
                    // comeFromTile is fixed when it is first reached.
                    if(t.currentPos == tempPos && t.containsObstacle == false && !visitedPaths.Contains(t) && !openPaths.Contains(t)) {
                        //If the node has not been accessed yet, add it to openpaths
                        t.comeFromTile = firstT;
                        t.costSoFar = comeFromCost + 1;
                        t.estCost = FloorManager.instance.calculateHeuristicDist(t.currentPos, target);
                        openPaths.Add(t);
                    }
                }
            }
            //If the openPaths(Nodes that has not been accessed) become 0, failed to aquire path and get caught
            if(openPaths.Count == 0) {
                GameManager.instance.getCaught = true;
                // getCaught halts Update's main branch from the next frame on, so the null result
                // is not used for movement.
                return null;
            }
            //When its not 0, go to the next node
            firstT = openPaths[calculateBestOpenPath(openPaths)];
            comeFromCost = firstT.costSoFar;
        }
        //Returns Path
        canMove = true;
        // Tile search fields are cleared only after the path list is built, which keeps
        // comeFromTile intact during reconstruction.
        resetAllTiles();
        // Earlier colours are not cleared here, so several planned legs can show yellow at once.
        foreach(Tile f in finishedPath) {
            f.GetComponent<Renderer>().material.color = Color.yellow;
            f.isAPath = true;
            f.goUsing = this.gameObject;
        }
        // finishedPath[0] is the target tile, so each leg's destination gets a distinct material
        // instead of plain yellow.
        finishedPath[0].GetComponent<Renderer>().material = finishedPath[0].materials[3];
        return finishedPath;
    }


    //Generate the rest of the paths based on the targetLocation
    private List<Tile> GenerateWorldPath(Vector2 lastPos, Vector2 target) {
        // Same search as GeneratePath but starting at a given waypoint instead of the character's
        // position, and without touching generatedPaths; it still sets canMove on success and
        // getCaught on failure.
        myCurrentPos = lastPos;
        Tile firstT = FloorManager.instance.allTiles[0];
        Tile initialT = FloorManager.instance.allTiles[0];

        //Setting up nodes traversal
        foreach (Tile t in FloorManager.instance.allTiles) {
            if (t.currentPos == myCurrentPos) {
                firstT = t;
                initialT = firstT;
                break;
            }
        }
        List<Tile> openPaths = new List<Tile>();
        List<Tile> visitedPaths = new List<Tile>();
        List<Tile> finishedPath = new List<Tile>();
        int comeFromCost = 0;


        openPaths.Add(firstT);

        while (openPaths.Count != 0) {
            if (firstT.currentPos == target) {
                finishedPath.Add(firstT);
                while (finishedPath[finishedPath.Count - 1] != initialT && finishedPath[finishedPath.Count - 1].comeFromTile != initialT) {
                    finishedPath.Add(finishedPath[finishedPath.Count - 1].comeFromTile);
                }
                break;
            }
            openPaths.Remove(firstT);
            visitedPaths.Add(firstT);
            for (int j = 0; j < 4; j++) {
                //Accessing nearby nodes
                Vector2 tempPos = firstT.currentPos;
                if (j == 0) {
                    tempPos.x += 1;
                }
                else if (j == 1) {
                    tempPos.x -= 1;
                }
                else if (j == 2) {
                    tempPos.y += 1;
                }
                else if (j == 3) {
                    tempPos.y -= 1;
                }
                //Looking for nodes nearby and adding them as an adjacent node to the current node
                foreach (Tile t in FloorManager.instance.allTiles) {
                    if (t.currentPos == tempPos && t.containsObstacle == false && !visitedPaths.Contains(t) && !openPaths.Contains(t)) {
                        t.comeFromTile = firstT;
                        t.costSoFar = comeFromCost + 1;
                        t.estCost = FloorManager.instance.calculateHeuristicDist(t.currentPos, target);
                        openPaths.Add(t);
                    }
                }
            }
            //If the openPaths(Nodes that has not been accessed) become 0, failed to aquire path and get caught
            if (openPaths.Count == 0) {
                GameManager.instance.getCaught = true;
                return null;
            }
            //When its not 0, go to the next node
            firstT = openPaths[calculateBestOpenPath(openPaths)];
            comeFromCost = firstT.costSoFar;
        }
        //Returns Path
        canMove = true;
        resetAllTiles();
        foreach (Tile f in finishedPath) {
            f.GetComponent<Renderer>().material.color = Color.yellow;
            f.isAPath = true;
            f.goUsing = this.gameObject;
        }
        finishedPath[0].GetComponent<Renderer>().material = finishedPath[0].materials[3];
        return finishedPath;
    }


    //Resets all tile for the next pathfinding query
    private void resetAllTiles() {
        foreach (Tile t in FloorManager.instance.allTiles) {
            t.costSoFar = 0;
            t.estCost = 0;
            t.comeFromTile = FloorManager.instance.allTiles[0];
        }
    }

    //Find the closest node/tile nearby that has the closest heuristic choice
    private int calculateBestOpenPath(List<Tile> calTile) {
        int elementTile = 0;
        // -1 acts as a sentinel so the first tile is always taken, and strict < keeps the earliest
        // of equal costs; e.g. estCosts [4, 2, 2, 3] return index 1.
        int costEstimate = -1;
        for (int i = 0; i < calTile.Count; i++) {
            if (calTile[i].estCost < costEstimate || costEstimate == -1) {
                elementTile = i;
                costEstimate = calTile[i].estCost;
            }
        }
        return elementTile;
    } 



    //Move to the next node
    private void StartMoving() {
        
        anim.Play("Walk");
        anim.speed = 2f*speed;
        // The next step is the last list element.
        if (generatedPaths.Count > 0) {
            Vector3 vector3MovingTo = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
            Vector3 vector3Current = transform.position;
            Vector2 myCurrent = new Vector2(transform.position.x, transform.position.z);
            Vector2 pointMovingTo = generatedPaths[generatedPaths.Count - 1].currentPos;
            // Moves along x first, then z, by 0.05 × speed per frame, facing the direction of
            // travel (90° for +x, 270° for −x, 0° for +z, 180° for −z); at speed 5 a one-tile step
            // takes four frames before the snap.
            if (Vector2.Distance(myCurrent, pointMovingTo) > .1f) {
                if (vector3Current.x < vector3MovingTo.x) {
                    transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
                    vector3Current.x += .05f*speed;
                }
                else if (vector3Current.x > vector3MovingTo.x) {
                    transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
                    vector3Current.x -= .05f*speed;
                }
                else if (vector3Current.z < vector3MovingTo.z) {
                    transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    vector3Current.z += .05f*speed;
                }
                else if (vector3Current.z > vector3MovingTo.z) {
                    transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    vector3Current.z -= .05f*speed;
                }
                transform.position = vector3Current;
            }
            else {
                // Within 0.1 units the position snaps to the tile centre, so the fixed-size steps
                // always end exactly on the tile.
                transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                if(!walkedPaths.Contains(generatedPaths[generatedPaths.Count - 1])) {
                    walkedPaths.Add(generatedPaths[generatedPaths.Count - 1]);
                }
                generatedPaths[generatedPaths.Count - 1].isWalkedPath = true;
                generatedPaths[generatedPaths.Count - 1].GetComponent<Renderer>().material.color = Color.green;
                generatedPaths[generatedPaths.Count - 1].isAPath = false;
                // Removing the reached tile makes the new last element the next step; isDistracted
                // below is cleared on every tile reached, not only on the last one.
                generatedPaths.RemoveAt(generatedPaths.Count - 1);
                //Reset distracted state when reach its destination
                isDistracted = false;

            }
        }
        else {   
            anim.Play("Idle");
            anim.speed = 1f;
            canMove = false;
            // Out of steps: timer −15 makes Update wait 75 frames (from −15 up to 60) before
            // planning the next leg.
            timer = -15;
        }
    }
    //Generate all the paths from target locations, except the first one
    private void GenerateAllPaths(){
        // Closes the loop first: with waypoints [A, B, C] it plans C→A, then A→B and B→C, used
        // only for the tile marks they leave because the returned lists are discarded; at least
        // one waypoint is required.
        GenerateWorldPath(targetLocation[targetLocation.Count - 1], targetLocation[0]);
        for (int i = 0; i < targetLocation.Count - 1; i++) {
            GenerateWorldPath(targetLocation[i], targetLocation[i + 1]);
        }
    }

    /// <summary>
    /// Runs once per frame, so every wait here is counted in frames, not seconds.
    /// </summary>
    void Update() {
        //Making sure the enemy is not floating, or sinking
        transform.position = new Vector3(transform.position.x, .5f, transform.position.z);
        //If the game is not stopping
        if (!GameManager.instance.isPaused
            && !GameManager.instance.victorious
            && !GameManager.instance.introduction
            && !GameManager.instance.getCaught) {
            //Only recalculate when walked / or given distraction
            if (recalculationNeeded == true) {
                // Mid-route reroute: snap to the pending step tile, wipe all tile marks, then plan
                // again from there.
                if (canMove == true) {
                    //If there's no distraction
                    if (tempTarget == null) {
                        if (generatedPaths.Count > 0) {
                            transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                        }
                        foreach (Tile t in FloorManager.instance.allTiles) {
                            t.GetComponent<Renderer>().material.color = Color.white;
                            t.isAPath = false;
                            t.goUsing = null;
                            t.isWalkedPath = false;
                        }
                        // generatedPaths[0] is the current leg's destination, so this reroute
                        // keeps the same goal from the new position; with no steps left only the
                        // loop is redrawn.
                        if (generatedPaths.Count > 0) {
                            generatedPaths = GeneratePath(generatedPaths[0].currentPos);
                        }
                        GenerateAllPaths();
                        // With canMove still true, a timer of 0 pauses movement for ten frames
                        // before stepping resumes.
                        timer = 0;
                    }
                    //If there's a disctraction
                    else if (tempTarget) {
                        // Distraction reroute heads for the item's world x and z; the loop legs
                        // are still redrawn afterwards.
                        if (generatedPaths.Count > 0) {
                            transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                        }
                        foreach (Tile t in FloorManager.instance.allTiles) {
                            t.GetComponent<Renderer>().material.color = Color.white;
                            t.isAPath = false;
                            t.goUsing = null;
                            t.isWalkedPath = false;
                        }
                        Vector2 newTarget = new Vector2(GameManager.instance.itemDestination.x, GameManager.instance.itemDestination.z);
                        generatedPaths = GeneratePath(newTarget);
                        GenerateAllPaths();
                        timer = 0;
                    }
                }
                else {
                    //If there has been walked paths before, it will try to regenerate the generatedpaths backwards
                    foreach (Tile t in FloorManager.instance.allTiles) {
                        t.GetComponent<Renderer>().material.color = Color.white;
                        t.isAPath = false;
                        t.goUsing = null;
                        t.isWalkedPath = false;
                    }
                    GenerateAllPaths();
                    timer = 0;
                    
                }
                //recalculate is true again when walked once
                recalculationNeeded = false;
            }
            //Timer is to start calculating paths to the first target in targetLocation, and move the first target to the end
            if (timer < 60 && canMove == false) {
                timer++;
            }
            else if (timer >= 60 && canMove == false) {
                // A successful search sets canMove and switches Update to the movement countdown;
                // the waypoint is moved to the end only after GenerateAllPaths has drawn the loop
                // in the old order.
                generatedPaths = GeneratePath(targetLocation[0]);
                GenerateAllPaths();
                targetLocation.Add(targetLocation[0]);
                targetLocation.RemoveAt(0);
                // The movement countdown below already raises timer to 1 in this same frame, so
                // StartMoving first runs ten frames after planning.
                timer = 0;
            }
            //After a period of time generating the paths, it will start to move.
            if (timer < 10 && canMove == true) {
                timer++;
            }
            else if (timer >= 10 && canMove == true) {
                // Once the countdown ends, StartMoving runs every frame until it runs out of steps
                // and resets canMove.
                StartMoving();
            }
        }
        else if (GameManager.instance.getCaught) {
            anim.Play("Idle");
            anim.speed = 1f;
        }
        else if (GameManager.instance.victorious) {
            anim.Play("Abducted");
            anim.speed = 1f;
        }
    }
}
