/*
 * Builds a grid of floor tiles at Start and records each tile's grid position. It then removes
 * from the tile list any tile whose x/z matches an object tagged "StaticObj". It also offers a
 * Manhattan distance for pathfinding. Other scripts reach it through the static instance that
 * Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorManager : MonoBehaviour
{
    public GameObject floorPrefab;
    public List<Tile> allTiles;

    private List<Vector2> obstacles;


    public int posX;
    public int posY;
    public int negX;
    public int negY;
  
    public static FloorManager instance { get; private set; }
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        allTiles = new List<Tile>();
        // Upper bounds are exclusive: with negX -2 and posX 2, the columns are x = -2, -1, 0, 1.
        for (int x = negX; x < posX; x++)
        {
            for (int y = negY; y < posY; y++)
            {
                GameObject go =
                Instantiate(floorPrefab, new Vector3(x, -0.1F, y), Quaternion.identity) as GameObject;
                allTiles.Add(go.GetComponent<Tile>());
                go.transform.SetParent(gameObject.transform);
                go.GetComponent<Tile>().currentPos = new Vector2(x, y);
            }
        }
        GameObject[] objs;
        objs = GameObject.FindGameObjectsWithTag("StaticObj");
        foreach (GameObject obj in objs)
        {
            // The floats are compared exactly, so a static object must sit on whole-number x/z to
            // match a tile. Matched tiles leave the list, but their GameObjects stay in the scene.
            Vector2 vtemp = new Vector2(obj.transform.position.x, obj.transform.position.z);
            int i = 0;
            // i advances only when nothing is removed, so the element that shifts into slot i is
            // checked too.
            while (i < allTiles.Count)
            {
                if (allTiles[i].currentPos == vtemp)
                {
                    allTiles.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }

    public int calculateHeuristicDist(Vector2 origin, Vector2 target)
    {
        // For example, from (0,0) to (3,-2.5) the result is 3 + 2 = 5.
        int distX = Mathf.FloorToInt(Mathf.Abs(origin.x - target.x));
        int distY = Mathf.FloorToInt(Mathf.Abs(origin.y - target.y));

        return distX + distY;
    }
}
