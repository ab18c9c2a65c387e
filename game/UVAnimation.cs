/*
 * Scrolls the main texture of this object's material by adding vector × scrollSpeed × frame time
 * to an accumulated offset on each fixed step.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour {
	private Material material;
	private Vector2 offset;
	public Vector2 vector = new Vector2(0.0F, 0.0F);
	public float scrollSpeed = 0.1F;
	// Use this for initialization
	void Start () {
	    material = gameObject.renderer.material;
	}
	
	void FixedUpdate ()
	{
        offset += this.vector * Time.deltaTime * scrollSpeed;
		material.SetTextureOffset("_MainTex", offset);
	}
}
