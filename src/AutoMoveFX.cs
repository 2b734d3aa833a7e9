/*
 * Moves the object each frame along moveDirection, scaled by speed and frame time, using a
 * transform cached in Start.
 */
using UnityEngine;

public class AutoMoveFX : MonoBehaviour 
{
	public Vector3 moveDirection;
	public float speed;

	Transform _transform;
	void Update ()
	{
		Vector3 moveVec = moveDirection * speed * Time.deltaTime;
        _transform.position += moveVec;
	}
	void Start () 
	{
		_transform = transform;
	}
}
