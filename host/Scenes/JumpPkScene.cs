/*
 * Builds the jump PK match scene and registers the factories for its jumpers, dressed models and
 * spring platforms. BuildJumpPkScene lays out the world first: camera, water trigger, finish and
 * two lanes from JumpLane. It then creates GameManagerJump and fills its references, builds the
 * canvas UI (race panel, loading screen, result panels) from the JumpCard, JumpMarker and
 * JumpResultPanel helpers, and adds the dressing managers. The other lane is linked to the self
 * lane, and the loading screen is handed the ready and race panels it moves between.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The jump PK match ("Take_A_Jump", GameManagerJump.JumpScene): two lanes of spring platforms
	/// along +x over the water (the self lane "PointList" at z -2.5, the other "PointList (1)" at z 2.5),
	/// the finish ahead of both, the matching screen, the countdown, the race panel, the result panels
	/// and the jumper and platform prefabs.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterJumpPk()
		{
			EngineHost.RegisterScene("Take_A_Jump", BuildJumpPkScene);
			// Self and other share the Jumper factory, so both jumpers are built the same way.
			EngineHost.RegisterPrefab("Jump/Prefab/Self_Player", Jumper);
			EngineHost.RegisterPrefab("Jump/Prefab/Other_Player", Jumper);
			// Both sexes map to the same JumperModel factory, so the index in the path does not
			// change the model built.
			foreach (string se in new[] { "0", "1" })
				EngineHost.RegisterPrefab("Jump/Prefab/DressUp_" + se, JumperModel);
			// All four platform names build the same SpringPlatform shape.
			foreach (string div in new[] { "SelfStartPre", "otherStartPre", "selfDiv", "otherDiv" })
				EngineHost.RegisterPrefab("Jump/Prefab/" + div, SpringPlatform);
		}

		static void BuildJumpPkScene()
		{
			// At x -12, behind the start at x 0 and 10 up; yaw 90 turns its forward axis to +x, so
			// it looks down both lanes, tilted 30 degrees downward.
			var camera = New("Main Camera", null, -12, 10, 0);
			camera.tag = "MainCamera";
			camera.transform.eulerAngles = new Vector3(30, 90, 0);
			var cam = camera.AddComponent<Camera>();

			var water = New("Water", null, 50, -5, 0);
			water.tag = "Water";
			var sea = water.AddComponent<BoxCollider>();
			sea.isTrigger = true;
			// Centred at (50, -5, 0), the box spans x -50 to 150, y -11.5 to 1.5 and z -20 to 20.
			// That covers both lanes (z ±2.5) from the start to the finish at x 100.
			sea.size = new Vector3(200, 13, 40);   // up to y 1.5: under the platform tops, over a short landing
			var splash = New("Water_Flower");
			// Starts inactive; the manager receives it as Water_Flower.
			splash.SetActive(false);

			var finish = New("EndDiv", null, 100, 2, 0);
			var self = JumpLane("PointList", -2.5f, true);
			var other = JumpLane("PointList (1)", 2.5f, false);
			// Only the other lane is given a reference to the self lane.
			other.Other_Platform = self;

			var manager = Create<GameManagerJump>("GameManagerJump");
			// The spawn points' z values match the lane offsets -2.5 and 2.5 passed to JumpLane.
			manager.Self_Point = New("SelfPoint", null, 0, 3.5f, -2.5f).transform;   // on the start platform
			manager.Other_Point = New("OtherPoint", null, 0, 3.5f, 2.5f).transform;
			manager.EndDivPre = finish.transform;
			manager.Water_Flower = splash;
			// A JSON array of objects that each carry a "name" field.
			manager.npcNames = "[{\"name\":\"Robo Rex\"},{\"name\":\"Hopper\"},{\"name\":\"Springer\"}]";
			manager.MainCam = cam;
			// The sound source sits on the manager's own GameObject.
			manager.audio = manager.gameObject.AddComponent<AudioSource>();
			manager.self_Div = self;
			manager.other_Div = other;

			var canvas = New("Canvas");
			canvas.AddComponent<Canvas>();
			var ready = UiPart<Ready_JumpPanel>("Ready_JumpPanel", canvas.transform, false);
			ready.image = ready.gameObject.AddComponent<Image>();
			ready.text = UiPart<Text>("Text", ready.transform);
			var panel = UiPart<Jump_Panel>("Jump_Panel", canvas.transform, false);
			// The ready panel's MainPanel is "Main" under Jump_Panel, not under the ready panel.
			ready.MainPanel = UiPart<RectTransform>("Main", panel.transform, false);
			panel.RandomPowText = UiPart<Text>("RandomPow", panel.transform);
			panel.TimeText = UiPart<Text>("Time", panel.transform);
			panel.QuitBtn = UiPart<Button>("QuitBtn", panel.transform);
			panel.QuitePanel = UiPart<RectTransform>("QuitePanel", panel.transform, false);
			panel.Self_UI = JumpCard("Self_UI", panel.transform);
			panel.Other_UI = JumpCard("Other_UI", panel.transform);
			panel.DistanceImage = UiPart<Image>("Distance", panel.transform);
			var track = panel.DistanceImage.transform;
			// The track is 1000 wide. With RectTransform's default centred anchors, StartPoint at
			// -500 and EndPoint at 500 sit on its two ends, so the markers between them span the
			// whole bar.
			track.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 40);
			panel.StartPoint = UiPart<RectTransform>("StartPoint", track);
			panel.StartPoint.anchoredPosition = new Vector2(-500, 0);
			panel.EndPoint = UiPart<RectTransform>("EndPoint", track);
			panel.EndPoint.anchoredPosition = new Vector2(500, 0);
			panel.CircularImage = UiPart<RectTransform>("Circular", track);
			panel.TipPanel = UiPart<RectTransform>("TipPanel", track);
			panel.mySelf = UiPart<Text>("MySelf", panel.TipPanel);
			panel.PointMSG = JumpMarker("PointMSG", panel.transform);
			// Generated markers are parented to the race panel itself.
			panel.GenerationPoint = panel.transform;
			// Blend, RedPoint and BluePoint sit on the track; Blend starts hidden.
			panel.blend = JumpMarker("Blend", track);
			panel.blend.gameObject.SetActive(false);
			panel.RedPoint = JumpMarker("RedPoint", track);
			panel.BluePoint = JumpMarker("BluePoint", track);
			panel.BannerImage = UiPart<Image>("Banner", panel.transform);
			manager._Panel = panel.transform;

			var loading = UiPart<Loading>("Loading", canvas.transform);
			loading.left = UiPart<RectTransform>("Left", loading.transform);
			loading.left.anchoredPosition = new Vector2(-200, 0);
			loading.self_icon = UiPart<RawImage>("SelfIcon", loading.left);
			loading.self_name = UiPart<Text>("SelfName", loading.left);
			loading.right = UiPart<RectTransform>("Right", loading.transform);
			loading.right.anchoredPosition = new Vector2(200, 0);
			loading.other_iconParte = UiPart<RawImage>("OtherIconFrame", loading.right, false);
			loading.other_icon = UiPart<RawImage>("OtherIcon", loading.right, false);
			loading.other_name = UiPart<Text>("OtherName", loading.right, false);
			loading.MatchText = UiPart<Text>("MatchText", loading.transform);
			loading.QuiteBtn = UiPart<Button>("QuitBtn", loading.transform);
			loading.ReadyPanel = ready.transform;
			loading.JumpPanel = panel.transform;

			manager.WinPanel = JumpResultPanel("WinPanel", canvas.transform);
			manager.LosePanel = JumpResultPanel("LosePanel", canvas.transform);
			manager.DrawPanel = JumpResultPanel("DrawPanel", canvas.transform);
			// Each of these four panels gets its own QuitBtn calling manager.QuitGame.
			foreach (var quit in new[] { panel.QuitePanel, manager.WinPanel, manager.LosePanel, manager.DrawPanel })
				UiPart<Button>("QuitBtn", quit).onClick.AddListener(manager.QuitGame);
			manager.Frame = UiPart<RectTransform>("Frame", canvas.transform, false);
			manager.Match = UiPart<RectTransform>("Match", canvas.transform, false);

			// Only rider mesh sets are filled here, because the jumper model is dressed as a rider
			// with all nine slots.
			var meshes = Create<MeshManager>("MeshManager");
			meshes.riderMaleMeshes = RiderMeshes("0");
			meshes.riderFemaleMeshes = RiderMeshes("1");
			Create<ObjectPoolMag>("ObjectPoolMag");
			// The renderer name "bike" matches the child BikePrefab gives its SkinnedMeshRenderer,
			// and the bone path "Bike" matches the Bike object DressUp-dressed riders carry under
			// their skeleton.
			Create<BikeSkinnedMeshRendererBonesManager>("BikeSkinnedMeshRendererBonesManager").bikeSkinnedMeshRendererBonesInfoList = new List<BikeSkinnedMeshRendererBonesInfo>
			{
				new BikeSkinnedMeshRendererBonesInfo { skinnedMeshRendererName = "bike", boneInfoList = new List<BoneInfo> { new BoneInfo { boneName = "Bike", boneTransformPath = "Bike" } } },
			};
		}

		/// <summary>One lane: its route parent (named as GameManagerJump and Player find it), the start, the
		/// point it heads for and its finish box "tiaotai_End" (off until the last platform is reached).</summary>
		static Diving_Platform JumpLane(string name, float z, bool main)
		{
			// "PointList" gives a parent named "Lane", and "PointList (1)" gives "Lane (1)".
			var lane = New(name.Replace("PointList", "Lane"), null, 0, 0, z);
			var route = New(name, lane.transform).AddComponent<Diving_Platform>();
			route.IsMain = main;
			// Platform spacing bounds, 6 to 12 along the lane.
			route.minDisValue = 6;
			route.maxDisValue = 12;
			// The route's reference point is its own transform.
			route.Point = route.transform;
			route.startpos = New("Start", lane.transform, 0, -0.6f).transform;   // the height a route of two users starts at
			// At x 100, level with the finish EndDiv at (100, 2, 0).
			route.EndPoint = New("EndPoint", lane.transform, 100, -0.6f).transform;
			var end = New("tiaotai_End", lane.transform, 100, 1.5f);
			var box = end.AddComponent<BoxCollider>();
			// 8 long, 2 high and 4 wide, centred at y 1.5, so it spans y 0.5 to 2.5 at the lane's
			// end.
			box.size = new Vector3(8, 2, 4);
			box.enabled = false;
			route.End_Div = end.transform;
			return route;
		}

		/// <summary>A spring platform: its base, the top "tiaotai_up_tiaotai" (Mesa, whose box a jumper
		/// stands on, 4.1 above the root) and the spring "tiaotai_tanhuang", in the order DivPlatform reads.</summary>
		static GameObject SpringPlatform()
		{
			var div = New("Div");
			New("tiaotai", div.transform);
			var top = New("tiaotai_up_tiaotai", div.transform, 0, 3.7f).AddComponent<BoxCollider>();
			top.size = new Vector3(4, 1, 4);
			// Centred at 1.75 with height 2.5, the spring's box spans y 0.5 to 3.0, under the top
			// at 3.7.
			var spring = New("tiaotai_tanhuang", div.transform, 0, 1.75f).AddComponent<BoxCollider>();
			spring.size = new Vector3(2, 2.5f, 2);
			return div;
		}

		/// <summary>A jumper: the Player on a body (box from its feet up, Rigidbody) with its two sounds (charge, jump).</summary>
		static GameObject Jumper()
		{
			var jumper = New("Player");
			var body = jumper.AddComponent<BoxCollider>();
			// With the default size of 1, the centre at 0.5 makes the box run from the root (feet)
			// at y 0 up to y 1.
			body.center = new Vector3(0, 0.5f, 0);
			jumper.AddComponent<Rigidbody>();
			// Index 0 holds the charge clip and index 1 the jump clip.
			jumper.AddComponent<Player>().audios.AddRange(new[] { new AudioClip { name = "charge" }, new AudioClip { name = "jump" } });
			return jumper;
		}

		/// <summary>The jumper's dressed model: its animator ("pow"), its sound and the rider dress-up.</summary>
		static GameObject JumperModel()
		{
			var model = New("DressUp");
			// One looping idle state plus the integer "pow" parameter.
			var controller = new RuntimeAnimatorController("Jumper");
			controller.AddState("idle", 1, true);
			controller.AddParameter("pow", AnimatorControllerParameterType.Int);
			model.AddComponent<Animator>().runtimeAnimatorController = controller;
			model.AddComponent<AudioSource>();
			// The default nine slots are the full rider set.
			DressUp(model);
			return model;
		}

		/// <summary>A rider's card of the race panel.</summary>
		static Manager_JumpUI JumpCard(string name, Transform parent)
		{
			var card = UiPart<Manager_JumpUI>(name, parent);
			card._texture = UiPart<RawImage>("Avatar", card.transform);
			card._SexIcon = UiPart<Image>("Sex", card.transform);
			card._BpmIcon = UiPart<Image>("BpmZone", card.transform);
			card._name = UiPart<Text>("Name", card.transform);
			card._PowText = UiPart<Text>("Pow", card.transform);
			card._BpmText = UiPart<Text>("Bpm", card.transform);
			card._MoneyText = UiPart<Text>("Money", card.transform);
			return card;
		}

		/// <summary>
		/// A numbered marker: PointMSG with a circle image and a number text. The returned
		/// transform is what the race panel stores.
		/// </summary>
		static Transform JumpMarker(string name, Transform parent)
		{
			var marker = UiPart<PointMSG>(name, parent);
			marker.bgimage = UiPart<Image>("Circle", marker.transform);
			marker.numText = UiPart<Text>("Num", marker.transform);
			return marker.transform;
		}

		/// <summary>
		/// A result panel with name, platform count, money and sweat texts for both sides. Its
		/// transform is stored on the manager, and BuildJumpPkScene adds its QuitBtn.
		/// </summary>
		static Transform JumpResultPanel(string name, Transform parent)
		{
			var result = UiPart<GameResultPanel>(name, parent, false);
			result.Self_NameText = UiPart<Text>("SelfName", result.transform);
			result.Self_DivNumText = UiPart<Text>("SelfPlatforms", result.transform);
			result.Self_MoneyText = UiPart<Text>("SelfMoney", result.transform);
			result.Self_SweatText = UiPart<Text>("SelfSweat", result.transform);
			result.Other_NameText = UiPart<Text>("OtherName", result.transform);
			result.Other_DivNumText = UiPart<Text>("OtherPlatforms", result.transform);
			result.Other_MoneyText = UiPart<Text>("OtherMoney", result.transform);
			result.Other_SweatText = UiPart<Text>("OtherSweat", result.transform);
			return result.transform;
		}
	}
}
