/*
 * Shows ride statistics on a PC-mode overlay and opens a quit panel on Escape; outside PC mode the
 * object deactivates itself in Awake. UpdateUIInfos formats the values and picks the slope tilt
 * and colour.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GameUIManager : MonoBehaviour
{
	public static GameUIManager instance;

	public TMP_Text time;
	public TMP_Text timeNow;

	public TMP_Text rpm;

	public TMP_Text slope;
	public TMP_Text slopeTitle;
	public UnityEngine.UI.Image slopeImage;

	public TMP_Text heartRate;

	public TMP_Text pow;

	public TMP_Text sp;

	public TMP_Text di;

	public TMP_Text climbingHeight;

	public TMP_Text playerNumber;

	public GameObject QuitPanel;

	private List<GameObject> panels;

	void Awake()
	{
		instance = this;

		Settings();
	}

	/// <summary>
	/// Deactivating here stops Update, so Escape handling runs only in PC mode.
	/// </summary>
	void Settings()
	{
		if (!Global.isPCMode)
		{
			gameObject.SetActive(false);
			return;
		}


		SetPanels();
	}

	void SetPanels()
	{
		panels = new List<GameObject>();
		for (int i = 0; i < this.transform.childCount; i++)
		{
			panels.Add(this.transform.GetChild(i).gameObject);
		}
		panels.TrimExcess();
	}
	
	void Start()
	{
		Init();
	}

	void Init()
	{

	}

	void Update()
	{
		InputHandle();
	}

	void InputHandle()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Global.isPCMode && !QuitPanel.activeSelf)
			{
				QuitPanel.SetActive(true);
			}
		}
	}

	public void QuitGame()
	{
		PCModeManager.instance.Reset();
	}

	public void SetTime()
	{
	}

	/// <summary>
	/// _time is in seconds, e.g. 3725 shows 01:02:05.
	/// </summary>
	public void UpdateUIInfos(int _time, int _rpm, float _slop, int _heartRate, int _pow, float _sp, float _di, int _playerNumber)
	{
		int miao = _time % 60;
		int fen = (_time / 60) % 60;
		int shi = _time / 3600;

		time.text = String.Format("{0:D2}:{1:D2}:{2:D2}", shi, fen, miao);
		timeNow.text = String.Format("{0:T}", DateTime.Now);

		rpm.text = CheckIntZero(_rpm);
		slope.text = String.Format("{0:F1}%",_slop);
		SetSlopImage(_slop);
		heartRate.text = CheckIntZero(_heartRate);
		pow.text = ""+_pow;
		sp.text = String.Format("{0:F1}",_sp);

		di.text = String.Format("{0:F2}",_di);
		// Climbing height is computed once for an empty label, then only while the slope is
		// positive, so flat or downhill stretches keep the last value.
		if (climbingHeight.text == "")
		{
			climbingHeight.text = ((int)GameManager.instance.GetTargetDistanceTotalSlope((int)(_di * 1000))).ToString();
		}
		else
		{
			if (_slop > 0)
				climbingHeight.text = ((int)GameManager.instance.GetTargetDistanceTotalSlope((int)(_di * 1000))).ToString();
		}

		playerNumber.text = "附近(" + _playerNumber + ")";
	}

	/// <summary>
	/// Negative values show as "0".
	/// </summary>
	string CheckIntZero(int value)
	{
		if (value < 0)
			value = 0;
		return "" + value;
	}

	string[] slopeColorStr16 = new string[9] {"0xff1d499a", "0xff3774cb", "0xff5595eb", "0xff6aa6f7", "0xff92c645", "0xfff2cb60", "0xffea8e40", "0xffda6f2e", "0xffc2352c"};
	float[] slopeColorValuePoints = new float[8] {-15f, -10f, -5f, -0.1f, 0.1f, 5f, 10f, 15f};
	/// <summary>
	/// The flat range covers slopes above -0.1 up to 0.01 with no tilt. Uphill tilts 15 to 20
	/// degrees, e.g. 3 clamps to 10 and gives 15; downhill mirrors this at -15 to -20.
	/// </summary>
	void SetSlopImage(float _slop)
	{
		if (_slop <= 0.01f && _slop > -0.1f)
		{
			this.slopeImage.transform.localEulerAngles = Vector3.zero;
			slopeTitle.text = "平路";
		}
		else if (_slop > 0.01f)
		{
			this.slopeImage.transform.localEulerAngles = Vector3.forward * (Mathf.Clamp(_slop, 10, 15) + 5);
			slopeTitle.text = "上坡";
		}
		else if (_slop <= -0.1f)
		{
			this.slopeImage.transform.localEulerAngles = Vector3.forward * (Mathf.Clamp(_slop, -15, -10) - 5);
			slopeTitle.text = "下坡";
		}
		
		slopeImage.color = getColorFromSlope(_slop);
	}

	/// <summary>
	/// Returns the colour at the first threshold not below the slope, e.g. 3 picks index 5
	/// (threshold 5); slopes above 15 give white.
	/// </summary>
	Color getColorFromSlope(float slope)
	{
		for (int i = 0; i < slopeColorValuePoints.Length; i++)
		{
			if (slope <= slopeColorValuePoints[i])
				return Global.GetColorFromString16(slopeColorStr16[i]);
		}

		return Color.white;
	}
}
