/*
 * Registers the PC start scene and the empty PC_Void scene, and builds the PC race UI.
 * BuildPcStart creates the PC managers and points all login socket paths at one local address. It
 * then builds the PC UI manager with six panels, whose order fixes the indexes used below, and a
 * password panel of four digit fields. PcDashboard is called by the race scene builder with its
 * canvas.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// PC cast mode: its start scene (the code names none: "PC_Start"), its empty scene "PC_Void", and
	/// the race scenes' dashboard, offline warning and quit panel (GameUIManager).
	/// </summary>
	public static partial class SceneSetups
	{
		public const string PcStart = "PC_Start";

		static void RegisterPcScenes()
		{
			EngineHost.RegisterScene(PcStart, BuildPcStart);
			// PC_Void holds only a VoidScene component.
			EngineHost.RegisterScene("PC_Void", () => Create<VoidScene>("VoidScene"));
		}

		static void BuildPcStart()
		{
			Create<PCModeManager>("PCModeManager");
			Create<HttpManager>("HttpManager");
			Create<LoadSceneAsyncController>("LoadSceneAsyncController");
			// The login server: the stand-in on this machine ($STANDIN_LOGIN_PORT) behind each of the four choices.
			var login = new SocketPath { ip = "127.0.0.1", port = int.Parse(Environment.GetEnvironmentVariable("STANDIN_LOGIN_PORT") ?? "0") };
			var sockets = Create<SocketManager>("SocketManager");
			// All four login path fields receive the same SocketPath value.
			sockets.loginServerFormalSocketPath = sockets.loginServerOuterTestSocketPath = login;
			sockets.loginServerInnerComputerTestSocketPath = sockets.loginServerInnerSimulatorTestSocketPath = login;
			sockets.gameServerLoginInfo = new GameServerLoginInfo();

			var ui = New("PCUIManager");
			ui.AddComponent<Canvas>();
			New("BGImage", ui.transform).AddComponent<Image>().sprite = new Sprite { name = "PCBG" };
			var quitButton = New("BtnQuitPanel", ui.transform);
			quitButton.AddComponent<Image>();
			// Array order sets the indexes: 1 upgrade, 2 password, 3 success, 4 loading, 5 quit.
			// Every panel starts inactive.
			var panels = new[] { "VersionCheckerPanel", "VersionUpgradePanel", "PasswordPanel", "SuccessPanel", "LoadingPanel", "QuitPanel" }
				.Select(name => New(name, ui.transform)).ToArray();
			foreach (var panel in panels)
				panel.SetActive(false);
			var manager = ui.AddComponent<PCUIManager>();
			manager.panels = panels;
			manager.description = Label(panels[1].transform, "Description");
			Label(panels[2].transform, "Title").text = "请输入投屏密码";
			Label(panels[3].transform, "Title").text = "连接成功";
			Label(panels[4].transform, "Title").text = "加载中";
			Label(panels[5].transform, "Title").text = "确定退出?";
			// The server index label starts hidden.
			manager.serverIndexText = Label(ui.transform, "ServerIndex");
			manager.serverIndexText.gameObject.SetActive(false);
			Button(quitButton, manager.GotoQuitPanel);
			Button(New("Website", panels[1].transform), manager.GotoOfficialWebsite);
			Button(New("Quit", panels[5].transform), manager.Quit);
			Button(New("Back", panels[5].transform), manager.GoOutQuitPanel);

			var password = panels[2].AddComponent<PasswordManager>();
			// One entry per digit field, all starting at -1.
			password.passwords = new[] { -1, -1, -1, -1 };
			password.passwordStatusMessage = New("Status", panels[2].transform).AddComponent<TextMeshProUGUI>();
			// Range(1, 4) yields 1 through 4, so the fields are named Digit1 to Digit4 and their
			// inputFieldIndex counts from 1.
			password.passwordInputFieldControllers = Enumerable.Range(1, 4).Select(i =>
			{
				var field = New("Digit" + i, panels[2].transform);
				field.AddComponent<Image>();
				New("Text", field.transform).AddComponent<TextMeshProUGUI>();
				var controller = field.AddComponent<PasswordInputFieldController>();
				controller.inputFieldIndex = i;
				return controller;
			}).ToArray();
		}

		static Text Label(Transform parent, string name) => New(name, parent).AddComponent<Text>();

		static void Button(GameObject go, UnityAction onClick) => go.AddComponent<Button>().onClick.AddListener(onClick);

		/// <summary>The race's PC UI: the dashboard with its quit panel (Escape), and the offline warning.</summary>
		static void PcDashboard(Transform canvas)
		{
			var ui = New("GameUIManager", canvas);
			// A local helper that adds a TMP text child under the dashboard object.
			TMP_Text Value(string name) => New(name, ui.transform).AddComponent<TextMeshProUGUI>();
			var quit = New("QuitPanel", ui.transform);
			quit.SetActive(false);
			var dashboard = ui.AddComponent<GameUIManager>();
			dashboard.time = Value("Time");
			dashboard.timeNow = Value("TimeNow");
			dashboard.rpm = Value("Rpm");
			dashboard.slope = Value("Slope");
			dashboard.slopeTitle = Value("SlopeTitle");
			dashboard.slopeImage = New("SlopeImage", ui.transform).AddComponent<Image>();
			dashboard.heartRate = Value("HeartRate");
			dashboard.pow = Value("Power");
			dashboard.sp = Value("Speed");
			dashboard.di = Value("Distance");
			dashboard.climbingHeight = Value("Climb");
			dashboard.playerNumber = Value("Near");
			dashboard.QuitPanel = quit;
			Button(New("Quit", quit.transform), dashboard.QuitGame);
			// Back only hides the quit panel; it does not call the dashboard.
			Button(New("Back", quit.transform), () => quit.SetActive(false));
			var warning = New("OffLineWarning", canvas);
			// The warning image starts disabled.
			warning.AddComponent<Image>().enabled = false;
			warning.AddComponent<OffLineWarningController>();
		}
	}
}
