/*
 * Moves this item along GameManager.instance.itemPath one waypoint leg per physics step. It sets
 * allNPCAlert while the item sits on the last waypoint. curr and next index the two ends of the
 * current leg.
 */
using UnityEngine;

public class ThrowableItemClass : MonoBehaviour
{
    private int curr = 0;
    private int next = 1;

    private void FixedUpdate()
    {
        NewMovement();

        // This check runs after NewMovement, so the alert is raised in the same step the item
        // reaches the last point, and again on every step after.
        if (GameManager.instance.itemPath.Count > 1 && transform.position == GameManager.instance.itemPath[GameManager.instance.itemPath.Count - 1])
        {
            GameManager.instance.allNPCAlert = true;
        }        
    }


    private void NewMovement()
    {
        if (GameManager.instance.itemPath.Count > 1 && next < GameManager.instance.itemPath.Count)
        {
            // MoveTowards from waypoint curr, with a reach of 10, puts the item right on waypoint
            // next whenever the two are within 10 units, and that step then completes the leg.
            transform.position = Vector3.MoveTowards(GameManager.instance.itemPath[curr], GameManager.instance.itemPath[next], 10f);
            if (transform.position == GameManager.instance.itemPath[next])
            {
                curr = next;
                next = next + 1;
            }
        }
        else
        {
            // Once the path is used up, or has fewer than two points, this delayed Destroy is
            // requested again on every fixed step.
            Destroy(gameObject, 10f);
        }
    }
}
