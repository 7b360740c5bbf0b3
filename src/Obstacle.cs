/*
 * Keeps a list of the tile objects this item is touching, updated on collision enter and exit.
 * Each frame it shows itemMaterial[1] while GameManager.instance.itemToMove is this object and
 * itemMaterial[0] otherwise.
 */
using UnityEngine;
using System.Collections.Generic;


public class Obstacle : MonoBehaviour
{
    public Material[] itemMaterial;
    public  bool selected;
    /// <summary>
    /// Entries are added on enter and removed on exit, so the list holds the "Tiles" objects
    /// currently in contact.
    /// </summary>
    public List<GameObject> onWhichTile;

    void Start()
    {
        onWhichTile = new List<GameObject>();
        selected = false;
    }
    
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Tiles")
        {
            onWhichTile.Add(col.gameObject);
        }
    }
                                    
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Tiles")
        {
            onWhichTile.Remove(col.gameObject);
        }
    }

    void Update()
    {
        if (selected)
        {
            transform.GetComponent<Renderer>().material = itemMaterial[1];
            // Push is called on every frame the item stays selected, not just once.
            AudioManager.instance.Push();
        }
        else
        {
            transform.GetComponent<Renderer>().material = itemMaterial[0];
        }

        // selected is updated after the material is applied, so the material shown lags the
        // selection by one frame.
        if (GameManager.instance.itemToMove == gameObject)
        {
            selected = true;
        }
        else
        {
            selected = false;
        }  
    }
}
