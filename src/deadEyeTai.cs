/*
 * Draws an aiming line from this object straight ahead that ends at the first collider hit.
 */
using UnityEngine;

public class deadEyeTai : MonoBehaviour
{
	public LineRenderer lineRenderer;
	// Use this for initialization
	void Start ()
	{
		lineRenderer = gameObject.GetComponent<LineRenderer> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		lineRenderer.useWorldSpace = false;
		lineRenderer.SetVertexCount(2);
		RaycastHit hit;
		Physics.Raycast (transform.position, transform.forward, out hit);
		if (hit.collider)
		{
			// The line uses local space, so vertex 1 lies along local z at the reported hit
			// distance.
			lineRenderer.SetPosition(1, new Vector3(0, 0, hit.distance));			
		}
		else
		{
			// With no hit, vertex 1 falls back to the local origin.
			lineRenderer.SetPosition(1, new Vector3(0, 0, 0));		
		}
	}
}
