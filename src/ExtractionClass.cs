/*
 * When an object named "Target" enters this trigger, the script sets the game's victory flag,
 * plays the abduction sound, hides the target's "FOV2D" child and spawns an effect 30 units below
 * the ground point. Update then lifts the target and the effect every frame. The non-null target
 * field is what tells Update that an abduction is running.
 */
using UnityEngine;

public class ExtractionClass : MonoBehaviour {
    public GameObject target;
    public float step;
    public Vector3 targetPos;
    public GameObject abductionPointEffectPrefab;
    private GameObject abductionPointEffect;

    void OnTriggerEnter(Collider collidedGO)
    {
        if (collidedGO.gameObject.name == "Target")
        {          
            GameManager.instance.victorious = true;

            AudioManager.instance.Abducted();
            
            target = collidedGO.gameObject;
            targetPos = collidedGO.gameObject.transform.position;
            Transform fov2DToHide = target.transform.FindChild("FOV2D");
            
            fov2DToHide.gameObject.SetActive(false);

            abductionPointEffect = Instantiate(abductionPointEffectPrefab) as GameObject;
            abductionPointEffect.transform.position = new Vector3(transform.position.x, -30f, transform.position.z);
        }
    }

    void Update()
    {
        if (target != null)
        {
            // MoveTowards starts from this object's position each frame, so the target sits step
            // units above it, capped at y 100. Because step grows by 5 per second, 2 seconds adds
            // 10 units.
            step += 5f * Time.deltaTime;
            // Disabling the collider stops the trigger from firing again while the target is
            // carried away.
            GetComponent<Collider>().enabled = false;
            target.transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 100f, transform.position.z), step);
        }

        if (abductionPointEffect != null)
        {
            // The effect rises 0.2 units per frame, not per second.
            abductionPointEffect.transform.position = new Vector3(abductionPointEffect.transform.position.x, abductionPointEffect.transform.position.y + 0.2f, abductionPointEffect.transform.position.z);
        }
    }
}
