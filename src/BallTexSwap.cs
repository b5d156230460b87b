/*
 * Gives the object a random texture from ballTex when it starts.
 */
using UnityEngine;

public class BallTexSwap : MonoBehaviour 
{
	public Texture2D[] ballTex;

	void Start () 
	{
		GetComponent<Renderer>().material.mainTexture = ballTex[Random.Range(0,ballTex.Length)];
 
	}

	void Update () 
	{

	}
}
