/*
 * Scrolls the texture by direction per second, computed from total time: (0.1, 0) gives an offset
 * of 1 after ten seconds.
 */
using UnityEngine;

public class anyScrollTexture : MonoBehaviour {

    public Renderer myRenderer;

	public Vector2 direction;
	private Vector2 offset;
	
    void Start () 
    {
    }
    
    void Update()
    {
        offset = Time.time * direction;
        myRenderer.material.mainTextureOffset = offset;
    }
}
