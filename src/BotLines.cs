using UnityEngine;

/// <summary>
///  Draws a line from the something to the bot in the bigger arc. 
/// </summary>
public class BotLines : MonoBehaviour
{

	public Transform anchor;
	public Transform botAnchor;
	
	private LineRenderer lineRenderer;
	
	private void Start()
	{
		lineRenderer = gameObject.GetComponent<LineRenderer>();
	}
	
	private void Update()
	{
		lineRenderer.useWorldSpace = true;
		lineRenderer.SetVertexCount(2);
		lineRenderer.SetPosition(0, botAnchor.position);
		lineRenderer.SetPosition(1, anchor.position);
	}
}
