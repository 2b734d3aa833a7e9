/*
 * Jitters its own transform's local position and roll while a shake timer runs, then snaps back to
 * the local position captured on enable; Shake and ShakeShort set the timer and strength.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	Transform camTransform;
	public float maxShakeAmount = 0.7f;
	public SpriteRenderer FlashFX;
	float shake;
	float shakeAmount;
	Vector3 baseLocalPos;

	void Awake()
	{
		camTransform = GetComponent(typeof(Transform)) as Transform;
	}

	void OnEnable()
	{
		baseLocalPos = camTransform.localPosition;
	}

	// Update is called once per frame
	void Update() 
	{

		// While time is paused, any current offset stays frozen in place.
		if (Time.timeScale == 0)
		{
			return;
		}
		if (shake > 0) 
		{
			camTransform.localPosition = baseLocalPos + Random.insideUnitSphere * shakeAmount;
			Vector3 rot = Vector3.zero;
			rot.z = Random.value * shakeAmount;
			camTransform.localEulerAngles = rot;
			shake -= Time.deltaTime;
			// Strength decays by 2 per second: a full Shake starts at 1.4 with the default maximum
			// and ends near 0.8 after 0.3 seconds.
			shakeAmount -= Time.deltaTime * 2.0f;
		}
		else 
		{
			shake = 0.0f;
			camTransform.localPosition = baseLocalPos;
			camTransform.localEulerAngles = Vector3.zero;
		}
	}

	public void Shake()
	{
		shakeAmount = maxShakeAmount * 2;
		shake = 0.3f;
	}


	public void ShakeShort()
	{
		// Quarter of Shake's strength for half the time: 0.35 for 0.15 seconds by default.
		shakeAmount = maxShakeAmount / 2f;
		shake = 0.15f;
	}
}
