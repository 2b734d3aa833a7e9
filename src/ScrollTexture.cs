using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    private SpriteRenderer sprite;
    public float scrollSpeed = 0.5f;
    /// <summary>
    /// The renderer is cached once; Update uses it every frame.
    /// </summary>
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        // The offset grows with elapsed time; speed 0.5 at 4 seconds gives 2.
        float offset = Time.time * scrollSpeed;
        sprite.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
