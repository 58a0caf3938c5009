/*
 * Resets Global's mode flags and frees unused assets when the loading scene wakes, telling Flutter
 * through UnityMessageManager which scene was entered and then "UnityStart". Its single-string
 * methods store recorder settings in Global for later scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneController : MonoBehaviour {

	AndroidJavaObject currentActivity {
		get
		{
			// Creates a new AndroidJavaClass on every read of the property.
			AndroidJavaClass class_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj_Activity = class_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			return obj_Activity;
		}
	}

	private void Awake()
	{
		Debug.Log(" ----------------------------------------  进入  " + SceneManager.GetActiveScene().name + "     :     " + Screen.orientation + "   ----------------------------------------");
		// The scene name is sent before the flags are reset, and "UnityStart" goes last, after
		// unloading and collection.
		UnityMessageManager.Instance.SendMessageToFlutter("EnterScene:" + SceneManager.GetActiveScene().name);
		Global.isRopeSkippingMode = false;
		Global.isRecorderMode = false;
		Global.recorderDirection = ScreenDirection.Landscape;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		UnityMessageManager.Instance.SendMessageToFlutter("UnityStart");
	}
	void UnityStart()
	{
		UnityMessageManager.Instance.SendMessageToFlutter("UnityStart");
	}
	// Update is called once per frame
	public void Update()
	{
		   if(Input.GetKeyDown(KeyCode.U))
        {
            // The U key jumps straight to Scenes5 through ScenesManager.
            ScenesManager.instance.LoadScene("Scenes5");
        }
	}

	public void SetRecorderMode(string message)
    {
		// Only the raw string is stored; RecorderInfoList is not built from it here.
		Global.RecorderInfoListForJsonString = message;
	}

	public void SetRecorderTime(string message)
	{
		// Parsed as float whatever the device's culture, then truncated, so "30.9" gives 30;
		// non-numeric text throws.
		Global.recorderTime = (int)float.Parse(message, System.Globalization.CultureInfo.InvariantCulture);
	}
	public void SetRecorderDirection(string message)
	{
		// "0" selects landscape; any other message selects portrait.
		Global.recorderDirection = message == "0" ? ScreenDirection.Landscape : ScreenDirection.Portrait;
	}

}
