/*
 * Places and updates 3D figures over a video from text messages sent by the host app, and reports
 * touches back to it. VideoScreenSize must arrive first to set the pixel-to-world scale. Each
 * VideoPeopleInfo message is then split into figures, and the first of them is the player, which
 * sets the speed, offsets and exercise type. A new key takes a pooled object through CreateRider
 * or CreateRunner and is stored in the dictionary for its sport and se value plus
 * characters_Dictionary; a known key is updated through SendMessage. CheckZombie later returns
 * figures missing from the latest message to the pool, and the test methods build such messages
 * locally and feed them back once per second.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class GameManagerForVideoModel : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; other scripts reach this component through it, and a later instance replaces
	/// it.
	/// </summary>
	public static GameManagerForVideoModel instance;

	private string url = "";

	[HideInInspector]
	public ExerciseType curExerciseType;
	[HideInInspector]
	public int overtakeSum;
	[HideInInspector]
	public int sweatSum;
	/// <summary>
	/// Whole part of the last VideoSumDistance message; the fraction is dropped.
	/// </summary>
	public int sumDistance;

	/// <summary>
	/// World depth of a figure at the full visible distance: pos.z = distance / 100 * 30.
	/// </summary>
	private const float maxShowDistance = 30.0f;
	/// <summary>
	/// Divisor for every distance in ConvertScreenPointToWorld; it replaces the visible distance
	/// sent for each figure.
	/// </summary>
	private const float maxVisibleDistanceBy = 100.0f;
	/// <summary>
	/// World units spanned by the full screen width; divided by the pixel width to give
	/// screenConvertPositioinPercent.x.
	/// </summary>
	private const float maxShowWidth = 8.0f;
	private const float maxShowHight = 5.0f;
	/// <summary>
	/// Pixel size from VideoScreenSize; stays zero until that message arrives.
	/// </summary>
	private Vector2 screenSize;
	/// <summary>
	/// World units per pixel on each axis, e.g. a 1000 x 500 screen gives (0.008, 0.01).
	/// </summary>
	private Vector2 screenConvertPositioinPercent;

	/// <summary>
	/// Keys of the latest message, each followed by "｜"; rebuilt on every VideoPeopleInfo call and
	/// read by CheckZombie.
	/// </summary>
	private string debugTextCharacters = "";
	/// <summary>
	/// Parent of every spawned figure.
	/// </summary>
	private Transform CharacterContainer;
	/// <summary>
	/// Team tag of the first figure in the latest message.
	/// </summary>
	public string player_tag;

	/// <summary>
	/// When true, VideoPeopleInfo lists large per-figure distance jumps in textMesh.
	/// </summary>
	private bool isShowDebugText = false;
	public Text textMesh;

	/// <summary>
	/// Every live figure keyed like "Rider-0-A"; the four sport and se dictionaries hold the same
	/// objects split by kind.
	/// </summary>
	public Dictionary<string, GameObject> characters_Dictionary;

	/// <summary>
	/// Riders whose se is "0"; rider_1_Dictionary holds riders with any other se value.
	/// </summary>
	public Dictionary<string, GameObject> rider_0_Dictionary;
	public Dictionary<string, GameObject> rider_1_Dictionary;
	private const int showRiderMaxDistance = 50;
	/// <summary>
	/// VideoRider of the first figure when it is a rider; it receives rpm on each message.
	/// </summary>
	private VideoRider _videoRider_Player;

	public Dictionary<string, GameObject> runner_0_Dictionary;
	public Dictionary<string, GameObject> runner_1_Dictionary;

	[Range(0.0f, 1.0f)]
	public float test_outsetX_ByPercent = 0.5f;
	private float testTime = 0;
	/// <summary>
	/// World width that a full-screen offset of outsetX maps to at full depth.
	/// </summary>
	private const float outsetX_WidthForWorld = 68.0f;
	/// <summary>
	/// Pixel taken from the midx field of the first figure; shifts distant figures sideways.
	/// </summary>
	private float outsetX;
	[Range(-5f, 5f)]
	public float test_outsetY_ByWorldUnit = 0.0f;
	/// <summary>
	/// From the first figure; the height reached at the full visible distance, scaled down for
	/// nearer figures.
	/// </summary>
	private float outsetY;
	private Transform transCamera;

	public int testRiderInfosNum = 100;
	/// <summary>
	/// Test roster; index 0 stands for the player.
	/// </summary>
	private VideoCharacterInfo[] testRiderInfos;
	public bool testIsStop = false;
	[Range(0, 30)] 
	public int testAccurateDeltaDistance = 0;
	/// <summary>
	/// Lower bound of the random test step, and also the gap above which the debug text lists a
	/// figure.
	/// </summary>
	private const float testRiderMinDeltaDistance = 10;
	private const float testRiderMaxDeltaDistance = 16;

	/// <summary>
	/// Sets instance before any Start runs, so other components can use it from their own Start.
	/// </summary>
	void Awake()
	{
		instance = this;
		Settings();
	}

	/// <summary>
	/// GameObject.Find returns null when no object has that name, and reading transform then
	/// throws.
	/// </summary>
	void Settings()
	{
		CharacterContainer = GameObject.Find("CarContainer").transform;
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// The dictionaries exist only after Start; a VideoPeopleInfo call before then would fail on
	/// null dictionaries.
	/// </summary>
	void Init()
	{
		characters_Dictionary = new Dictionary<string, GameObject>();

		rider_0_Dictionary = new Dictionary<string, GameObject>();
		rider_1_Dictionary = new Dictionary<string, GameObject>();

		runner_0_Dictionary = new Dictionary<string, GameObject>();
		runner_1_Dictionary = new Dictionary<string, GameObject>();
	}

	void Update()
	{
		CheckInput();
	}

	/// <summary>
	/// Touches are forwarded only when neither PC mode nor recorder mode is on.
	/// </summary>
	void CheckInput()
	{
		if (Global.isPCMode)
			return;

		if (Global.isRecorderMode)
			return;

		CheckMouseButton();
	}

	/// <summary>
	/// Reports a tap when the first touch ends or is canceled, so one finger lift sends one
	/// "TouchScreen" message.
	/// </summary>
	void CheckMouseButton()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended ||
				Input.GetTouch(0).phase == TouchPhase.Canceled)
			{
				UnityMessageManager.Instance.SendMessageToFlutter("TouchScreen");
			}
		}
	}

	/// <summary>
	/// Hands the message straight to VideoPlayerController for loading.
	/// </summary>
	public void VideoUrl(string message)
	{
		Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ ++++++++++++++++++++ " + message);
		VideoPlayerController.instance.LoadVideo(message);
	}

	/// <summary>
	/// Parsed as float then truncated, so "1234.9" becomes 1234; non-numeric text throws.
	/// </summary>
	public void VideoSumDistance(string message)
	{
		sumDistance = (int)float.Parse(message);
	}

	/// <summary>
	/// Takes "width_height" in pixels. Only the first valid size counts: once the width is above 1,
	/// later messages are ignored, and text without exactly one separator leaves the size at zero.
	/// Until it is set, ConvertScreenPointToWorld divides by a zero width.
	/// </summary>
	public void VideoScreenSize(string message)
	{
		if (screenSize.x > 1)
			return;

		Debug.Log("Screen$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$   "+message);
		string[] _vector2Str = Regex.Split(message, "_", Global.regexOptions);

		if (_vector2Str.Length != 2)
			return;

		screenSize.x = float.Parse(_vector2Str[0]);
		screenSize.y = float.Parse(_vector2Str[1]);

		// Example: "1000_500" gives (8/1000, 5/500) = (0.008, 0.01).
		screenConvertPositioinPercent = new Vector2(maxShowWidth / screenSize.x, maxShowHight / screenSize.y);
	}

	public void VideoStarted()
	{

	}

	/// <summary>
	/// The message is ignored; the reply carries the current overtakeSum.
	/// </summary>
	public void GetStar(string message)
	{
		UnityMessageManager.Instance.SendMessageToFlutter("Overtake:"+overtakeSum);
	}

	/// <summary>
	/// Parses one update of all figures. Entries are split by Global.messageSplit and fields by
	/// Global.infoSplit in a fixed order of 17 fields; too few fields throw
	/// IndexOutOfRangeException and a non-numeric number field throws in float.Parse. Entry 0 must
	/// be the player, since it alone sets the outsets, player_tag, exercise type and video speed.
	/// </summary>
	public void VideoPeopleInfo(string message)
	{
		string[] characterInfoStrs = Regex.Split(message, Global.messageSplit, Global.regexOptions);

		VideoCharacterInfo _curVideoCharacterInfo = default(VideoCharacterInfo);
		string _videoCharacterInfoText = "Count : " + characterInfoStrs.Length.ToString() + '\n';

		// Cleared here so that the key list holds only this message's figures when CheckZombie
		// runs.
		this.debugTextCharacters = "";

		int riderMaleCount = 0;
		int riderFemaleCount = 0;
		int runnerMaleCount = 0;
		int runnerFemaleCount = 0;
		int i = 0;

		foreach (string characterInfoStr in characterInfoStrs)
		{
			int _textVideoCharacterIndex = 0;
			string[] characterStrInfoValues = Regex.Split(characterInfoStr, Global.infoSplit, Global.regexOptions);

			_curVideoCharacterInfo.na = characterStrInfoValues[_textVideoCharacterIndex];
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.cc = characterStrInfoValues[_textVideoCharacterIndex];
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.se = characterStrInfoValues[_textVideoCharacterIndex];
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.sport = characterStrInfoValues[_textVideoCharacterIndex];
			_textVideoCharacterIndex++;

			// Integer fields are parsed as float then truncated, so "180.7" becomes 180.
			_curVideoCharacterInfo.pow = (int)float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.rpm = (int)float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.isSwing = characterStrInfoValues[_textVideoCharacterIndex];
			_textVideoCharacterIndex++;

			_curVideoCharacterInfo.sp = float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.x = (int)float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			if (i == 0)
			{
				// outsetX comes from the midx field of the player entry, not from x.
				this.outsetX = float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			}
			_curVideoCharacterInfo.midx = (int)float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			if (i == 0)
			{
				this.outsetY = float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			}
			_curVideoCharacterInfo.outsetY = (int)float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.di = float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo._visible_distance = float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.lastDeltaDistanceWithPlayer = float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.deltaDistanceWithPlayer = float.Parse(characterStrInfoValues[_textVideoCharacterIndex]);
			_textVideoCharacterIndex++;
			_curVideoCharacterInfo.tag = characterStrInfoValues[_textVideoCharacterIndex];
			_textVideoCharacterIndex++;
			if (i == 0)
			{
				player_tag = _curVideoCharacterInfo.tag;
			}
			_curVideoCharacterInfo.clothesDataList = characterStrInfoValues[_textVideoCharacterIndex];
			_textVideoCharacterIndex++;

			_curVideoCharacterInfo.deltaDistance = 0;

			// Gap example: last 20 and current 35 give 15, which is listed in yellow; a gap above
			// 15 would be red.
			if (this.isShowDebugText)
			{
				float _curGapDistance = _curVideoCharacterInfo.deltaDistanceWithPlayer - _curVideoCharacterInfo.lastDeltaDistanceWithPlayer;
				
				if (Mathf.Abs(_curGapDistance) > testRiderMinDeltaDistance)
				{
					_videoCharacterInfoText += " name : " + _curVideoCharacterInfo.na;
					_videoCharacterInfoText += " deltaDistance : ";
					_videoCharacterInfoText += "<color=" + (Mathf.Abs(_curGapDistance) > 15f ? "red" : "yellow") + ">";
					_videoCharacterInfoText += _curGapDistance;
					_videoCharacterInfoText += "</color>";
					_videoCharacterInfoText += " lastDistance : " + _curVideoCharacterInfo.lastDeltaDistanceWithPlayer;
					_videoCharacterInfoText += " curDistance : " + _curVideoCharacterInfo.deltaDistanceWithPlayer;
					_videoCharacterInfoText += "\n";
				}
			}

			if (i == 0)
			{
				curExerciseType = _curVideoCharacterInfo.sport == "0" ? ExerciseType.Riding : ExerciseType.Running;
				// Example: a player speed of 30 gives a video speed of 1.0, and 15 gives 0.5.
				VideoPlayerController.instance.SetVideoSpeed(_curVideoCharacterInfo.sp / maxShowDistance);
			}

			// Keys combine sport, se and name, e.g. "Rider-1-A", so two figures with the same
			// name, sport and se share one object.
			string _characterKey = _curVideoCharacterInfo.sport == "0" ? "Rider-" : "Runner-";
			_characterKey += _curVideoCharacterInfo.se +"-"+ _curVideoCharacterInfo.na;

			this.debugTextCharacters += _characterKey + "｜";

			if (_curVideoCharacterInfo.sport == "0")
			{
				if (_curVideoCharacterInfo.se == "0")
				{
					riderMaleCount++;

					// Unknown key: spawn it. Known key: only speed, power, swing, distance and the
					// current target are pushed.
					if (!rider_0_Dictionary.ContainsKey(_characterKey))
					{
						CreateRider(_curVideoCharacterInfo, _characterKey, i);
					}
					else
					{
						SetRider(rider_0_Dictionary[_characterKey], ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.deltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance),
							_curVideoCharacterInfo.sp, _curVideoCharacterInfo.isSwing, _curVideoCharacterInfo.pow, _curVideoCharacterInfo.di);
					}
				}
				else
				{
					riderFemaleCount++;

					if (!rider_1_Dictionary.ContainsKey(_characterKey))
					{
						CreateRider(_curVideoCharacterInfo, _characterKey, i);
					}
					else
					{
						SetRider(rider_1_Dictionary[_characterKey], ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.deltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance),
							_curVideoCharacterInfo.sp, _curVideoCharacterInfo.isSwing, _curVideoCharacterInfo.pow, _curVideoCharacterInfo.di);
					}
				}
	
				// Only the player's rider gets rpm on each message; other riders get rpm only at
				// creation.
				if (i == 0 && _videoRider_Player)
				{
					_videoRider_Player.UpdateRpm(_curVideoCharacterInfo.rpm);
				}
			}
			else
			{
				if (_curVideoCharacterInfo.se == "0")
				{
					runnerMaleCount++;

					if (!runner_0_Dictionary.ContainsKey(_characterKey))
					{
						CreateRunner(_curVideoCharacterInfo, _characterKey, i);
					}
					else
					{
						SetRunner(runner_0_Dictionary[_characterKey],
							ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.deltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance),
							_curVideoCharacterInfo.sp, _curVideoCharacterInfo.di);
					}
				}
				else
				{
					runnerFemaleCount++;

					if (!runner_1_Dictionary.ContainsKey(_characterKey))
					{
						CreateRunner(_curVideoCharacterInfo, _characterKey, i);
					}
					else
					{
						SetRunner(runner_1_Dictionary[_characterKey],
							ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.deltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance),
							_curVideoCharacterInfo.sp, _curVideoCharacterInfo.di);
					}
				}
			}

			i++;
		}

		// The debug text replaces the whole label on each message.
		if (textMesh)
			textMesh.enabled = isShowDebugText;

		if (isShowDebugText)
			textMesh.text = _videoCharacterInfoText;
	}

	/// <summary>
	/// Takes a pooled rider under the path "Riding/Video_NPC_" plus se and the pool tag "Riding_"
	/// plus se, the same tag RemoveCharacter returns it under. It appears at the last position and
	/// is given both the last and current targets, so it moves between them. Adding a key already
	/// in characters_Dictionary throws ArgumentException.
	/// </summary>
	void CreateRider(VideoCharacterInfo _curVideoCharacterInfo, string _key, int _i)
	{
		GameObject curRider = ObjectPoolMag._instance.Get(ExerciseType.Riding.ToString()+"/Video_NPC_"+_curVideoCharacterInfo.se,
			ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.lastDeltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance), Quaternion.identity,
			"Riding_"+_curVideoCharacterInfo.se);

		curRider.transform.parent = CharacterContainer;
		curRider.name = _key;
		if (_curVideoCharacterInfo.se == "0")
			rider_0_Dictionary.Add(_key, curRider);
		else
			rider_1_Dictionary.Add(_key, curRider);

		characters_Dictionary.Add(_key, curRider);

		// Each GetComponentInChildren call searches the hierarchy again; the flag receives na, cc
		// and tag.
		curRider.transform.GetComponentInChildren<FlagController>().SetName(_curVideoCharacterInfo.na);
		curRider.transform.GetComponentInChildren<FlagController>().SetFlag(_curVideoCharacterInfo.cc);
		curRider.transform.GetComponentInChildren<FlagController>().SetTeamTag(_curVideoCharacterInfo.tag);

		VideoRider curVideoRiderLogic = curRider.GetComponent<VideoRider>();
		
		if (curVideoRiderLogic)
		{
			// Index 0 is the player; its component is kept for later rpm updates.
			if (_i == 0)
			{
				_videoRider_Player = curVideoRiderLogic;
				curVideoRiderLogic.isPlayer = true;
			}

			curVideoRiderLogic.UpdateSP(_curVideoCharacterInfo.sp);
			curVideoRiderLogic.UpdatePow(_curVideoCharacterInfo.pow);
			curVideoRiderLogic.UpdateSe(_curVideoCharacterInfo.se);
			curVideoRiderLogic.UpdateSport(_curVideoCharacterInfo.sport);
			curVideoRiderLogic.UpdateDistance(_curVideoCharacterInfo.di);
			curVideoRiderLogic.UpdateIsSwing(_curVideoCharacterInfo.isSwing);
			curVideoRiderLogic.UpdateRpm(_curVideoCharacterInfo.rpm);

			curVideoRiderLogic.UpdateTargetPoint(
				ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.lastDeltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance),
				ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.deltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance)
			);

			DressUpController curDressUpController = curRider.GetComponentInChildren<DressUpController>();
			if (curDressUpController)
			{
				curDressUpController.UpdateRider3DClothes(
					_curVideoCharacterInfo.se,
					Global.GetRoleRiderStyle(_curVideoCharacterInfo.clothesDataList)
				);
			}
		}
	}

	/// <summary>
	/// Works like CreateRider but uses the running pool and sends no power, swing or rpm, and the
	/// player's runner is not kept.
	/// </summary>
	void CreateRunner(VideoCharacterInfo _curVideoCharacterInfo, string _key, int _i)
	{
		GameObject curRider = ObjectPoolMag._instance.Get(ExerciseType.Running.ToString()+"/Video_NPC_"+_curVideoCharacterInfo.se,
			ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.lastDeltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance), Quaternion.identity,
			"Running_"+_curVideoCharacterInfo.se);

		curRider.transform.parent = CharacterContainer;
		curRider.name = _key;
		if (_curVideoCharacterInfo.se == "0")
			runner_0_Dictionary.Add(_key, curRider);
		else
			runner_1_Dictionary.Add(_key, curRider);

		characters_Dictionary.Add(_key, curRider);

		curRider.transform.GetComponentInChildren<FlagController>().SetName(_curVideoCharacterInfo.na);
		curRider.transform.GetComponentInChildren<FlagController>().SetFlag(_curVideoCharacterInfo.cc);
		curRider.transform.GetComponentInChildren<FlagController>().SetTeamTag(_curVideoCharacterInfo.tag);

		VideoRunner curVideoRunnerLogic = curRider.GetComponent<VideoRunner>();

		if (curVideoRunnerLogic)
		{
			if (_i == 0)
			{
				curVideoRunnerLogic.isPlayer = true;
			}

			curVideoRunnerLogic.UpdateSP(_curVideoCharacterInfo.sp);
			curVideoRunnerLogic.UpdateSe(_curVideoCharacterInfo.se);
			curVideoRunnerLogic.UpdateSport(_curVideoCharacterInfo.sport);
			curVideoRunnerLogic.UpdateDistance(_curVideoCharacterInfo.di);

			curVideoRunnerLogic.UpdateTargetPoint(
				ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.lastDeltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance),
				ConvertScreenPointToWorld(_curVideoCharacterInfo.x, _curVideoCharacterInfo.deltaDistanceWithPlayer, _curVideoCharacterInfo._visible_distance)
			);

			DressUpController curDressUpController = curRider.GetComponentInChildren<DressUpController>();
			if (curDressUpController)
			{
				curDressUpController.UpdateRunner3DClothes(
					_curVideoCharacterInfo.se,
					Global.GetRoleRunnerStyle(_curVideoCharacterInfo.clothesDataList)
				);
			}
		}
	}

	/// <summary>
	/// SendMessage calls the named method on every component of the object, and DontRequireReceiver
	/// skips components without it. Unlike creation, only the current target point is sent.
	/// </summary>
	void SetRider(GameObject _rider, Vector3 _vector3To, float _sp, string _isSwing, int _pow, float _distance)
	{
		if (_rider == null)
			return;

		_rider.SendMessage("UpdateSP", _sp, SendMessageOptions.DontRequireReceiver);
		_rider.SendMessage("UpdatePow", _pow, SendMessageOptions.DontRequireReceiver);
		_rider.SendMessage("UpdateIsSwing", _isSwing, SendMessageOptions.DontRequireReceiver);
		_rider.SendMessage("UpdateDistance", _distance, SendMessageOptions.DontRequireReceiver);
		_rider.SendMessage("UpdateTargetPointWithTo", _vector3To, SendMessageOptions.DontRequireReceiver);
	}

	void SetRunner(GameObject _runner, Vector3 _vector3To, float _sp, float _distance)
	{
		if (_runner == null)
			return;

		_runner.SendMessage("UpdateSP", _sp, SendMessageOptions.DontRequireReceiver);
		_runner.SendMessage("UpdateDistance", _distance, SendMessageOptions.DontRequireReceiver);

		_runner.SendMessage("UpdateTargetPointWithTo", _vector3To, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Maps a pixel x and a distance ahead of the player to a world point. Example with a 1000 x
	/// 500 screen, outsetX 600, outsetY 2, x 600 and distance 50: x = (600-500)*0.008 = 0.8, y =
	/// 2*50/100 = 1, z = 50/100*30 = 15, then x += (600-500)/1000*68*0.5 = 3.4, giving (4.2, 1,
	/// 15).
	/// </summary>
	Vector3 ConvertScreenPointToWorld(float _x, float _y, float _visible_distance)
	{
		_visible_distance = maxVisibleDistanceBy;


		Vector3 _pos = new Vector3(
			(_x - screenSize.x * 0.5f) * screenConvertPositioinPercent.x,
			this.outsetY * _y / _visible_distance,
			_y / _visible_distance * maxShowDistance
		);
		// The sideways shift grows with depth and stops growing at z 30; figures behind the player
		// get no shift.
		_pos.x += (this.outsetX - (screenSize.x * 0.5f)) / screenSize.x * GameManagerForVideoModel.outsetX_WidthForWorld * Mathf.Clamp(_pos.z / maxShowDistance, 0, 1);
		return _pos;
	}

	/// <summary>
	/// Returns the figure to the pool under the tag it was taken with, then drops its key. A key
	/// whose object is null stays in the dictionaries.
	/// </summary>
	void RemoveCharacter(string _se, string _key, string _sport)
	{
		if (_sport == "0")
		{
			if (_se == "0")
			{
				if (rider_0_Dictionary.ContainsKey(_key) && rider_0_Dictionary[_key] != null)
				{
					ObjectPoolMag._instance.Return(rider_0_Dictionary[_key], "Riding_"+_se);
					rider_0_Dictionary.Remove(_key);
				}
			}
			else
			{
				if (rider_1_Dictionary.ContainsKey(_key) && rider_1_Dictionary[_key] != null)
				{
					ObjectPoolMag._instance.Return(rider_1_Dictionary[_key], "Riding_"+_se);
					rider_1_Dictionary.Remove(_key);
				}
			}
		}
		else
		{
			if (_se == "0")
			{
				if (runner_0_Dictionary.ContainsKey(_key) && runner_0_Dictionary[_key] != null)
				{
					ObjectPoolMag._instance.Return(runner_0_Dictionary[_key], "Running_"+_se);
					runner_0_Dictionary.Remove(_key);
				}
			}
			else
			{
				if (runner_1_Dictionary.ContainsKey(_key) && runner_1_Dictionary[_key] != null)
				{
					ObjectPoolMag._instance.Return(runner_1_Dictionary[_key], "Running_"+_se);
					runner_1_Dictionary.Remove(_key);
				}
			}
		}

		if (characters_Dictionary.ContainsKey(_key) && characters_Dictionary[_key] != null)
		{
			characters_Dictionary.Remove(_key);
		}
	}

	/// <summary>
	/// Removes a figure whose key was missing from the latest message. The key is matched whole,
	/// between the list's separators, so a key contained in a longer key is still removed.
	/// </summary>
	public void CheckZombie(string _se, string _key, string _sport)
	{
		// The leading "｜" lets the first key match too, e.g. "Rider-0-A" is searched as
		// "｜Rider-0-A｜" in "｜Rider-0-A｜Rider-0-AB｜".
		if (("｜" + this.debugTextCharacters).Contains("｜" + _key + "｜"))
		{
			return;
		}

		RemoveCharacter(_se, _key, _sport);
	}

	/// <summary>
	/// Caches the camera; Unity's check also fails for a destroyed camera, so it is looked up again
	/// then. Throws if no object has the MainCamera tag.
	/// </summary>
	public Transform GetMainCameraTransform()
	{
		if (transCamera)
			return transCamera;
		
		transCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;

		return transCamera;
	}






	/// <summary>
	/// Builds a roster, then calls TestFlutterSendMessageToUnity at once and every second after.
	/// </summary>
	void TestGame()
	{
		CreateTestCharacterInfos();
		InvokeRepeating("TestFlutterSendMessageToUnity", 0.0f, 1.0f);
	}

	void TestFlutterSendMessageToUnity()
	{
		VideoPeopleInfo(RamdomCharacterMessage());
	}

	/// <summary>
	/// Needs screenSize set, since x and midx are fractions of its width. Index 0 sits at the
	/// centre with distance 0; the others get x between 20% and 60% of the width and a head start
	/// of up to 0.2.
	/// </summary>
	void CreateTestCharacterInfos()
	{
		int midx = (int)(UnityEngine.Random.Range(0.4f, 0.5f) * screenSize.x);
		testRiderInfos = new VideoCharacterInfo[testRiderInfosNum];
		for (int i = 0; i < testRiderInfos.Length; i++)
		{
			if (i == 0)
			{
				testRiderInfos[i].na = "自己";
				testRiderInfos[i].di = 0;
				testRiderInfos[i].tag = "1";
			}
			else
			{
				testRiderInfos[i].na = "Rider-" + i;
				testRiderInfos[i].di = UnityEngine.Random.value * 0.2f;
				testRiderInfos[i].tag = UnityEngine.Random.value > 0.5f ? "0" : "1";
			}
			testRiderInfos[i].cc = Global.GetCflag();
			testRiderInfos[i].se = UnityEngine.Random.value > 0.5f ? "0" : "1";
			testRiderInfos[i].sport = UnityEngine.Random.value > 0.5f ? "0" : "1";
			testRiderInfos[i].pow = 0;
			testRiderInfos[i].rpm = 0;
			testRiderInfos[i].isSwing = "0";
			testRiderInfos[i].sp = 0;
			if (i > 0)
				testRiderInfos[i].x = GetScreenX_ByPercent(UnityEngine.Random.Range(0.2f, 0.6f));
			else
				testRiderInfos[i].x = GetScreenX_ByPercent(0.5f);
			testRiderInfos[i].midx = midx;
			testRiderInfos[i].outsetY = 0;
			testRiderInfos[i]._visible_distance = maxShowDistance;
			testRiderInfos[i].clothesDataList = testRiderInfos[i].sport == "0" ? Global.RandomRiderRoleStyleInfoStr(testRiderInfos[i].se) : Global.RandomRunnerRoleStyleInfoStr(testRiderInfos[i].se);
			testRiderInfos[i].deltaDistance = 8;
		}
	}

	/// <summary>
	/// Advances each test figure one step and writes the fields in the order VideoPeopleInfo reads
	/// them. Index 0 must come first: it sets _playerDi for the others and is the only entry
	/// written without a leading separator.
	/// </summary>
	string RamdomCharacterMessage()
	{
		string result = "";
		float _playerDi = 0;
		int midx = (int)(UnityEngine.Random.Range(0.4f, 0.5f) * screenSize.x);
		for (int i = 0; i < testRiderInfos.Length; i++)
		{
			if (this.testIsStop)
			{
				testRiderInfos[i].deltaDistance = 0;
			}
			else
			{
				if (testRiderInfos[i].na == "自己" && this.testAccurateDeltaDistance != 0)
				{
					testRiderInfos[i].deltaDistance = this.testAccurateDeltaDistance;
				}
				else
				{
					// The float overload of Random.Range returns a step from 10 to 16.
					testRiderInfos[i].deltaDistance = UnityEngine.Random.Range(GameManagerForVideoModel.testRiderMinDeltaDistance, GameManagerForVideoModel.testRiderMaxDeltaDistance);
				}
			}
			float _lastdi = testRiderInfos[i].di;
			// Example: a step of 12 gives rpm 60, a distance step of 0.012 and sp
			// (int)(0.012*3600) = 43.
			testRiderInfos[i].rpm = (int)(testRiderInfos[i].deltaDistance * 5f);
			testRiderInfos[i].deltaDistance = testRiderInfos[i].deltaDistance * 0.001f;
			testRiderInfos[i].sp = (int)(testRiderInfos[i].deltaDistance * 1000 * 3600 / 1000);
			testRiderInfos[i].di += testRiderInfos[i].deltaDistance;
			testRiderInfos[i].isSwing = UnityEngine.Random.value < 0.8f ? "0" : "1";
			testRiderInfos[i].pow = UnityEngine.Random.value > 0.8f ? 0 : 1;
			testRiderInfos[i].midx = midx;
			if (testRiderInfos[i].na == "自己")
			{
				_playerDi = testRiderInfos[i].di;
				testRiderInfos[i].deltaDistanceWithPlayer = 0;
				testRiderInfos[i].lastDeltaDistanceWithPlayer = 0;
			}
			else
			{
				// Gaps to the player are in thousandths of di, e.g. di 0.15 against 0.10 gives 50.
				float _deltaDistanceWithPlayer = (testRiderInfos[i].di - _playerDi) * 1000.0f;
				float _lastdeltaDistanceWithPlayer = (_lastdi - _playerDi) * 1000.0f;
				// Entries whose last and current gaps both lie outside -5 to 100 are left out of
				// the message.
				if ((_lastdeltaDistanceWithPlayer < -5 || _lastdeltaDistanceWithPlayer > GameManagerForVideoModel.maxVisibleDistanceBy)
					&& (_deltaDistanceWithPlayer < -5 || _deltaDistanceWithPlayer > GameManagerForVideoModel.maxVisibleDistanceBy)
					)
					continue;
				result += Global.messageSplit;
				testRiderInfos[i].deltaDistanceWithPlayer = _deltaDistanceWithPlayer;
				testRiderInfos[i].lastDeltaDistanceWithPlayer = _lastdeltaDistanceWithPlayer;
			}

			result += testRiderInfos[i].na + Global.infoSplit;
			result += testRiderInfos[i].cc + Global.infoSplit;
			result += testRiderInfos[i].se + Global.infoSplit;
			result += testRiderInfos[i].sport + Global.infoSplit;
			result += testRiderInfos[i].pow + Global.infoSplit;
			result += testRiderInfos[i].rpm + Global.infoSplit;
			result += testRiderInfos[i].isSwing + Global.infoSplit;
			result += testRiderInfos[i].sp + Global.infoSplit;
			result += testRiderInfos[i].x + Global.infoSplit;
			result += testRiderInfos[i].midx + Global.infoSplit;
			result += testRiderInfos[i].outsetY + Global.infoSplit;
			result += testRiderInfos[i].di + Global.infoSplit;
			result += testRiderInfos[i]._visible_distance + Global.infoSplit;
			result += testRiderInfos[i].lastDeltaDistanceWithPlayer + Global.infoSplit;
			result += testRiderInfos[i].deltaDistanceWithPlayer + Global.infoSplit;
			result += testRiderInfos[i].tag + Global.infoSplit;
			result += testRiderInfos[i].clothesDataList;
		}
		return result;
	}


	/// <summary>
	/// Narrows toward the centre as distance grows: with a width of 1000, 0.6 gives 600 at distance
	/// 0 and 550 at 15.
	/// </summary>
	private int GetScreenX_ByPercent(float _percent, float _deltaDistance = 0)
	{
		return (int)(((_percent - 0.5f) * (1 - _deltaDistance / maxShowDistance) + 0.5f) * screenSize.x);
	}

	private int GetScreenY_ByPercent(float _percent)
	{
		return (int)(_percent * screenSize.y);
	}
}
