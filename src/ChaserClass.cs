/*
 * Moves this object over the floor grid toward a thrown item once tempTarget is set from outside.
 * Update works in stages across frames: it first turns toward GameManager's itemDestination, next
 * calls GeneratePath to the item's tile, then calls StartMoving every frame. GeneratePath runs a
 * greedy best-first search over FloorManager's shared tiles, writing comeFromTile, costSoFar and
 * estCost onto them, and returns a route listed from the goal back toward the start. StartMoving
 * consumes that list from its end one tile at a time, marking each reached tile as walked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChaserClass : MonoBehaviour
{
    private Vector2 myCurrentPos;
    public List<Vector2> targetLocation;

    public int speed = 5;
    private List<Tile> generatedPaths;

    private Animator anim;

    public Sprite[] costumes;

    public bool recalculationNeeded;
    public GameObject tempTarget;

    public bool isDistracted;
    public List<Tile> walkedPaths;
    //for debugging
    List<Tile> generatedPathsForShow;

    /// <summary>
    /// False until a route to the item has been requested, after which Update only calls
    /// StartMoving; this flag and canSeeItem are set back only in Start.
    /// </summary>
    bool moveToTemp;

    bool canSeeItem;

    void Start()
    {
        generatedPaths = new List<Tile>();
        walkedPaths = new List<Tile>();
        anim = gameObject.GetComponent<Animator>();

        recalculationNeeded = false;
        moveToTemp = false;
        canSeeItem = true;
    }

    /// <summary>
    /// Returns the route from the goal back to the tile after the start, or null after setting
    /// GameManager's getCaught when the search runs out of open tiles.
    /// </summary>
    List<Tile> GeneratePath(Vector2 target)
    {
        generatedPaths = new List<Tile>();
        // The start tile is found by exact equality with the x/z position, so the object must sit
        // on a tile centre; with no match allTiles[0] is used.
        myCurrentPos = new Vector2(transform.position.x, transform.position.z);
        Tile startTile = FloorManager.instance.allTiles[0];
        Tile actualStarting = FloorManager.instance.allTiles[0];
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

                // Follows comeFromTile links back until the next link is the start tile, which is
                // left out: for S→A→B→T the list becomes [T, B, A], so the first step is the last
                // element; a goal on the start tile gives [S].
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

                foreach (Tile t in FloorManager.instance.allTiles)
                {

                    // A tile joins the open list at most once, so its comeFromTile keeps the
                    // parent from first discovery; obstacle tiles are never entered.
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
            if (waiting.Count == 0)
            {
                GameManager.instance.getCaught = true;
                return null;
            }

            // The pick uses estCost alone; costSoFar is carried forward but never ranks tiles, so
            // the route found need not be the shortest.
            startTile = waiting[calculateBestOpenPath(waiting)];
            costs = startTile.costSoFar;
        }

        // Search values are wiped on all tiles only on success, before the route tiles are marked
        // with isAPath and this object.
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
    /// Linear scan for the smallest estCost; -1 means nothing seen yet and the strict &lt; keeps
    /// the first of equal values, so estCosts [3, 1, 1] give index 1.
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

        if (generatedPaths != null && generatedPaths.Count > 0)
        {
            // The list's last element is the next tile to step onto.
            Vector3 target = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
            Vector3 temp = transform.position;

            Vector2 actualCurrent = new Vector2(transform.position.x, transform.position.z);
            Vector2 targetVec = generatedPaths[generatedPaths.Count - 1].currentPos;
            // Each frame moves 0.05 × speed along x first, then z; at speed 5 that is 0.25 units,
            // so a one-tile step takes about four frames before this 0.1 check fails.
            if (Vector2.Distance(actualCurrent, targetVec) > 0.1f)
            {
                //Rotation

                if (temp.x < target.x)
                {
                    transform.localRotation = Quaternion.Euler(0, 90, 0);
                    temp.x += 0.05f * speed;
                }
                else if (temp.x > target.x)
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
                // Snapping to the exact tile centre keeps the position equal to a tile's
                // currentPos, which the start lookup in GeneratePath needs.
                transform.position = new Vector3(generatedPaths[generatedPaths.Count - 1].currentPos.x, transform.position.y, generatedPaths[generatedPaths.Count - 1].currentPos.y);
                if (!walkedPaths.Contains(generatedPaths[generatedPaths.Count - 1]))
                {
                    walkedPaths.Add(generatedPaths[generatedPaths.Count - 1]);
                }
                generatedPaths[generatedPaths.Count - 1].isWalkedPath = true;
                generatedPaths[generatedPaths.Count - 1].isAPath = false;
                generatedPaths.RemoveAt(generatedPaths.Count - 1);
                isDistracted = false;
            }
        }
        //Waiting Animation at End
        else
        {
            anim.Play("Idle");
            anim.speed = 1;
        }
    }

    void Update()
    {
        // Height is pinned to 0.5 every frame, even while paused.
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);

        if (!GameManager.instance.isPaused && !GameManager.instance.victorious && !GameManager.instance.introduction)
        {

            //Catching Item
            if(tempTarget != null)
            {
                if(canSeeItem)
                {
                    // Only the yaw from LookAt is kept, so the object turns toward the item
                    // without tilting.
                    transform.LookAt(GameManager.instance.itemDestination);
                    transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
                    canSeeItem = false;
                }
                //Search Item
                else if ((tempTarget != null) && !moveToTemp)
                {
                    anim.Play("Idle");
                    anim.speed = 1;
                    // The item position is floored to whole tile coordinates so it can equal a
                    // tile's currentPos in the goal test.
                    generatedPaths = GeneratePath(new Vector2(Mathf.FloorToInt(tempTarget.transform.position.x), Mathf.FloorToInt(tempTarget.transform.position.z)));

                    moveToTemp = true;
                    
                }
                else if ((tempTarget != null) && moveToTemp)
                {
                    StartMoving();
                }
            }
            


        }
    }
}
