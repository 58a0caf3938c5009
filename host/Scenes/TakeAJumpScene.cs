using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The single-player jump game "Take_A Jump" (GameManager_Jump): its manager, the landing probe
	/// "Guide", the start and retry panel (Read_JumpUI), and the Resources/Jump prefabs: a square route
	/// of 40 m sides at the platforms' height, the start point, the player and the platforms.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterTakeAJumpScene()
		{
			EngineHost.RegisterScene("Take_A Jump", () =>
			{
				var camera = New("Main Camera", null, 0, 10, -10);
				camera.tag = "MainCamera";
				camera.AddComponent<Camera>();
				var manager = Create<GameManager_Jump>("GameManager_Jump");
				manager.minDisValue = 7;
				manager.maxDisValue = 10;
				manager.minAngValue = -30;
				manager.maxAngValue = 31;
				// The probe that jump() sends to the landing point: the platforms' triggers react to its tag.
				var guide = New("Guide");
				guide.tag = "Player";
				guide.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
				guide.AddComponent<Rigidbody>().isKinematic = true;

				var canvas = New("Canvas");
				canvas.AddComponent<Canvas>();
				var game = New("Game_UI", canvas.transform);
				var count = New("NumText", game.transform).AddComponent<Text>();
				count.text = "0";
				game.SetActive(false);
				var panel = New("Jump_UI", canvas.transform);
				var play = New("PlayBtn", panel.transform).AddComponent<Button>();
				var label = New("Text", play.transform).AddComponent<Text>();
				label.text = "开始游戏";
				var ui = canvas.AddComponent<Read_JumpUI>();
				ui.PlayBtn = play;
				ui.CloseBtn = New("CloseBtn", panel.transform).AddComponent<Button>();
				ui.btnText = label;
				ui.NumText = count;
				ui.Game_UI = game.transform;
				ui.Jump_UI = panel.transform;
				manager.jumpui = ui;
			});
			EngineHost.RegisterPrefab("Jump/PointList", () =>
			{
				var route = New("PointList");
				New("Point0", route.transform, 0, 2.4f, 40);
				New("Point1", route.transform, 40, 2.4f, 40);
				New("Point2", route.transform, 40, 2.4f, 0);
				New("Point3", route.transform, 0, 2.4f, 0);
				return route;
			});
			EngineHost.RegisterPrefab("Jump/Start_Point", () => New("Start_Point", null, 0, 2.4f, 0));
			EngineHost.RegisterPrefab("Jump/MarkPoint", () => New("MarkPoint"));
			EngineHost.RegisterPrefab("Jump/Player", () =>
			{
				var player = New("Player");
				player.AddComponent<Rigidbody>().isKinematic = true;
				return player;
			});
			EngineHost.RegisterPrefab("Jump/DivingPlatform_init", () =>
			{
				var platform = New("DivingPlatform_init");
				var box = platform.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(3, 1, 3);
				platform.AddComponent<DivingPlatform>();
				return platform;
			});
		}
	}
}
