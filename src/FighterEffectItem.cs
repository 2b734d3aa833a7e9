using System;
using UnityEngine;

/// <summary>
/// An effect prefab placed at offset from the fighter's body. The state data spawn theirs
/// timeCreate seconds into the move, and despawn on exit those that are not isAutoDestroy.
/// </summary>
[Serializable]
public class FighterEffectItem
{
	public Transform prefab;
	public Vector3 offset;
	public float timeCreate;
	public bool isAutoDestroy;
}
