/*
 * Draws the agent's current NavMesh path as a yellow line every frame. Start adds the
 * LineRenderer, and DrawPath copies the path corners into it.
 */
using UnityEngine;

public class PathUtils : MonoBehaviour {

	NavMeshAgent agent;
	Vector3 currentCorner;
	LineRenderer lineRenderer;
	Color c1 = Color.yellow;
	private int lengthOfLineRenderer = 10;

	// Use this for initialization
	void Start () {

		currentCorner = transform.position;

		agent = this.gameObject.GetComponent <NavMeshAgent>();
		lineRenderer = this.gameObject.AddComponent <LineRenderer>();
		lineRenderer.material = new Material (Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(c1, c1);
		lineRenderer.SetWidth(0.1f, 0.1f);
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
	}
	
	void DrawPath(NavMeshPath path) {

        // The vertex count is set before the early return, so a path with 0 or 1 corners leaves
        // that many vertices with no positions written.
        lineRenderer.SetVertexCount(path.corners.Length);
        if (path.corners.Length < 2) {
			return;
		}
		
		for (int i = 0; i < path.corners.Length; i++)
		{
			currentCorner = path.corners[i];
			
			lineRenderer.SetPosition(i, currentCorner);
			
		}
		

	}

	// Update is called once per frame
	void Update () {
		DrawPath(agent.path);
	}


}
