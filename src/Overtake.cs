/*
 * Plays an overtake pop-up. StartAnimation bumps the overtake count on whichever game manager
 * exists and shows "+count", and Update spins and grows the star while alpha decays.
 * RiderCameraController calls UpdateOvertakePoint each frame, which pins the pop-up above the
 * tagged OvertakePoint and scales it by the camera's field of view.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Overtake : MonoBehaviour
{
	public static Overtake instance;
	CanvasGroup canvasGroup;
	TMP_Text textMesh;

	float alpha;

	Transform transStar;
	GameObject overtakePoint;
	const float startLocalScaleValue = 0.5f;//放大初始比例
	const float startPositionYtoUpPercentByScreenHeight = 0.2f;//初始Y轴离目标点的偏移 根据屏幕高度缩小的比例

	private void Awake()
	{
		instance = this;

		Settings();
	}

	void Settings()
	{
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
		transStar = transform.Find("Star");
		textMesh = gameObject.GetComponentInChildren<TMP_Text>();
	}

	void Start()
	{
		Reset();
	}

	void Update()
	{
		Animating();
	}

	void Animating()
	{
		if (alpha > 0.1f)
		{
			alpha -= Time.deltaTime;
			UpdateCanvasGroup();
			
			// At alpha 0.5 the star sits at 50° with scale 0.75; by alpha 0.1 it has unwound to
			// 10° and grown to 1.35.
			transStar.localEulerAngles = Vector3.forward * alpha * 100f;
			transStar.localScale = Vector3.one * (1f - alpha) * (startLocalScaleValue + 1f);
		}
		else
		{
			alpha = 0;
			UpdateCanvasGroup();
		}
	}

	void UpdateCanvasGroup()
	{
		if (alpha > 0.5f)
		{
			canvasGroup.alpha = 1;
		}
		else
		{
			canvasGroup.alpha = alpha * 2;
		}
	}

	public void StartAnimation()
	{
		if(Global.isPCMode)
			return;
        // GameManager takes precedence when both exist; with neither, the text keeps its old
        // value.
        if (GameManager.instance)
        {
			GameManager.instance.overtakeSum +=1;
            textMesh.text = "+" + GameManager.instance.overtakeSum;
        }
        else if (GameManagerForVideoModel.instance)
        {
			GameManagerForVideoModel.instance.overtakeSum += 1;
			textMesh.text = "+" + GameManagerForVideoModel.instance.overtakeSum;
		}

		alpha = 1;
		canvasGroup.alpha = 1;
		transStar.localScale = Vector3.zero;
	}

	void Reset()
	{
		canvasGroup.alpha = 0;
		transStar.localScale = Vector3.zero;
	}

	GameObject OvertakePoint()
    {
        if (overtakePoint != null)
        {
            return overtakePoint;
        }
        overtakePoint = GameObject.FindGameObjectWithTag("OvertakePoint");
        return overtakePoint;
    }
	/// <summary>
	/// 更新追超点
	/// </summary>
	public void UpdateOvertakePoint()
    {
		if(alpha<0.1f)
			return;
		float _addRatio = GetCamera_main_fieldOfView_CenterPercentReverse();
		if(OvertakePoint())
        {
            Vector2 _pos =Camera.main.WorldToScreenPoint(OvertakePoint().transform.position);//将世界坐标转换为屏幕坐标
			// The lift is (ratio + 0.2) times 10% of screen height, so at field of view 60 it is
			// 12% of the height.
			_pos.y += (_addRatio + startPositionYtoUpPercentByScreenHeight) * Screen.height * 0.1f;
			transform.position = _pos;
        }

		transform.localScale = Vector3.one * (_addRatio + startLocalScaleValue);
	}
	
    private float GetCamera_main_fieldOfView_CenterPercentReverse()
    {
		// Field of view 60 gives 1 and 140 gives 0; 100 gives 0.5, for a pop-up scale of 1.0.
		float _fieldOfViewPercent = (Camera.main.fieldOfView - 60f) / 80f;
		return 1 - _fieldOfViewPercent;
    }
}
