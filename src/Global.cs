/*
 * Shared static state and helpers for the game. It holds mode flags and recorder settings that
 * other scripts set and read, draws random runner and rider appearances, and parses bracketed
 * comma-separated appearance strings back into RoleRunnerStyle and RoleRiderStyle values. Each
 * Random*Str method writes its fields in the exact order the matching Get*Style(string) parser
 * reads them, so the two sides must change together. The screen and camera helpers toggle
 * autorotation and whole-camera rendering, and cache the camera transform and FlareLayer in static
 * fields.
 */
using System.Text.RegularExpressions;
using Mars;
using UnityEngine;

using System.Collections.Generic;
using Newtonsoft.Json;
using LitJson;
using System;
using Random = UnityEngine.Random;

#pragma warning disable 0618
/// <summary>
/// Every member is static, so values outlive scene loads. LoadingSceneController.Awake resets the
/// rope-skipping flag, the recorder flag and the recorder direction.
/// </summary>
public class Global: MonoBehaviour
{
	public const ServerType serverType = ServerType.FormalServer;
	/// <summary>
	/// When true, Overtake.StartAnimation returns at once, so no pop-up is shown and no overtake is
	/// counted.
	/// </summary>
	public static bool isPCMode = false;
	/// <summary>
	/// While true, RiderCameraController neither reads player speed nor changes motion blur.
	/// </summary>
	public static bool isRopeSkippingMode = false;// 是否是跳绳模式
	/// <summary>
	/// When true as RiderCameraController wakes, the main camera is neither reparented nor
	/// re-enabled.
	/// </summary>
	public static bool isRecorderMode = false;		// 是否是录制模式
	/// <summary>
	/// Overwritten by LoadingSceneController.SetRecorderTime.
	/// </summary>
	public static int recorderTime = 30;		// 录制时间为30秒
	/// <summary>
	/// LoadingSceneController.SetRecorderDirection picks Portrait for any message other than "0".
	/// </summary>
	public static ScreenDirection recorderDirection = ScreenDirection.Landscape;// 录制 横竖屏
	public static bool isLockCamera = false;
	public static string messageSplit = "&"; 

	public const int recorderCameraAimtaionTime = 3;

	#region 录影模型Json
	public static List<RecorderInfo> RecorderInfoList;			//记录骑行数据
	/// <summary>
	/// LoadingSceneController.SetRecorderMode stores the raw message text here without parsing it.
	/// </summary>
	public static string RecorderInfoListForJsonString;    // 来自Flutter的Json字符串

	public static string infoSplit = "#";
	public static RegexOptions regexOptions = RegexOptions.IgnoreCase;

	/// <summary>
	/// Two-letter codes picked by RandomBodyType for rider styles; runner styles use
	/// CharacterBodyType names instead.
	/// </summary>
	private static string[] bodyTypes = 
	{
		"fp",//肥胖
		"jp",//精瘦
		"zb",//标准
		"js",//健硕
	};
	/// <summary>
	/// Shared by suit and glove colours, so a rider's suit and gloves are drawn independently from
	/// the same eight names.
	/// </summary>
	private static string[] clothesColors = 
	{
		"yellow",
		"purple",
		"silvery",
		"white",

		"blue",
		"green",
		"pink",
		"red",
	};
	/// <summary>
	/// Chosen by RandomHairColor only when the sex string is exactly "0".
	/// </summary>
	private static string[] hairMaleColors = 
	{
		"yellow",
		"red",
		"black",
	};
	/// <summary>
	/// Used for any sex string other than "0", including null, with one more colour than the male
	/// list.
	/// </summary>
	private static string[] hairFamaleColors = 
	{
		"yellow",
		"red",
		"black",
		"brown",
	};
	private static string[] helmetColors = 
	{		
		"blue",
		"grey",
		"orange",
		"white"
	};
	private static string[] glasseColors = 
	{		
		"blue",
		"pink",
		"yellow"
	};
	private static string[] shoesColors = 
	{
		"blue",
		"green",
		"red",
		"silvery",
		"white",			
		"yellow"
	};
	private static string[] socksColors = 
	{
		"black",
		"white",
	};		
	/// <summary>
	/// Index 0 is the name GetValidBikeNames returns for anything unknown, so the order of this
	/// list matters.
	/// </summary>
	private static string[] bikeNames = 
	{
		"base",
		"suprar",
		"trek",
	};
	#endregion




	#region API 工具
	/// <summary>
	/// 随机身型
	/// </summary>
	/// <returns></returns>
	private static string RandomBodyType()
	{
		// Unity's integer Random.Range excludes its upper bound, so passing Length gives each
		// index from 0 to Length-1 equal odds; every picker below works the same way.
		return bodyTypes[Random.Range(0, bodyTypes.Length)];
	}

	/// <summary>
	/// 随机衣服颜色
	/// </summary>
	/// <returns></returns>
	private static string RandomClothesColor()
	{
		return clothesColors[Random.Range(0,clothesColors.Length)];
	}
	/// <summary>
	/// 随机头发颜色
	/// </summary>
	/// <param name="_se"></param>
	/// <returns></returns>
	private static string RandomHairColor(string _se)
	{
        // The comparison is ordinal and case-sensitive, so " 0" or "male" fall through to the
        // female list.
        if (_se == "0")
        {
			return hairMaleColors[Random.Range(0,hairMaleColors.Length)];
        }
        else
        {
			return hairFamaleColors[Random.Range(0,hairFamaleColors.Length)];
		}
	}
	/// <summary>
	/// 随机头盔颜色
	/// </summary>
	/// <returns></returns>
	private static string RandomHelmetColor()
	{
		return helmetColors[Random.Range(0,helmetColors.Length)];
	}
	/// <summary>
	/// 随机眼镜颜色
	/// </summary>
	/// <returns></returns>
	private static string RandomGlasseColor()
	{		
		return glasseColors[Random.Range(0,glasseColors.Length)];
	}

	/// <summary>
	/// 随机鞋的颜色
	/// </summary>
	/// <returns></returns>
	private static string RandomShoesColor()
	{		
		return shoesColors[Random.Range(0,shoesColors.Length)];
	}
	/// <summary>
	/// 随机袜子颜色
	/// </summary>
	/// <returns></returns>
	private static string RandomSocksColor()
	{
		return socksColors[Random.Range(0, socksColors.Length)];
	}
	/// <summary>
	/// 随机车的名称
	/// </summary>
	/// <returns></returns>
	private static string RandomBikeName()
	{
		return bikeNames[Random.Range(0, bikeNames.Length)];
	}
	/// <summary>
	/// Exact, case-sensitive lookup: "trek" comes back unchanged, while "Trek", an empty string or
	/// null all become "base".
	/// </summary>
	public static string GetValidBikeNames(string _bikeName)
	{
		for (int i = 0; i < bikeNames.Length; i++)
		{
			if(bikeNames[i]==_bikeName){
				return _bikeName;
			}
		}
		return bikeNames[0];
	}

	/// <summary>
	/// 随机16进制的颜色字符串，6位html 加 “ff”
	/// </summary>
	/// <returns></returns>
	private static string Random16ColorStr()
	{		
		// Guid.ToString() starts with eight lowercase hex digits, so a GUID beginning "de6a03b1"
		// yields "ffde6a03", an eight-character form that GetColorFromString16 reads by dropping
		// the leading "ff".
		return "ff" + System.Guid.NewGuid().ToString().Substring(0, 6);
	}
	/// <summary>
	/// 随机骑手服装
	/// </summary>
	/// <returns></returns>
	private static string RandomSuitIDStr()
	{
		// Yields "1" to "5", because the bound 6 is excluded.
		return Random.Range(1,6).ToString();
	}
	/// <summary>
	/// 随机头发
	/// </summary>
	/// <returns></returns>
	private static string RandomHairIDStr()
	{
		// Yields "1" to "3".
		return Random.Range(1,4).ToString();
	}
	/// <summary>
	/// 随机头盔
	/// </summary>
	/// <returns></returns>
	private static string RandomHelmeIDStr()
	{		
		return "1";
	}
	/// <summary>
	/// 随机眼镜ID
	/// </summary>
	/// <returns></returns>
	private static string RandomGlassesIDStr()
	{
		return "1";
	}
	/// <summary>
	/// 随机手套
	/// </summary>
	/// <returns></returns>
	private static string RandomGlovesIDStr()
	{		
		return "1";
	}
	/// <summary>
	/// 随机袜子
	/// </summary>
	/// <returns></returns>
	private static string RandomSocksIDStr()
	{
		return "1";
	}
	/// <summary>
	/// 随机鞋子
	/// </summary>
	/// <returns></returns>
	private static string RandomShoesIDStr()
	{
		return "1";
	}

	/// <summary>
	/// 设置为左右自动旋转
	/// </summary>
	public static void SetScreenAutorotateToLeftAndRight()
	{
		SetScreenDirection(ScreenDirection.Landscape);
	}
	/// <summary>
	/// 设置为上下自动旋转
	/// </summary>
	public static void SetScreenAutorotateToUpAndDown()
	{
		SetScreenDirection(ScreenDirection.Portrait);
	}
	/// <summary>
	/// Landscape turns both landscape autorotations on and both portrait ones off; any other value
	/// does the opposite, so only one axis can rotate.
	/// </summary>
	private static void SetScreenDirection(ScreenDirection _screenDirection)
	{
		bool isLeftAndRight = _screenDirection == ScreenDirection.Landscape;

		Screen.autorotateToLandscapeLeft = isLeftAndRight;
		Screen.autorotateToLandscapeRight = isLeftAndRight;

		Screen.autorotateToPortrait = !isLeftAndRight;
		Screen.autorotateToPortraitUpsideDown = !isLeftAndRight;
	}
	/// <summary>
	/// 设置屏幕自动模式，前后左右上下都可以自动
	/// </summary>
	public static void SetScreenAutoDirection()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;

		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
	}
	/// <summary>
	/// 骑手国旗
	/// </summary>
	/// <returns></returns>
	public static string GetCflag()
	{
		// cflag runs from 1 to 11, and each value maps to one code in the switch.
		int cflag = Random.Range(1, 12);
		switch (cflag)
		{
			case 1:
				return "AU"; // 澳大利亚
			case 2:
				return "CA"; // 加拿大
			case 3:
				return "CN"; // 中国
			case 4:
				return "DE"; // 德国
			case 5:
				return "ES"; // 西班牙
			case 6:
				return "FR"; // 法国
			case 7:
				return "GB"; // 英国
			case 8:
				return "IT"; // 意大利
			case 9:
				return "JP"; // 日本
			case 10:
				return "KR"; // 韩国
			case 11:
				return "US";  //美国
		}
		return "CN";
	}

	// ==========================================获取各种物体=========================================
	public static Transform GetMainCameraTransform()
	{
		// Unity's overloaded bool test is false for a destroyed Transform, so a camera lost in a
		// scene change is looked up again instead of being returned.
		if (transCamera)
            return transCamera;
        // Null when no camera is tagged MainCamera.
        var _camera = Camera.main;
        if (_camera == null) return null;
        transCamera = _camera.transform;
		return transCamera;
	}

	private static void SetFlareLayerActive(bool _isActive)
	{
		// Unity's == treats a destroyed component as null, so a new main camera has its FlareLayer
		// fetched afresh; SetMainCameraActive has already checked that Camera.main exists.
		if (flareLayer == null)
        {
			flareLayer = Camera.main.GetComponent<FlareLayer>();
        }
		// A camera without a FlareLayer is left as it is instead of throwing.
		if (flareLayer == null)
			return;

		flareLayer.enabled = _isActive;
	}
	private static Transform transCamera;
	private static FlareLayer flareLayer;
	/// <summary>
	/// 设置主相机
	/// </summary>
	public static void SetMainCameraActive(bool _isActive)
	{		
		if (Camera.main)
		{			
			// A mask of -1 renders every layer and 0 renders none; with the solid black clear this
			// gives a black screen while the camera itself stays enabled.
			Camera.main.cullingMask = _isActive ? -1 : 0;
			Camera.main.clearFlags = _isActive ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
			Camera.main.backgroundColor = Color.black;

			SetFlareLayerActive(_isActive);
		}
	}
	public static string GetJsonStringForRecorder()
	{
		// Serialises with LitJson's JsonMapper, not Newtonsoft.
		return JsonMapper.ToJson(RecorderInfoList);
	}
	//================================================骑手数据格式转换================================================
	public static RoleRunnerStyle GetRoleRunnerStyle(string _bodyType, int _hairID, int _hairColorID, int _topID, int _topColorID, int _bottomID, int _bottomColorID, int _socksID, int _shoesID)
	{
		// Each int becomes its decimal string, so both overloads build the same struct from the
		// same numbers.
		return GetRoleRunnerStyle(_bodyType
			, _hairID.ToString(), _hairColorID.ToString()
			, _topID.ToString(), _topColorID.ToString()
			, _bottomID.ToString(), _bottomColorID.ToString()
			, _socksID.ToString(), _shoesID.ToString());
	}
	public static RoleRunnerStyle GetRoleRunnerStyle(string _bodyType, string _hairID, string _hairColorID, string _topID, string _topColorID
		, string _bottomID, string _bottomColorID, string _socksID, string _shoesID)
	{
		// info is a struct declared without new, so every field must be assigned before it is
		// returned; any field added to RoleRunnerStyle has to be set here as well.
		RoleRunnerStyle info;
		info.bodyType = _bodyType;
		info.topID = _topID;
		info.topColorID = _topColorID;
		info.bottomID = _bottomID;
		info.bottomColorID = _bottomColorID;
		info.hairID = _hairID;
		info.hairColorID = _hairColorID;
		info.socksID = _socksID;
		info.shoesID = _shoesID;
		return info;
	}
	public static string RandomRunnerRoleStyleInfoStr(int _se)
	{
		return RandomRunnerRoleStyleInfoStr(_se.ToString());
	}
	public static string RandomRunnerRoleStyleInfoStr(string _se)
	{
		// Builds "[Name,a,b,c,d,e,f,1,1]" with Name taken from CharacterBodyType values 0 to 3.
		// The positions follow the parser's order: body, top, top colour, bottom, bottom colour,
		// hair, hair colour, socks, shoes. The "0" branch uses narrower ranges, for example top 1
		// to 2 instead of 1 to 6.
		if (_se == "0")
		{
			// [MaleFat,1,2,1,2,1,2,1,1]  対応 CharacterBodyType
			return "["+System.Enum.GetName(typeof(CharacterBodyType), Random.Range(0, 4))
				 + "," + Random.Range(1, 3)
				 + "," + Random.Range(1, 9)
				 + "," + Random.Range(1, 3)
				 + "," + Random.Range(1, 9)
				 + "," + Random.Range(1, 4)
				 + "," + Random.Range(1, 4)
				 + "," + 1 + "," + 1 + "]";
		}
		else
		{
			// [MaleFat,1,2,1,2,1,2,1,1]
			return "[" + System.Enum.GetName(typeof(CharacterBodyType), Random.Range(0, 4))
				 + "," + Random.Range(1, 7)
				 + "," + Random.Range(1, 9)
				 + "," + Random.Range(1, 5)
				 + "," + Random.Range(1, 9)
				 + "," + Random.Range(1, 4)
				 + "," + Random.Range(1, 5)
				 + "," + 1 + "," + 1 + "]";
		}
	}
	public static RoleRunnerStyle GetRoleRunnerStyle(string _roleStyleInfo)
	{
		// Strips leading and trailing brackets and splits on commas without trimming, so
		// "[MaleFat, 1, ...]" keeps a leading space on each number.
		string[] subInfos = _roleStyleInfo.Trim(new char[] { '[', ']' }).Split(',');
		// Any other count, such as the single part an empty string gives, returns a default struct
		// whose strings are null.
		if (subInfos.Length != 9)
		{ 
			return new RoleRunnerStyle();
		}
		return GetRoleRunnerStyle(subInfos);
	}
	/// <summary>
	/// Reads the parts by position with no length check of its own: fewer than nine throws
	/// IndexOutOfRangeException, and extra parts are ignored.
	/// </summary>
	public static RoleRunnerStyle GetRoleRunnerStyle(string[] subInfos)
	{
		int index = 0;
		RoleRunnerStyle info;
		info.bodyType = subInfos[index++];
		info.topID = subInfos[index++];
		info.topColorID = subInfos[index++];
		info.bottomID = subInfos[index++];
		info.bottomColorID = subInfos[index++];
		info.hairID = subInfos[index++];
		info.hairColorID = subInfos[index++];
		info.socksID = subInfos[index++];
		info.shoesID = subInfos[index++];
		return info;
	}

	/// <summary>
	/// 随机一个骑手数据
	/// </summary>
	/// <param name="_se">0：男  1：女</param>
	/// <returns></returns>
	public static RoleRunnerStyle GetRandomRoleRunnerStyle(string _se)
	{
		// The int overload takes body, hair, hair colour, top, top colour, bottom, bottom colour,
		// socks, shoes. So hair is 1 to 3 for both sexes, while tops are 1 to 2 for "0" and 1 to 6
		// otherwise.
		if (_se == "0")
		{
			return GetRoleRunnerStyle(System.Enum.GetName(typeof(CharacterBodyType), Random.Range(0, 4))
				, Random.Range(1, 4)
				, Random.Range(1, 4)
				, Random.Range(1, 3)
				, Random.Range(1, 9)
				, Random.Range(1, 3)
				, Random.Range(1, 9)
				, 1
				, 1
				);
		}
		else
		{
			return GetRoleRunnerStyle(System.Enum.GetName(typeof(CharacterBodyType), Random.Range(0, 4))
				, Random.Range(1, 4)
				, Random.Range(1, 5)
				, Random.Range(1, 7)
				, Random.Range(1, 9)
				, Random.Range(1, 5)
				, Random.Range(1, 9)
				, 1
				, 1
				);
		}
	}

	/// <summary>
	/// 从16进制字符串获取Unity颜色
	/// </summary>
	/// <param name="str16">ffde6a03或0xffde6a03或#de6a03</param>
	/// <returns></returns>
	public static Color GetColorFromString16(string str16)
	{
		Color color;

        // A null string throws here.
        int strLen = str16.Length;
        // Eight characters are read with alpha first: the first two are dropped and "#" is
        // prefixed, so "ffde6a03" becomes "#de6a03" and the alpha is discarded.
        if (strLen == 8)
        {
			str16 = str16.Substring(2, 6);
			if (str16.Length == 6)
			{
				str16 = "#" + str16;
			}
        }
        else if (strLen == 10)
        {
			// "0xffde6a03" becomes "#de6a03". Lengths other than 8 and 10, such as "#de6a03",
			// reach the parser unchanged.
			str16 = str16.Replace("0xff", "#");
			if (str16.Length == 6)
			{
				str16 = "#" + str16;
			}
        }
		// Text that cannot be parsed falls back to white instead of failing.
		if (ColorUtility.TryParseHtmlString(str16, out color))
        {
			return color;
        }
		return Color.white;
	}
	/// <summary>
	/// 获取姓名的20%-100%概率
	/// </summary>
	/// <param name="_name"></param>
	/// <returns></returns>
	public static float GetPercentFromName(string _name)
	{
		// Divides the value Tools.ConvertNumber16to10 gives for the first character of
		// Tools.Md5_Encrypt's result by 16. A hex digit from 0 to f would give 0 to 0.9375 in
		// steps of 1/16, the same for the same name every time; a null name throws.
		return Tools.ConvertNumber16to10(Tools.Md5_Encrypt(_name.ToString())[0].ToString()) / 16f;
	}

	/// <summary>
	/// 获取随机骑手数据
	/// </summary>
	/// <returns></returns>
	public static RoleRiderStyle RandomRiderRoleStyleInfo(string _se)
	{		
		// The helmet, glasses, gloves, socks and shoes IDs come back as "1", so only their colours
		// vary, and gloves draw from the clothes palette.
		RoleRiderStyle riderStyle = new RoleRiderStyle();
		riderStyle.bikeName = RandomBikeName();
		riderStyle.bikeColor = Random16ColorStr();
		riderStyle.bikeLogoColor = Random16ColorStr();
		riderStyle.bodyType = RandomBodyType();
		riderStyle.suitID = RandomSuitIDStr();
		riderStyle.suitColorStr = RandomClothesColor();
		riderStyle.hairID = RandomHairIDStr();
		riderStyle.hairColorStr = RandomHairColor(_se);
		riderStyle.helmetID = RandomHelmeIDStr();
		riderStyle.helmetColorStr = RandomHelmetColor();
		riderStyle.glassesID = RandomGlassesIDStr();
		riderStyle.glassesColorStr = RandomGlasseColor();
		riderStyle.glovestID = RandomGlovesIDStr();
		riderStyle.glovesColorStr = RandomClothesColor();
		riderStyle.sockstID = RandomSocksIDStr();
		riderStyle.socksColorStr = RandomSocksColor();
		riderStyle.shoesID = RandomShoesIDStr();
		riderStyle.shoesColorStr = RandomShoesColor();		

		return riderStyle;
	}

	/// <summary>
	/// 获取随机骑手字符串数据
	/// </summary>
	/// <returns></returns>
	public static string RandomRiderRoleStyleInfoStr(string _se)
	{
		
		RoleRiderStyle riderStyle = RandomRiderRoleStyleInfo(_se);

		// Eighteen fields in the order GetRoleRiderStyle(string[]) reads them; no generated value
		// contains a comma, so splitting gives back exactly eighteen.
		return "[" + riderStyle.bikeName +
			"," + riderStyle.bikeColor + "," + riderStyle.bikeLogoColor +
			"," + riderStyle.bodyType +
			"," + riderStyle.suitID + "," + riderStyle.suitColorStr +
			"," + riderStyle.hairID + "," + riderStyle.hairColorStr +
			"," + riderStyle.helmetID + "," + riderStyle.helmetColorStr +
			"," + riderStyle.glassesID + "," + riderStyle.glassesColorStr +
			"," + riderStyle.glovestID + "," + riderStyle.glovesColorStr +
			"," + riderStyle.sockstID + "," + riderStyle.socksColorStr +
			"," + riderStyle.shoesID + "," + riderStyle.shoesColorStr + "]";
	}
	public static string RandomRiderRoleStyleInfoStr(int _se)
    {
		Debug.Log(RandomRiderRoleStyleInfoStr(_se.ToString()));
		return RandomRiderRoleStyleInfoStr(_se.ToString());
	}
	public static RoleRiderStyle GetRoleRiderStyle(string _roleStyleInfo)
	{
		// Any other count returns a new RoleRiderStyle with default fields.
		string[] subInfos = _roleStyleInfo.Trim(new char[] { '[', ']' }).Split(',');
		if (subInfos.Length != 18)
		{ 
			return new RoleRiderStyle();
		}
		return GetRoleRiderStyle(subInfos);
	}
	/// <summary>
	/// Does no length check of its own: an array shorter than eighteen throws, and extra entries
	/// are ignored.
	/// </summary>
	public static RoleRiderStyle GetRoleRiderStyle(string[] subInfos)
	{
		int index = 0;
		RoleRiderStyle riderStyle = new RoleRiderStyle();

		// Unlike the runner parser, each part is trimmed, so spaces after commas are tolerated.
		riderStyle.bikeName = subInfos[index++].Trim();
		riderStyle.bikeColor = subInfos[index++].Trim();
		riderStyle.bikeLogoColor = subInfos[index++].Trim();
		riderStyle.bodyType = subInfos[index++].Trim();
		riderStyle.suitID = subInfos[index++].Trim();
		riderStyle.suitColorStr = subInfos[index++].Trim();
		riderStyle.hairID = subInfos[index++].Trim();
		riderStyle.hairColorStr = subInfos[index++].Trim();
		riderStyle.helmetID = subInfos[index++].Trim();
		riderStyle.helmetColorStr = subInfos[index++].Trim();
		riderStyle.glassesID = subInfos[index++].Trim();
		riderStyle.glassesColorStr = subInfos[index++].Trim();
		riderStyle.glovestID = subInfos[index++].Trim();
		riderStyle.glovesColorStr = subInfos[index++].Trim();
		riderStyle.sockstID = subInfos[index++].Trim();
		riderStyle.socksColorStr = subInfos[index++].Trim();
		riderStyle.shoesID = subInfos[index++].Trim();
		riderStyle.shoesColorStr = subInfos[index++].Trim();

		return riderStyle;
	}
	#endregion
}
