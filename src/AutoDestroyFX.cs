/*
 * Returns each spawned effect to its pool after lifeTime seconds.
 */
using UnityEngine;
using PathologicalGames;

public class AutoDestroyFX : MonoBehaviour 
{
	public float lifeTime = 1f;

	void OnSpawned ( SpawnPool pool)
	{
	    pool.Despawn( transform, lifeTime );
	}
}
