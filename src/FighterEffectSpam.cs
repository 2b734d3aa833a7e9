/*
 * Plays a fighter's visual effects from the shared "InGameEffect" pool. Init must run first: it
 * caches the body (first child) and its SPRITE child, creates a spawn-point child under the body,
 * registers the prefabs with the pool and builds a hidden super aura. Most spawn methods place a
 * pooled instance through CalculatorSpawnPosition, which moves that shared spawn point to a local
 * offset, so offsets follow the body's rotation and scale. Auras from ShowAura and
 * ShowAuraTranform are kept in one list and despawned together when either is hidden. Super and
 * ultra effects are instantiated outside the pool and parented to the body.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class FighterEffectSpam : MonoBehaviour
{
	/// <summary>
	/// First child of this object; spawn offsets are applied in its local space.
	/// </summary>
	private Transform body;
	[Header("Shost Prefabs Object")]
	public Transform ghostPrefab;
	[Header("Aura Prefabs Object")]
	public FighterEffectItem auraPrefab;
	public FighterEffectItem chargeKiGround1Prefab;
	public FighterEffectItem chargeKiGround2Prefab;
	[Header("Tranform Aura Prefabs Object")]
	public FighterEffectItem tranformAuraPrefab;
	[Header("Super Aura Object")]
	public FighterEffectItem superAuraFx;
	[Header("Move Prefabs Object")]
	public FighterEffectItem jumpFXPrefab;
	public FighterEffectItem moveFXPrefab;
	public FighterEffectItem smokeFXPrefab;
	[Header("Hit Prefabs Object")]
	public FighterEffectItem groundSmash;
	public FighterEffectItem blockFxPrefab;
	[Header("Ultra FX")]
	public FighterEffectItem UltraFXPrefab;

	private SpawnPool spawnPool;
	private Transform spawnPoint;
	private GameObject superAuraObject;
	private Vector3 effectScale = Vector3.one;

	private Transform spriteTransform;

	/// <summary>
	/// Shared by ShowAura and ShowAuraTranform, so hiding either one despawns the auras of both.
	/// </summary>
	private System.Collections.Generic.List<Transform> activeEffects;

	private AudioHandle audioHandle;

	/// <summary>
	/// Every other method uses the fields set here, and the pool named "InGameEffect" must already
	/// be registered with PoolManager.
	/// </summary>
	public void Init()
	{
		activeEffects = new System.Collections.Generic.List<Transform>();
		audioHandle = GetComponent<AudioHandle>();
		body = base.transform.GetChild(0);
		spriteTransform = body.Find("SPRITE");
		// The child sits at local zero with unit scale, so moving it to a local offset gives the
		// body's transform applied to that offset.
		var spawnPointObject = new GameObject("SpamEffPoint");
		spawnPointObject.transform.SetParent(body);
		spawnPointObject.transform.localPosition = Vector3.zero;
		spawnPointObject.transform.localScale = new Vector3(1f, 1f, 1f);
		spawnPoint = spawnPointObject.transform;
		spawnPool = PoolManager.Pools["InGameEffect"];
		RegisterPrefab(ghostPrefab, 10, 30);
		RegisterPrefab(auraPrefab.prefab);
		RegisterPrefab(tranformAuraPrefab.prefab);
		RegisterPrefab(chargeKiGround1Prefab.prefab);
		RegisterPrefab(chargeKiGround2Prefab.prefab);
		RegisterPrefab(jumpFXPrefab.prefab, 1, 5);
		RegisterPrefab(smokeFXPrefab.prefab, 1, 20);
		RegisterPrefab(moveFXPrefab.prefab, 1, 20);
		RegisterPrefab(groundSmash.prefab);
		RegisterPrefab(blockFxPrefab.prefab, 1, 10);
		CreateSuperAuraFX();
	}

	public void AddNewPrefab(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
	{
		RegisterPrefab(prefab, preloadAmount, limitAmount);
	}

	/// <summary>
	/// A prefab whose name is already a pool key is skipped, so the first registration's preload
	/// amount wins. With cullDespawned false, despawned instances stay in the pool.
	/// </summary>
	private void RegisterPrefab(Transform prefab, int preloadAmount = 1, int limitAmount = 1)
	{
		if (!spawnPool.prefabPools.ContainsKey(prefab.name))
		{
			var prefabPool = new PrefabPool(prefab);
			prefabPool.preloadAmount = preloadAmount;
			prefabPool.cullDespawned = false;
			spawnPool.CreatePrefabPool(prefabPool);
		}
	}

	public Transform SpawnPrefab(Transform prefab)
	{
		return spawnPool.Spawn(prefab);
	}

	private void CreateSuperAuraFX()
	{
		superAuraObject = Instantiate(superAuraFx.prefab.gameObject);
		// Called only to move spawnPoint; the returned value is ignored and spawnPoint's position
		// and rotation are read directly.
		CalculatorSpawnPosition(superAuraFx.offset);
		superAuraObject.transform.position = spawnPoint.position;
		superAuraObject.transform.rotation = spawnPoint.rotation;
		superAuraObject.transform.localScale = Vector3.Scale(superAuraObject.transform.localScale, effectScale);
		// Parented after its world position, rotation and scale are set, so it then moves with the
		// body.
		superAuraObject.transform.SetParent(body);
		superAuraObject.SetActive(false);
	}

	public void Despawn(Transform prefab, float time)
	{
		spawnPool.Despawn(prefab, time);
	}

	/// <summary>
	/// Despawns each entry but leaves the caller's list unchanged.
	/// </summary>
	public void DespawnPrefabs(System.Collections.Generic.List<Transform> prefabs)
	{
		int count = prefabs.Count;
		for (int i = 0; i < count; i++)
		{
			spawnPool.Despawn(prefabs[i]);
		}
	}

	/// <summary>
	/// Each show call adds another aura, plus two ground effects when on the ground, without
	/// removing earlier ones. The next hide call despawns all of them and stops the loop sound.
	/// </summary>
	public void ShowAura(bool isShow, bool isOnGround, Color auraColor)
	{
		if (isShow)
		{
			audioHandle.PlaySound(SoundIndex.KI_CHARGE_START);
			audioHandle.PlaySound(SoundIndex.KI_CHARGE_LOOP);
			Transform aura = spawnPool.Spawn(auraPrefab.prefab);
			aura.GetComponent<SpriteRenderer>().color = auraColor;
			aura.position = spriteTransform.position;
			aura.localRotation = body.localRotation;
			// Lets the aura keep following the body and sprite after it is spawned at their
			// current pose.
			aura.GetComponent<RotateFollow>().SetTarget(body, spriteTransform);
			aura.localScale = Vector3.Scale(auraPrefab.prefab.localScale, effectScale);
			activeEffects.Add(aura);
			if (isOnGround)
			{
				Transform groundFx1 = spawnPool.Spawn(chargeKiGround1Prefab.prefab);
				groundFx1.position = CalculatorSpawnPosition(chargeKiGround1Prefab.offset);
				activeEffects.Add(groundFx1);
				Transform groundFx2 = spawnPool.Spawn(chargeKiGround2Prefab.prefab);
				groundFx2.position = CalculatorSpawnPosition(chargeKiGround2Prefab.offset);
				activeEffects.Add(groundFx2);
				return;
			}
		}
		else
		{
			audioHandle.StopSoundSmooth(SoundIndex.KI_CHARGE_LOOP);
			int count = activeEffects.Count;
			for (int i = 0; i < count; i++)
			{
				spawnPool.Despawn(activeEffects[i]);
			}
			// The list is emptied so the next show call starts with no entries.
			activeEffects.Clear();
		}
	}

	public void DespawnPrefab(Transform prefab)
	{
		spawnPool.Despawn(prefab);
	}

	public void SpawnSmokeFX()
	{
		Transform smoke = spawnPool.Spawn(smokeFXPrefab.prefab);
		smoke.position = CalculatorSpawnPosition(smokeFXPrefab.offset);
	}

	public void SpawnBlockFX(Vector3 position)
	{
		Transform blockFx = spawnPool.Spawn(blockFxPrefab.prefab);
		blockFx.position = position;
	}

	/// <summary>
	/// Each call makes a new copy, apart from the one toggled by ShowSuperFX.
	/// </summary>
	public void ActiveSuperAuraFX()
	{
		GameObject superAura = Instantiate(superAuraFx.prefab.gameObject);
		CalculatorSpawnPosition(superAuraFx.offset);
		superAura.transform.position = spawnPoint.position;
		superAura.transform.rotation = spawnPoint.rotation;
		superAura.transform.localScale = Vector3.Scale(superAura.transform.localScale, effectScale);
		superAura.transform.SetParent(body);
	}

	public void AddUltraFX()
	{
		GameObject ultraFx = Instantiate(UltraFXPrefab.prefab.gameObject);
		CalculatorSpawnPosition(UltraFXPrefab.offset);
		ultraFx.transform.position = spawnPoint.position;
		ultraFx.transform.rotation = spawnPoint.rotation;
		ultraFx.transform.localScale = Vector3.Scale(ultraFx.transform.localScale, effectScale);
		ultraFx.transform.SetParent(body);
	}

	/// <summary>
	/// The null check lets this be called before Init has built the object.
	/// </summary>
	public void ShowSuperFX(bool isShow)
	{
		if (superAuraObject != null)
		{
			superAuraObject.SetActive(isShow);
		}
	}

	public void SetBodySize(Vector3 body)
	{
	}

	public void SpawnMoveFX(bool isFlip)
	{
		Transform moveFx = spawnPool.Spawn(moveFXPrefab.prefab);
		moveFx.position = CalculatorSpawnPosition(moveFXPrefab.offset);
		moveFx.GetComponent<SpriteRenderer>().flipX = isFlip;
	}

	public void SpawnGroundSmashFX()
	{
	}

	/// <summary>
	/// Adds the offset in world space, so unlike CalculatorSpawnPosition it ignores the body's
	/// rotation and scale.
	/// </summary>
	public Vector3 CalculatorSpawnPosition2(Vector3 offset)
	{
		return body.position + offset * 1f;
	}

	/// <summary>
	/// Example: a body at world (2,0,0), unrotated, with unit scale turns offset (0,-1,0) into
	/// (2,-1,0). If the body is mirrored with an x scale of -1, offset (1,0,0) gives (1,0,0).
	/// Because it moves the shared spawn point, callers should read the result before calling it
	/// again.
	/// </summary>
	public Vector3 CalculatorSpawnPosition(Vector3 offset)
	{
		spawnPoint.localPosition = offset;
		return spawnPoint.position;
	}

	public void SpawnJumpFX()
	{
		audioHandle.PlaySound(SoundIndex.JUMP);
		Transform jumpFx = spawnPool.Spawn(jumpFXPrefab.prefab);
		jumpFx.position = CalculatorSpawnPosition(jumpFXPrefab.offset);
	}

	/// <summary>
	/// Works like ShowAura but plays no sound, sets no follow target and spawns no ground effects.
	/// </summary>
	public void ShowAuraTranform(bool isShow, Color auraColor)
	{
		if (isShow)
		{
			Transform aura = spawnPool.Spawn(tranformAuraPrefab.prefab);
			aura.GetComponent<SpriteRenderer>().color = auraColor;
			aura.position = spriteTransform.position;
			aura.localRotation = body.localRotation;
			aura.localScale = Vector3.Scale(tranformAuraPrefab.prefab.localScale, effectScale);
			activeEffects.Add(aura);
			return;
		}
		int count = activeEffects.Count;
		for (int i = 0; i < count; i++)
		{
			spawnPool.Despawn(activeEffects[i]);
		}
		activeEffects.Clear();
	}

}
