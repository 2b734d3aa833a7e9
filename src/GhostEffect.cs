/*
 * Fades a list of ghost sprite renderers each frame while running. RunGhostFx sets the tint and
 * the starting alpha, and StopGhostFx stops further updates. Nothing changes while the time scale
 * is zero.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class GhostEffect : MonoBehaviour
{
	public Transform ghostPrefabs;
	private Transform cachedTransform;
	private float baseAlpha;
	private int frameCounter;
	private SpawnPool spawnPool;
	public SpriteRenderer spriteRenderer;
	private bool isRunning;
	private Color ghostColor = new Color(255f, 255f, 255f, 100f);
	private List <SpriteRenderer> ghostRenderers = new List<SpriteRenderer>();

	private int maxGhosts = 15;

	public void StopGhostFx()
	{
		isRunning = false;
	}

	private void Update()
	{
		if (UnityEngine.Time.timeScale == 0f)
		{
			return;
		}
		if (this.isRunning)
		{
			if (this.frameCounter <= 0)
			{
				this.frameCounter = 2;
			}
			else
			{
				this.frameCounter--;
			}
			float alpha = this.baseAlpha;
			// Alpha falls in equal steps from the last renderer to the first. With baseAlpha 0.6
			// and three renderers, indices 2, 1 and 0 get 0.4, 0.2 and 0.
			float alphaStep = this.baseAlpha / this.ghostRenderers.Count;
			for (int i = this.ghostRenderers.Count - 1; i >= 0; i--)
			{
				alpha -= alphaStep;
				this.ghostColor.a = alpha;
				this.ghostRenderers[i].color = this.ghostColor;
			}
		}
	}

	private void Start()
	{
		cachedTransform = base.transform;
		spawnPool = PoolManager.Pools["InGameEffect"];
		baseAlpha = ghostColor.a;
	}

	public void RunGhostFx(Color _color)
	{
		isRunning = true;
		ghostColor = _color;
		baseAlpha = ghostColor.a;
	}
}
