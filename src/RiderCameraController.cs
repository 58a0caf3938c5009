/*
 * Third-person follow camera. It parents the main camera to itself and detaches from its own
 * parent at Start. Each LateUpdate it eases its rotation toward curTarget, moves in where a ray
 * back from the target hits the road, lifts itself near the ground and drives motion blur from
 * player speed. LookAtTarget swaps curTarget at any time, and LookAtSelf returns to target.
 */
using UnityEngine;

public class RiderCameraController : MonoBehaviour
{
	public static RiderCameraController instance;
	public Transform target;//相机跟随目标
	public Transform curTarget;
	public float smooth = 0.3F;//智能跟随
	public float distance = 5;
	public float height = 1;
	public float angle= 20;

	private float Xsmooth;
	private Vector3 velocity = Vector3.zero;
	private float zAngleAmount;
	private float currentDistance;//当前相机距离
	private Camera mainCamera;
	private MotionBlur motionBlur;

	Rider playerRider;

	float speed=0;
	float lastAddHeightWithGround;
	float _addHeightWithGround;

	private void Awake()
	{
		instance = this;
		Settings();
	}

	void Settings()
    {
		mainCamera = Camera.main;
		// In recorder mode the main camera keeps its current parent and pose and is not switched
		// on here.
		if (!Global.isRecorderMode)
		{
			ResetMainCameraTransform();
			Global.SetMainCameraActive(true);
		}
		motionBlur = mainCamera.GetComponent<MotionBlur>();
	}

	public void ResetMainCameraTransform()
    {
		mainCamera.transform.parent = transform;
		mainCamera.transform.localEulerAngles = Vector3.zero;
		mainCamera.transform.localPosition = Vector3.zero;
    }

	public void ResetMainCameraTransformForSky()
    {
		mainCamera.transform.parent = transform;
		mainCamera.transform.localEulerAngles = Vector3.right * 60;
		mainCamera.transform.localPosition = new Vector3(0, 18, -8);
    }

	public void ResetMainCameraTransformForLookUpward()
    {
		mainCamera.transform.parent = transform;
		mainCamera.transform.localEulerAngles = Vector3.right * -30;
		mainCamera.transform.localPosition = new Vector3(0, -1, 0);
    }

	public void LookAtTarget(Transform _target)
    {		
		curTarget = _target;
	}
	public void ResetCameraRootToMiniGame_Zombie_CameraRoot()
    {
		target.localEulerAngles = PlayerRider().MiniGame_Zombie_CameraRootForRider().localEulerAngles;
	}
    /// <summary>
    /// 玩家骑手
    /// </summary>
    /// <returns></returns>
    Rider PlayerRider()
    {
        if (playerRider)
        {
			return playerRider;
        }
        // The as cast gives null when the player is not a Rider, and a null cache is looked up
        // again on the next call.
        playerRider = GameManager.instance.GetPlayer() as Rider;
		return playerRider;
    }
	public void LookAtSelf()
    {
		LookAtTarget(target);
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// 初始化相机
	/// </summary>
	void Init()
	{		
		transform.parent = null;
		LookAtSelf();
	}

	void LateUpdate()
	{
		if (GameManager.instance != null && GameManager.instance.isGameOver)
			return;

		if (Time.timeScale < 0.01f)
			return;

		// Speed keeps its last value in rope-skipping mode or when there is no GameManager.
		if (!Global.isRopeSkippingMode && GameManager.instance != null)
        {
			speed = GameManager.instance.GetPlayer().velocityMagnitude;
		}
		
		UpdateCameraPose();//更新相机姿态
		UpdateCameraShake();
	}


	void UpdateCameraShake()
	{
		
	}
	void UpdateCameraPose()
	{
		if (!Global.isRopeSkippingMode)
		{
			// 模糊
			if (speed > 16.7f)
			{
				// Above 16.7, blur eases toward 0.5 five times as fast as it later decays toward
				// 0.
				motionBlur.blurAmount = Mathf.Lerp(motionBlur.blurAmount, 0.5f, Time.deltaTime * 5f);
			}
			else
			{
				motionBlur.blurAmount = Mathf.Lerp(motionBlur.blurAmount, 0, Time.deltaTime);
			}
		}

		RenderSettings.flareStrength = 0.3f;

		currentDistance = distance;

		float eulerAnglesY = Mathf.SmoothDampAngle(transform.eulerAngles.y, curTarget.eulerAngles.y, ref velocity.y, smooth);
		float eulerAnglesX = Mathf.SmoothDampAngle(transform.eulerAngles.x, curTarget.eulerAngles.x + angle, ref velocity.x, smooth);
		transform.eulerAngles = new Vector3(eulerAnglesX, eulerAnglesY, 0);

		// velocity.y is the yaw rate SmoothDampAngle leaves behind; smoothed into Xsmooth, it
		// shifts the camera sideways in turns. For example, Xsmooth 30 adds a 0.1 sideways
		// component to the backward direction.
		Xsmooth = Mathf.Lerp(Xsmooth, velocity.y, Time.deltaTime * 10f);
		Vector3 dir = transform.rotation * -new Vector3(-Xsmooth / 300f, 0, 1);
		float lerpDistance = AdjustLineOfSight(curTarget.position + new Vector3(0, height, 0), dir);
		 // A ground miss reads as 100 and clamps to 1, adding no height; ground 0.4 below aims for
		 // 0.6 extra, approached by 10% per frame.
		 _addHeightWithGround = Mathf.Lerp(_addHeightWithGround, (1f - Mathf.Clamp(GetHeightWithGround(), 0, 1f)), 0.1f);
		transform.position = curTarget.position + new Vector3(0, height+ _addHeightWithGround, 0) + dir * lerpDistance;


		Overtake.instance.UpdateOvertakePoint();
	}

	float AccelerationAngle()
	{
		zAngleAmount = Mathf.Clamp(zAngleAmount, -45, 45);
		zAngleAmount = Mathf.Lerp(zAngleAmount, Input.acceleration.x * -70, Time.deltaTime * 2);
		return zAngleAmount;
	}

	float AdjustLineOfSight(Vector3 target, Vector3 direction)
	{
		RaycastHit hit;

		// Only the Road and SpeedHump layers block the view, shortening the distance to the hit
		// point.
		if (Physics.Raycast(target, direction, out hit, currentDistance, LayerMask.GetMask("Road", "SpeedHump")))
		{
			return hit.distance;
		}
		else
		{
			return currentDistance;
		}
	}

	float GetHeightWithGround()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 10f, LayerMask.GetMask("Road", "SpeedHump")))
		{
			return hit.distance;
		}
		else
		{
			return 100;
		}
	}
}
