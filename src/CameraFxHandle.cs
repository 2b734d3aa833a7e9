/*
 * Drives a 2D orthographic fight camera that keeps two fighter transforms in view, clamps the view
 * to the map's bounds and triggers shake, flash and haptic effects. SetP must run first: it caches
 * the camera, the CameraShake child and the map bounds, and switches on per-frame tracking in
 * Update. A skill cutscene snaps the camera onto one fighter and pauses tracking until
 * EndSkillCutscene. ShowP1 and ShowP2 narrow the framing to a single fighter.
 */
using UnityEngine;
using DG.Tweening;
using AFramework;

public class CameraFxHandle : SingletonMono<CameraFxHandle>
{
	Camera mainCam;
	CameraShake cameraShake;
	Transform transCamera;
	Transform transFighter1;
	Transform transFighter2;
	bool isRef;
	float zoomTimer;
	float worldSpaceHeight;
	float targetSize;
	float newSize;
	MapInfo MapInfoRef;
	Vector3 camTarget;
	/// <summary>
	/// World width used as the horizontal spread threshold and to derive worldSpaceHeight in SetP.
	/// </summary>
	float defSize = 180;
	bool bShow;
	bool bHide;

	public SpriteRenderer CutsceneBG;
	public SpriteRenderer CutsceneFX;
	bool _start_cutscene;

	/// <summary>
	/// Does nothing while a cutscene is running. Otherwise it zooms to size 70, centred 35 units
	/// above the fighter, and Update skips tracking so this framing holds until EndSkillCutscene.
	/// </summary>
	public void StartSkillCutscene(Transform fighter)
	{
		if (_start_cutscene)
		{
			return;
		}
		CutsceneBG.DOFade(1, 0.2f);
		_start_cutscene = true;
		var pos = fighter.position;
		pos.y += 35;
		pos.z = -30;
		transCamera.position = pos;
		mainCam.orthographicSize = 70;
	}

	public void EndSkillCutscene()
	{
		_start_cutscene = false;
		// Stops the fade-in, so it cannot override the fade-out when the cutscene ends within 0.2
		// seconds.
		CutsceneBG.DOKill();
		CutsceneBG.DOFade(0, 0.1f);
	}

	public void SetP(Transform p1_, Transform p2_)
	{
		// Needs an object tagged MAP with a MapInfo component, because its bounds clamp the camera
		// every frame.
		MapInfoRef = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
		transCamera = transform;
		camTarget = transform.position;
		targetSize = 130.0f;
		mainCam = Camera.main;
		cameraShake = GetComponentInChildren(typeof(CameraShake)) as CameraShake;
		// Height that matches defSize at the screen's aspect, e.g. 180 * 1080 / 1920 = 101.25 on a
		// 1920x1080 screen. A vertical gap beyond this switches to the wider size.
		worldSpaceHeight = defSize * Screen.height / Screen.width;
		transFighter1 = p1_;
		transFighter2 = p2_;
		bShow = false;
		bHide = false;
		isRef = true;
	}

	public void ResetShow()
	{
		bShow = false;
		bHide = false;
	}

	void Update()
	{
		if (_start_cutscene)
		{
			return;
		}
		if (isRef)
		{
			CameraUpdate();
		}
	}

	void CameraUpdate()
	{
		Vector3 pos1 = transFighter1.position;
		Vector3 pos2 = transFighter2.position;
		// ShowP1 collapses both points onto fighter 1 and ShowP2 onto fighter 2, so the camera
		// frames one fighter at the closer size.
		if (bShow)
		{
			pos2 = pos1;
		}
		else if (bHide)
		{
			pos1 = pos2;
		}
		float dy = Mathf.Abs(pos1.y - pos2.y);
		float dx = Mathf.Abs(pos1.x - pos2.x);
		if (dy > worldSpaceHeight || dx > defSize)
		{
			targetSize = 175.0f;
		}
		else
		{
			targetSize = 130.0f;
		}

		// Measured from the current size, not the target, so edge checks follow the zoom as it
		// animates.
		var height = mainCam.orthographicSize * 2.0f;
		var width = height * Screen.width / Screen.height;

		var camTarget = (pos1 + pos2) / 2.0f;

		// When fighter 2 is more than half a screen from the camera's current x, the view is
		// anchored 5 units inside the screen edge from fighter 1 instead of at the midpoint.
		if (Mathf.Abs(pos2.x - transCamera.position.x) > width / 2.0f)
		{
			if (pos1.x > pos2.x)
			{
				camTarget.x = pos1.x - width / 2.0f + 5; // offset
			}
			else
			{
				camTarget.x = pos1.x + width / 2.0f - 5; // offset
			}
		}

		if (Mathf.Abs(pos2.y - transCamera.position.y) > height / 2.0f)
		{
			if (pos1.y > pos2.y)
			{
				camTarget.y = pos1.y - height / 2.0f + 20.0f; // offset
			}
			else
			{
				camTarget.y = pos1.y + height / 2.0f - 20.0f; // offset
			}
		}

		// The bottom edge may sit at most 60 below the ground. A negative distance is how far the
		// view dips too low, so subtracting it raises the target.
		var distance = camTarget.y - height / 2.0f - (MapInfoRef.ground - 60);
		if (distance < 0)
		{
			camTarget.y -= distance;
		}

		// sky limit
		distance = camTarget.y + height / 2.0f - (MapInfoRef.sky + 20);
		if (distance > 0)
		{
			camTarget.y -= distance;
		}

		// left limit
		distance = camTarget.x - width / 2.0f - (MapInfoRef.left - 20);
		if (distance < 0)
		{
			camTarget.x -= distance;
		}

		// right limit
		distance = camTarget.x + width / 2.0f - (MapInfoRef.right + 20);
		if (distance > 0)
		{
			camTarget.x -= distance;
		}

		camTarget.z = -30;
		this.camTarget = camTarget;

		// Size eases by a frame-time-scaled factor (about 0.12 per frame at 60 fps), but position
		// moves at most 10 units per frame whatever the frame time.
		mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, targetSize, Time.deltaTime * 7.0f);
		transCamera.position = Vector3.MoveTowards(transCamera.position, this.camTarget, 10);
	}

	public void ShakeNormal()
	{
		cameraShake.Shake();
	}

	public void ShakeNormalWithFlash()
	{
		cameraShake.Shake();
		// Haptic feedback plays only when the player's setting allows it.
		if (DataManager.I.isVibrateOn)
		{
			MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.LightImpact);
		}
	}

	public void ShakeShort()
	{
		cameraShake.ShakeShort();
	}

	public void ShowP1()
	{
		bShow = true;
		bHide = false;
	}

	public void ShowP2()
	{
		bShow = false;
		bHide = true;
	}

	public void ShowFlash(bool isShow)
	{
		// Stops any running fade so that fast toggling leaves only the latest fade active.
		cameraShake.FlashFX.DOKill();
        if (isShow)
        {
			cameraShake.FlashFX.DOFade(0.3f, 0.2f);
        }
        else
        {
			cameraShake.FlashFX.DOFade(0.0f, 0.2f);
		}
	}
}
