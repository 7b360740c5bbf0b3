/*
 * A floor cell that holds pathfinding fields and flags which other scripts read. Trigger events
 * mark the tile as holding an obstacle when a Target, NPC or MoveableObj enters, and clear that
 * mark on exit. A MoveableObj entering a tile on a path flags the owning pathfinder to
 * recalculate; on a walked tile it also resets that target's walked tiles. A "Destroyer" removes
 * the tile from FloorManager's list and destroys it.
 */
using UnityEngine;


public class Tile : MonoBehaviour
{
    public Vector2 currentPos;
    public Tile comeFromTile; 
    public int costSoFar; 
    public int estCost;
    public Material[] materials;
    public bool containsObstacle;
    public bool isAPath;
    public bool containsNPC;
    public bool isWalkedPath;
    /// <summary>
    /// This is the object whose path runs through the tile. The MoveableObj handling reads it for
    /// its TargetPathfinding or NPCPathfinding component.
    /// </summary>
    public GameObject goUsing;

    void Start()
    {
        if (materials.Length > 0)
        {
            GetComponent<Renderer>().material = materials[0];
        }

        // This needs FloorManager.instance.allTiles to hold at least one tile. Tiles spawned by
        // FloorManager.Start run their own Start after that list is filled.
        comeFromTile = FloorManager.instance.allTiles[0];
        // For grid tiles this sets the same value FloorManager gave: a tile placed at (3, -0.1, 5)
        // gets (3, 5).
        currentPos = new Vector2(transform.position.x, transform.position.z);
        costSoFar = 0;
        estCost = 0;
        isAPath = false;
    }

    void OnTriggerEnter(Collider collision) 
    {
        if (collision.gameObject.tag == "Destroyer") 
        {
            // The tile leaves the shared list before it is destroyed, so allTiles never keeps a
            // destroyed tile.
            FloorManager.instance.allTiles.Remove(this);
            Destroy(gameObject);
        }

        if (collision.gameObject.tag == "Target" || collision.gameObject.tag == "NPC")
        {
            containsObstacle = true;
        }

        if (collision.gameObject.tag == "MoveableObj")
        {
            if (isAPath)
            {
                // Only the first component found is flagged: TargetPathfinding is checked before
                // NPCPathfinding.
                if (goUsing.gameObject.GetComponent<TargetPathfinding>())
                    goUsing.gameObject.GetComponent<TargetPathfinding>().recalculationNeeded = true;
                else if (goUsing.gameObject.GetComponent<NPCPathfinding>())
                    goUsing.gameObject.GetComponent<NPCPathfinding>().recalculationNeeded = true;
            }

            // Every tile in the target's walkedPaths, this one included, gets its first material
            // back and has its path flags and owner cleared.
            if (isWalkedPath && goUsing.gameObject.GetComponent<TargetPathfinding>())
            {
                foreach (Tile walkedPath in goUsing.gameObject.GetComponent<TargetPathfinding>().walkedPaths)
                {
                    walkedPath.GetComponent<Renderer>().material = walkedPath.materials[0];
                    walkedPath.isAPath = false;
                    walkedPath.goUsing = null;
                    walkedPath.isWalkedPath = false;
                }
            }
            containsObstacle = true;
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == "MoveableObj")
        {
            // This is a single flag, not a count, so any one of these objects leaving clears it.
            containsObstacle = false;
        }

        if (collision.gameObject.tag == "Target" || collision.gameObject.tag == "NPC")
        {
            containsObstacle = false;
        }
    }
}
