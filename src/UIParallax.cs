using UnityEngine;
using UnityEngine.UI;

public class UIParallax : MonoBehaviour {
    private Image imageBackgrund;
    public float speed = 0.5f;
    private Vector2 movment = new Vector2(0, 0);

    void Start () {
        imageBackgrund = GetComponent<Image>();
        // A copy of its own, so the offset does not scroll the other images sharing the material.
        imageBackgrund.material = new Material(imageBackgrund.material);
    }

    // Update is called once per frame
    void Update () {
        movment.x = Time.time * speed;
        imageBackgrund.material.mainTextureOffset = movment;

    }
}
