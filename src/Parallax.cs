/*
 * Scrolls this sprite's material texture sideways. Each frame the x offset is Time.time times
 * speed, so 0.5 moves half a texture per second.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
	public float speed = 0.5f;
	private SpriteRenderer spriteRenderer;
	private Vector2 textureOffset = new Vector2(0f, 0f);

	private void Update()
	{
		this.textureOffset.x = Time.time * this.speed;
		this.spriteRenderer.material.mainTextureOffset = this.textureOffset;
	}

	private void Start()
	{
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
	}

}
