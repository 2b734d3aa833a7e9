/*
 * When spawned from a pool, plays the clip unless the game is muted. It then despawns after the
 * longer of lifeTime and the clip length, so a 2 s clip with lifeTime 1 despawns after 2 s.
 */
using UnityEngine;
using PathologicalGames;

public class AutoPlayAudio : MonoBehaviour 
{
	public AudioSource source;
	public float lifeTime;

	void OnSpawned ( SpawnPool pool)
	{
        if (!InGameManager.I.isMute )
	    {
	        source.Play();
	    }
		if ( lifeTime < source.clip.length )
		{
			pool.Despawn( transform, source.clip.length );
		}
		else
		{
	        pool.Despawn( transform, lifeTime );
		}
	}
}
