/*
 * Rotates this rig object from touch input and timers: one-finger drags set pitch and yaw,
 * two-finger pinches change the main camera's field of view, and 30 seconds after a release or
 * unlock the yaw tweens ahead to a multiple of 45 degrees. In rope-skipping mode the rig slowly
 * orbits once touches stop for 5 seconds. Recorder animations reparent the main camera to a child
 * arm and play scripted turns, including a slowed bullet sweep stepped from LateUpdate.
 * isAutoChangingAngle is set while an iTween rotation runs and blocks input until a completion
 * callback clears it.
 */
using System.Collections;
using UnityEngine;

public class CameraRootController : MonoBehaviour 
{
	
	/// <summary>
	/// Set in Awake and cleared in OnDisable; with several instances, the last one to wake is the
	/// one referenced.
	/// </summary>
	public static CameraRootController instance;
	
	private int curAngle = 0;

	/// <summary>
	/// Drag scale in degrees per pixel: x is 360 / Screen.width, so a full-width swipe turns yaw
	/// once around, and y is 100 / Screen.height for pitch; on a 1080x1920 screen that is about
	/// 0.33 and 0.052.
	/// </summary>
	private Vector2 unitTouchValue;
	/// <summary>
	/// Pitch limits in signed degrees, compared after MakeLocalEulerAnglesValid maps Unity's 0..360
	/// reading into -180..180.
	/// </summary>
	private const float portaitRangeUp = 80;
	private const float portaitRangeDown = -20;//较低组装台阶会有遮挡
	
	private GameObject cameraArm;
	
	private bool isLockCamera = false;

	/// <summary>
	/// Delay before AutoChangeAngle runs; the timer restarts after each run, each release and each
	/// unlock.
	/// </summary>
	private const float timeAutoChangeAngle = 30f;// 30
	private bool isAutoChangingAngle = false;
	/// <summary>
	/// Rope-skipping idle countdown in seconds: reset to 5 on every one-finger touch frame, and the
	/// orbit runs only once it drops below zero.
	/// </summary>
	private float RopeSkippingModle_AutoChangeAngle_StopTime = RopeSkippingModle_AutoChangeAngle_MaxStopTime;
	private const float RopeSkippingModle_AutoChangeAngle_MaxStopTime = 5f;
	private const float speedAngleX = 5f, speedAngleY = 18f;
	
	private float beginTouchTime;
	private Vector2 beginTouchVector;
	/// <summary>
	/// Rig angles when the drag started; each frame's target is these plus the total finger offset
	/// since the start, not a sum of per-frame deltas.
	/// </summary>
	private Vector3 beginLocalEulerAngles = Vector3.zero;
	private Vector3 lastLocalEulerAngles = Vector3.zero;
	private float lastScale_Vector2Distance = 0;

	private const float Camera_main_fieldOfViewMin = 20, Camera_main_fieldOfViewMax = 100;
	private const float Camera_main_fieldOfViewDelta = Camera_main_fieldOfViewMax - Camera_main_fieldOfViewMin;

	/// <summary>
	/// Previous frame's touch count, used to spot the frame a one-finger drag starts, including
	/// when one finger of a pinch lifts, so the drag origin is rebased instead of jumping.
	/// </summary>
	private int lastInput_touchCount;
	private const float validCheckTime = 0.5f;
	private float checkTime;
	private int checkIndex;
	/// <summary>
	/// Field of view change per frame the scroll wheel moves, whatever the scroll amount.
	/// </summary>
	private const float unitMouseScrollWheel = 1f;
	private const iTween.EaseType easeType = iTween.EaseType.linear;
	private const float rotateTime = 0.5f;

	void Awake()
	{
		instance = this;
		
		Settings();
	}
	
	private void Settings()
	{
		CreateCameraArm();
		
		unitTouchValue = new Vector2(360f / Screen.width, Camera_main_fieldOfViewMax / Screen.height);
	}
	
	private void CreateCameraArm()
	{
		// The arm is an empty child of the rig; the main camera is attached to it only when
		// SetCameraArmTransform runs, and then turns with the rig.
		cameraArm = new GameObject();
		cameraArm.name = "CameraArm";
		cameraArm.transform.parent = transform;
	}
	
	/// <summary>
	/// Zeroes the rig rotation, then poses the arm. Beside picks a side at random: dirX = 1 gives
	/// position (0.5, -0.35, -0.8) and an x angle of -10, dirX = -1 mirrors the x offset and gives
	/// +10. Bullet sets the arm 3 units back along local z with no rotation.
	/// </summary>
	private void SetCameraArmTransform(CameraRecorderAnimationType _cameraRecorderAnimationType)
	{
		transform.localEulerAngles = Vector3.zero;
		switch (_cameraRecorderAnimationType)
		{
			case CameraRecorderAnimationType.Beside:
				float dirX = Random.value > 0.5f ? 1f : -1f;
				cameraArm.transform.localPosition = new Vector3(0.5f * dirX, -0.35f, -0.8f);
				cameraArm.transform.localEulerAngles = Vector3.right * -10f * dirX;
				cameraArm.transform.localScale = Vector3.one;
				break;
			case CameraRecorderAnimationType.Bullet:
				cameraArm.transform.localPosition = Vector3.forward * -3f;
				cameraArm.transform.localEulerAngles = Vector3.zero;
				cameraArm.transform.localScale = Vector3.one;
				break;
		}
		ResetMainCameraTransformForArm();
	}
	
	private void ResetMainCameraTransformForArm()
	{
		// Without a main camera nothing is reparented; otherwise the camera sits exactly at the
		// arm's origin and orientation.
		if(Camera.main)
		{
			Camera.main.transform.parent = cameraArm.transform;
			Camera.main.transform.localEulerAngles = Vector3.zero;
			Camera.main.transform.localPosition = Vector3.zero;
		}
	}

	void Start () 
	{
		Init();
	}
	
	private void Init()
	{
		// Lock state is applied first so the 30-second timer is armed or cancelled before the
		// intro starts.
		LockCamera(Global.isLockCamera);
		
		UpdateCameraDistance();
		
		if(Global.isRopeSkippingMode || Global.isRecorderMode) return;

		StartCameraAnimation();
	}

	void Update () 
	{
		CheckInput();
	}

	void FixedUpdate () 
	{

	}

	private void CheckCameraDistanceWhenAutoChangingAngle()
	{
		if(!isAutoChangingAngle) return;
		
		UpdateCameraDistance();
	}
	
	/// <summary>
	/// Both branches cancel first, so repeated unlocks keep a single pending AutoChangeAngle, due
	/// 30 seconds after this call.
	/// </summary>
	public void LockCamera(bool _isLock)
	{
		if(_isLock)
			CancelInvoke("AutoChangeAngle");
		else
		{
			CancelInvoke("AutoChangeAngle");
			Invoke("AutoChangeAngle", timeAutoChangeAngle);
		}
		isLockCamera = _isLock;
	}
	
	private void AutoChangeAngle()
	{
		// Returning here ends the timer chain; nothing reinvokes it until a touch release or
		// LockCamera(false).
		if(Global.isRopeSkippingMode) return;
		if(isLockCamera) return;

        CancelInvoke("AutoChangeAngle");
		// The cast truncates the yaw, which Unity reports in 0..360, before RunItweenAnimation
		// picks the next stop.
		RunItweenAnimation((int)transform.localEulerAngles.y);
		Invoke("AutoChangeAngle", timeAutoChangeAngle);
    }
	
	private void AutoChangeAngleForRopeSkippingModle()
	{
		if(!Global.isRopeSkippingMode) return;
		if(isLockCamera) return;

        RopeSkippingModle_AutoChangeAngle_StopTime -= Time.deltaTime;
		if(RopeSkippingModle_AutoChangeAngle_StopTime < 0)
		{
			// Pitch drifts up for 5 seconds and down for 5 (Time.time % 10), at most 1 degree per
			// frame, within the pitch limits, read signed as they are. Yaw turns 18 degrees per second.
			transform.localEulerAngles = new Vector3(Mathf.MoveTowardsAngle(transform.localEulerAngles.x, Mathf.Clamp(MakeLocalEulerAnglesValid(transform.localEulerAngles).x + ((Time.time % 10) > 5 ? 1 : -1) * Time.deltaTime * speedAngleX, portaitRangeDown, portaitRangeUp), 1), transform.localEulerAngles.y + Time.deltaTime * speedAngleY, 0);
		}
    }

	private void CheckInput()
	{
		// While an iTween turn runs, touch handling and the rope-skipping orbit both pause.
		if(Global.isPCMode) return;
		if(Global.isRecorderMode) return;
		if(isAutoChangingAngle) return;
		
		CheckTouch();
		AutoChangeAngleForRopeSkippingModle();
	}
	
	private void CheckTouch()
	{
		checkTime += Time.deltaTime;
		
		if(Input.touchCount == 1)
        {
	        RopeSkippingModle_AutoChangeAngle_StopTime = RopeSkippingModle_AutoChangeAngle_MaxStopTime;
	        
	        if(lastInput_touchCount != 1)
	        {
				// A drag origin is taken whenever the count changes to 1, not only on
				// TouchPhase.Began.
				beginTouchVector = Input.GetTouch(0).position;
				beginLocalEulerAngles = MakeLocalEulerAnglesValid(transform.localEulerAngles);
	        }
	        if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
	        {
		        lastLocalEulerAngles = MakeLocalEulerAnglesValid(lastLocalEulerAngles);
		        // Dragging up lowers pitch: a 200-pixel upward drag on a 1920-high screen gives
		        // 200 * 100 / 1920, about 10.4 degrees below the start, clamped to -20..80; a
		        // 540-pixel drag right on a 1080-wide screen adds 180 degrees of yaw.
		        lastLocalEulerAngles.x = Mathf.Clamp(beginLocalEulerAngles.x - (Input.GetTouch(0).position.y - beginTouchVector.y) * unitTouchValue.y, portaitRangeDown, portaitRangeUp);
		        lastLocalEulerAngles.y = beginLocalEulerAngles.y + (Input.GetTouch(0).position.x - beginTouchVector.x) * unitTouchValue.x;
		        // MoveTowardsAngle caps each frame's step at 360 degrees per second and turns the
		        // short way, so yaw targets past 360 or below 0 still resolve.
		        float x = Mathf.MoveTowardsAngle(transform.localEulerAngles.x, lastLocalEulerAngles.x, 360 * Time.deltaTime);
		        float y = Mathf.MoveTowardsAngle(transform.localEulerAngles.y, lastLocalEulerAngles.y, 360 * Time.deltaTime);

				transform.localEulerAngles = new Vector3(x, y, 0);
			}
        }
		else if(Input.touchCount == 2)
		{
			// Each finger adds its whole movement, positive when it moves in x away from the other
			// finger and negative otherwise, so spreading gives a positive sum.
			float spread = 0;
			if (Input.GetTouch(0).position.x < Input.GetTouch(1).position.x)
			{
				spread += (Input.GetTouch(0).deltaPosition.x < 0 ? Input.GetTouch(0).deltaPosition.magnitude : -Input.GetTouch(0).deltaPosition.magnitude);
				spread += (Input.GetTouch(1).deltaPosition.x > 0 ? Input.GetTouch(1).deltaPosition.magnitude : -Input.GetTouch(1).deltaPosition.magnitude);
			}
			else
			{
				spread += (Input.GetTouch(0).deltaPosition.x > 0 ? Input.GetTouch(0).deltaPosition.magnitude : -Input.GetTouch(0).deltaPosition.magnitude);
				spread += (Input.GetTouch(1).deltaPosition.x < 0 ? Input.GetTouch(1).deltaPosition.magnitude : -Input.GetTouch(1).deltaPosition.magnitude);
			}
			// Spreading narrows the field of view: both fingers moving 10 pixels apart on an
			// 800-high screen give spread 20, so it drops 20 * 80 / 800 = 2 degrees.
			Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView - spread * Camera_main_fieldOfViewDelta / Screen.height, Camera_main_fieldOfViewMin, Camera_main_fieldOfViewMax);
        }
        if(Input.touchCount > 0)
        {
        	// Only the first touch's phase is checked, for one- and two-finger input alike.
        	if(Input.GetTouch(0).phase == TouchPhase.Began)
	        {
                CheckGodCameraModel();

                beginTouchTime = Time.time;
				RiderCameraController.instance.smooth = 0;
				CancelInvoke("AutoChangeAngle");
	        }
	        else if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
	        {
		        // A release under 0.2 seconds after the touch began counts as a tap and sends
		        // TouchScreen.
		        if(Time.time - beginTouchTime < 0.2f)
				{
			        UnityMessageManager.Instance.SendMessageToFlutter("TouchScreen");
				}
		        RiderCameraController.instance.smooth = 0.3f;
		        Invoke("AutoChangeAngle", timeAutoChangeAngle);
	        }
        }
        
		if (checkTime > validCheckTime)
			checkIndex = 0;
		
		lastInput_touchCount = Input.touchCount;
	}

	private void CheckGodCameraModel()
	{
	}

	/// <summary>
	/// Mouse counterpart of the one-finger drag: origin taken on button down, target from the same
	/// formula while held, tap test and timer restart on release.
	/// </summary>
	private void CheckMouseButton()
	{
		checkTime += Time.deltaTime;
		
		if(Input.GetMouseButtonDown(0)) // 0:left/1:right
        {
            CheckGodCameraModel();

            RiderCameraController.instance.smooth = 0;
			beginTouchTime = Time.time;
			
			beginTouchVector = Input.mousePosition;
	        beginLocalEulerAngles = MakeLocalEulerAnglesValid(transform.localEulerAngles);
	        CancelInvoke("AutoChangeAngle");
        }
        else if(Input.GetMouseButton(0)) // 0:left/1:right
        {
	        RopeSkippingModle_AutoChangeAngle_StopTime = RopeSkippingModle_AutoChangeAngle_MaxStopTime;
	        
	        lastLocalEulerAngles = MakeLocalEulerAnglesValid(lastLocalEulerAngles);
	        lastLocalEulerAngles.x = Mathf.Clamp(beginLocalEulerAngles.x - (Input.mousePosition.y - beginTouchVector.y) * unitTouchValue.y, portaitRangeDown, portaitRangeUp);
	        lastLocalEulerAngles.y = beginLocalEulerAngles.y + (Input.mousePosition.x - beginTouchVector.x) * unitTouchValue.x;
	        float x = Mathf.MoveTowardsAngle(transform.localEulerAngles.x, lastLocalEulerAngles.x, 360 * Time.deltaTime);
	        float y = Mathf.MoveTowardsAngle(transform.localEulerAngles.y, lastLocalEulerAngles.y, 360 * Time.deltaTime);

			transform.localEulerAngles = new Vector3(x, y, 0);
		}
        else if(Input.GetMouseButtonUp(0)) // 0:left/1:right
        {
	        if(Time.time - beginTouchTime < 0.2f)
			{
		        UnityMessageManager.Instance.SendMessageToFlutter("TouchScreen");
			}
	        RiderCameraController.instance.smooth = 0.3f;
	        Invoke("AutoChangeAngle", timeAutoChangeAngle);
        }
		if (checkTime > validCheckTime)
			checkIndex = 0;
	}
	
	private void CheckMouseScrollWheel()
	{
        float fieldOfView = Camera.main.fieldOfView;
        // Scrolling down widens and up narrows, by one degree per frame within 20..100.
        if(Input.GetAxis("Mouse ScrollWheel") < 0 && fieldOfView <= Camera_main_fieldOfViewMax)
        {
        	fieldOfView += unitMouseScrollWheel;
			Camera.main.fieldOfView = Mathf.Clamp(fieldOfView, Camera_main_fieldOfViewMin, Camera_main_fieldOfViewMax);
        }
        if(Input.GetAxis("Mouse ScrollWheel") > 0  && fieldOfView > Camera_main_fieldOfViewMin)
        {
        	fieldOfView -= unitMouseScrollWheel;
        	Camera.main.fieldOfView = Mathf.Clamp(fieldOfView, Camera_main_fieldOfViewMin, Camera_main_fieldOfViewMax);
        }
	}

	private void UpdateCameraDistance(float _lastLocalEulerAngles_x)
	{
		RiderCameraController.instance.distance = 3f;
	}
	
	private void UpdateCameraDistance()
	{
		UpdateCameraDistance(MakeLocalEulerAnglesValid(transform.localEulerAngles).x);
	}
	
	/// <summary>
	/// Maps pitch into -180..180 so it can be clamped: 350 becomes -10. Yaw and roll are returned
	/// unchanged.
	/// </summary>
	private Vector3 MakeLocalEulerAnglesValid(Vector3 _localEulerAngles)
	{
		if(_localEulerAngles.x > 180)
	        _localEulerAngles.x -= 360;
        else if(_localEulerAngles.x < -180)
	        _localEulerAngles.x += 360;
		return _localEulerAngles;
	}
	private void RunItweenAnimation(int _LocalEulerAngles_y)
	{
		// Snaps ahead to a multiple of 45 that is 22 to 66 degrees past the current yaw: 100 gives
		// 90 + 45 = 135 since 100 % 45 = 10, and 70 gives 45 + 90 = 135 since 25 > 23. Targets can
		// pass 360, as 350 gives 405.
		_LocalEulerAngles_y = _LocalEulerAngles_y / 45 * 45 + ((_LocalEulerAngles_y % 45) > 23 ? 90 : 45);
		SetItweenAnimation(_LocalEulerAngles_y, rotateTime);
    }
	
	private void SetItweenAnimation(int _LocalEulerAngles_y, float _time)
	{
		SetItweenAnimation(_LocalEulerAngles_y, _time, "ItweenRotatoDone");
	}
	
	private void SetItweenAnimation(int _LocalEulerAngles_y, float _time, string _oncomplete, float _delay = 0)
	{
		// Stopping any running tween first leaves one tween in control of the rig.
		iTween.Stop(gameObject);
		isAutoChangingAngle = true;
        RiderCameraController.instance.smooth = 0;
		// Target pitch and roll are 0, so a turn also levels any pitch set by dragging.
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, _LocalEulerAngles_y, 0), "islocal", true, "easeType", easeType, "time", _time, "delay", _delay, "oncompletetarget", gameObject, "oncomplete", _oncomplete));
    }

	private void ItweenRotatoDone()
	{
		isAutoChangingAngle = false;
		RiderCameraController.instance.smooth = 0.3f;
	}
	
	private void StartCameraAnimation()
	{
		// The intro faces 180, waits 1 second, turns to 360 over 2 seconds, then ShowGameUI
		// completes it.
		transform.localEulerAngles = Vector3.up * 180;
		SetItweenAnimation(360, rotateTime * 4, "ShowGameUI", 1);
	}
	
	public IEnumerator GotoStartAngle()
	{
		yield return new WaitForEndOfFrame();
		SetItweenAnimation(360, rotateTime * 4);
	}
	
	public void StartCameraAnimation(CameraRecorderAnimationType _cameraRecorderAnimationType)
	{
		iTween.Stop(gameObject);
		
		// Forword only faces 180 with no tween; Rotate, Sky and LookUpward share a random half
		// turn over 3 seconds; Bullet and Beside pose the arm, and only Bullet also sweeps.
		switch (_cameraRecorderAnimationType)
		{
			case CameraRecorderAnimationType.Forword:
				StartCameraAnimationForword();
				break;
			case CameraRecorderAnimationType.Rotate:
			case CameraRecorderAnimationType.Sky:
			case CameraRecorderAnimationType.LookUpward:
				StartCameraAnimationRotate();
				break;
			case CameraRecorderAnimationType.Bullet:
				SetCameraArmTransform(_cameraRecorderAnimationType);
				StartCameraAnimationBullet();
				break;
			case CameraRecorderAnimationType.Beside:
				SetCameraArmTransform(_cameraRecorderAnimationType);
				break;
		}
	}
	
	private void StartCameraAnimationForword()
	{
		transform.localEulerAngles = Vector3.up * 180;
	}
	
	private void StartCameraAnimationRotate()
	{
		int from = Random.value > 0.5f ? 0 : 180;
		transform.localEulerAngles = Vector3.up * from;
		SetItweenAnimation(from + 180, 3, "");
	}

	private void StartCameraAnimationBullet()
	{
		transform.localEulerAngles = Vector3.up * 90;
		Invoke("CameraAnimationBulletDelay", 1f);
	}

	private void CameraAnimationBulletDelay()
	{
		isCameraAnimationBulletMode = true;
		// Game time runs at a fifth of normal speed during the sweep, which lasts 90 frames.
		Time.timeScale = 0.2f;
		cameraAnimationBulletModeAngleIndex = 90;
	}
	private bool isCameraAnimationBulletMode = false;
	private int cameraAnimationBulletModeAngleIndex;
	private const int cameraAnimationBulletModeUnitAngle = 2;

	private const int cameraAnimationBulletModeDeltaAngle = 180;

	private void RunCameraAnimationBulletModeAngle()
	{
		if(!isCameraAnimationBulletMode) return;
		
		// Adds 2 degrees of yaw per frame and zeroes pitch and roll; 90 frames make the 180-degree
		// sweep whatever the frame rate.
		transform.localEulerAngles = (transform.localEulerAngles.y + cameraAnimationBulletModeUnitAngle) * Vector3.up;
		cameraAnimationBulletModeAngleIndex--;
		if(cameraAnimationBulletModeAngleIndex <= 0)
		{
			// Normal time is restored before the 1-second Invoke, so that wait runs at full speed.
			Time.timeScale = 1;
			Invoke("CameraAnimationBulletDone", 1f);
			isCameraAnimationBulletMode = false;
		}
	}
	
	private void CameraAnimationBulletDone()
	{
		GameManager.instance.playbackIndex = 6;
		GameManager.instance.PlaybackGame();
	}
	
	private void ShowGameUI()
    {
		Debug.Log("ShowGameUI");
		// Completes the intro turn: marks the UI shown, clears the tween state like a normal turn,
		// and sends ShowGameUI.
		GameManager.instance.ShowGameUI = true;
		ItweenRotatoDone();
		UnityMessageManager.Instance.SendMessageToFlutter("ShowGameUI");
    }

	void LateUpdate()
	{
		RunCameraAnimationBulletModeAngle();
	}

	void OnDisable()
	{
		instance = null;
	}
}
