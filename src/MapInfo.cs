using UnityEngine;

/// <summary>
/// Arena bounds and spawn points for both fighters, read when spawning.
/// </summary>
public class MapInfo : MonoBehaviour {

	public float left;
	public float right;
	public float sky;
	public float ground;
	public Transform p2SpawmPoint;
	public Transform p1SpawmPoint;
}
