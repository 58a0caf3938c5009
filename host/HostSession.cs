using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// One run of the game: boots the engine stand-in on the scene set-ups, loads the launch scene and
	/// carries out the host commands (see README). Messages the game sends to Flutter are printed as
	/// "Flutter &lt;- TEXT" and kept in <see cref="FlutterMessages"/>.
	/// </summary>
	public sealed class HostSession : IDisposable
	{
		public const string LaunchScene = "LaunchScene";

		readonly TextWriter output;
		public readonly List<string> FlutterMessages = new List<string>();
		/// <summary>PC mode plays against live servers, so its frames keep to the wall clock, as the tug's do while its scene (MiniGame_BH Export) is loaded.</summary>
		readonly bool realTime;

		public HostSession(TextWriter output, string launchScene = LaunchScene)
		{
			this.output = output;
			realTime = launchScene == SceneSetups.PcStart;
			UnityMessageManager.OnMessageToFlutter += OnMessageToFlutter;
			SceneSetups.RegisterAll();
			EngineHost.Boot();
			EngineHost.LoadScene(launchScene);
			EngineHost.Step();
		}

		void OnMessageToFlutter(string text)
		{
			FlutterMessages.Add(text);
			output.WriteLine("Flutter <- " + text);
		}

		public void Dispose()
		{
			UnityMessageManager.OnMessageToFlutter -= OnMessageToFlutter;
		}

		/// <summary>Carries out one command line; false once the line is "quit" or the game has quit.</summary>
		public bool Execute(string line)
		{
			line = line.Trim();
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					if (realTime || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MiniGame_BH Export")
						WaitRealTime(ParseFloat(words[1]));
					else
						EngineHost.Run(ParseFloat(words[1]));
					break;
				case "key":
					HoldKeys(words[1].Split('+').Select(EngineHost.ParseKey).ToArray(), words.Length > 2 ? ParseFloat(words[2]) : 0f);
					break;
				case "touch":
					Vector2 from = new Vector2(ParseFloat(words[1]), ParseFloat(words[2]));
					float seconds = words.Length > 3 ? ParseFloat(words[3]) : 0f;
					Vector2 to = words.Length > 5 ? new Vector2(ParseFloat(words[4]), ParseFloat(words[5])) : from;
					Touch(from, to, seconds);
					break;
				case "click":
					Click(words[1]);
					EngineHost.Step();
					break;
				case "show":
					Show(TextAfter(line, 1));
					break;
				default:
					SendMessage(words[0], words.Length > 1 ? words[1] : "", TextAfter(line, 2));
					EngineHost.Step();
					break;
			}
			return !EngineHost.QuitCalled;
		}

		static void WaitRealTime(float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int frame = 1; frame <= Mathf.RoundToInt(seconds / EngineHost.FrameTime); frame++)
			{
				EngineHost.Step();
				int ahead = (int)(frame * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0) System.Threading.Thread.Sleep(ahead);
			}
		}

		/// <summary>Holds the keys for one frame, or for that many seconds of frames.</summary>
		static void HoldKeys(KeyCode[] keys, float seconds)
		{
			foreach (KeyCode key in keys) EngineHost.KeyDown(key);
			if (seconds > 0) EngineHost.Run(seconds);
			else EngineHost.Step();
			foreach (KeyCode key in keys) EngineHost.KeyUp(key);
			EngineHost.Step();
		}

		/// <summary>One finger down at from, moving evenly to to over the seconds, then lifted.</summary>
		static void Touch(Vector2 from, Vector2 to, float seconds)
		{
			EngineHost.TouchDown(from.x, from.y);
			EngineHost.Step();
			int frames = Mathf.RoundToInt(seconds / EngineHost.FrameTime);
			for (int i = 1; i <= frames; i++)
			{
				Vector2 at = Vector2.Lerp(from, to, (float)i / frames);
				EngineHost.TouchMove(at.x, at.y);
				EngineHost.Step();
			}
			EngineHost.TouchUp();
			EngineHost.Step();
		}

		/// <summary>What Flutter's UnitySendMessage does: the named GameObject's method gets the text.</summary>
		void SendMessage(string gameObjectName, string method, string text)
		{
			GameObject target = GameObject.Find(gameObjectName);
			if (target == null)
			{
				Debug.LogError("SendMessage: object " + gameObjectName + " not found!");
				return;
			}
			target.SendMessage(method, text, SendMessageOptions.RequireReceiver);
		}

		void Click(string path)
		{
			GameObject target = GameObject.Find(path);
			Button button = target ? target.GetComponent<Button>() : null;
			if (button == null)
			{
				Debug.LogError("click: no active button at " + path);
				return;
			}
			button.OnPointerClick(null);
		}

		/// <summary>Prints what a person would see of the object: active state, position, texts under it.</summary>
		void Show(string path)
		{
			GameObject target = EngineHost.Find(path);
			if (target == null)
			{
				output.WriteLine(path + ": not found");
				return;
			}
			Vector3 p = target.transform.position;
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1}, position ({2:F2}, {3:F2}, {4:F2})",
				path, target.activeInHierarchy ? "active" : "inactive", p.x, p.y, p.z));
			if (!target.activeInHierarchy)
				return;
			Image image = target.GetComponent<Image>();
			if (image != null)
				output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  image: {0}, alpha {1:F2}{2}", image.enabled ? "shown" : "hidden", image.color.a, image.sprite ? ", sprite " + image.sprite.name : ""));
			foreach (Text text in target.GetComponentsInChildren<Text>())
				output.WriteLine("  " + text.name + ": " + text.text);
			foreach (TMPro.TMP_Text text in target.GetComponentsInChildren<TMPro.TMP_Text>())
				output.WriteLine("  " + text.name + ": " + text.text);
		}

		static string TextAfter(string line, int wordCount)
		{
			int index = 0;
			for (int i = 0; i < wordCount; i++)
			{
				while (index < line.Length && line[index] == ' ') index++;
				while (index < line.Length && line[index] != ' ') index++;
			}
			return index < line.Length ? line.Substring(index + 1) : "";
		}

		static float ParseFloat(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}
