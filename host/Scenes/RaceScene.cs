using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Map;
using SWS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The 3D race scenes (riding and running, GameServerSocket.GetSceneName) on one set-up: a closed
	/// road of about 2.5 km with a climb and a descent, the managers the race's scripts look up, the UI
	/// popups, and the riding prefabs (riders, bikes, effects).
	/// </summary>
	public static partial class SceneSetups
	{
		static readonly string[] RaceScenes = { "Scenes1", "Scenes2", "Scenes_3", "Scenes4", "Scenes5", "Scenes6", "Scenes7", "Scenes8", "Scenes9" };
		/// <summary>Body codes in DressUpController.GetBodyTypeIndex order.</summary>
		static readonly string[] BodyTypes = { "js", "zb", "jp", "fp" };
		static readonly string[] DressSlots = { "body", "hair", "top", "bottom", "socks", "shoes", "glasses", "gloves", "helmet" };

		public static void RegisterRaceScenes()
		{
			foreach (string scene in RaceScenes)
				EngineHost.RegisterScene(scene, BuildRaceScene);
			foreach (string se in new[] { "0", "1" })
			{
				EngineHost.RegisterPrefab("Prefabs/Riding/Player_" + se, () => RiderPrefab(true));
				EngineHost.RegisterPrefab("Prefabs/Riding/NPC_" + se, () => RiderPrefab(false));
			}
			foreach (string bike in new[] { "base", "suprar", "trek" })
				EngineHost.RegisterPrefab("Prefabs/Riding/" + bike, BikePrefab);
			EngineHost.RegisterPrefab("Prefabs/Effects/Flash", () =>
			{
				var flash = Create<EffectRecoverer>("Flash").gameObject;
				New("Particles", flash.transform).AddComponent<ParticleSystem>();
				return flash;
			});
			EngineHost.RegisterPrefab("Prefabs/Fish/Boid", BoidPrefab);
			// GameManager's debug key R opens it to replay in Scenes8.
			EngineHost.RegisterScene("TestRecorder", () => Create<TestRecorder>("TestRecorder"));
		}

		static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		static void BuildRaceScene()
		{
			// The main camera comes first, so that it is the enabled Camera.main when the scripts wake.
			var camera = New("Main Camera", null, 0, 2, -5);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<FlareLayer>();
			camera.AddComponent<MotionBlur>();
			camera.AddComponent<ShakeCamera>();
			New("GodCamera", null, 0, 800, 300).AddComponent<Camera>().transform.eulerAngles = new Vector3(90, 0, 0);

			// The road: waypoints of a closed loop (an ellipse of 1000 x 600 m) with a 5 % climb and descent.
			var path = New("PathRunner");
			var pathManager = path.AddComponent<PathManager>();
			float length = BuildRoad(path.transform);
			pathManager.waypoints = Enumerable.Range(0, path.transform.childCount).Select(i => path.transform.GetChild(i)).ToArray();
			pathManager.isClosed = true;
			New("PathChecker").AddComponent<splineMove>().speed = 1;
			New("CharacterContainer");

			// GameManager (and the Flutter receiver on the same object) beside the race UI.
			var game = New("Game");
			var managerObject = New("GameManager", game.transform);
			managerObject.AddComponent<UnityReciverFormFlutter>();
			var manager = managerObject.AddComponent<GameManager>();
			manager.SumRunnerPathDistance = length;
			var canvas = New("Canvas", game.transform);
			canvas.AddComponent<Canvas>();
			RacePopups(canvas.transform);
			New("GoldUI", canvas.transform).AddComponent<Image>();
			PcDashboard(canvas.transform);

			// The start and finish gate, placed along the road by its own walk.
			var finish = New("FinishingLine");
			var finishMove = finish.AddComponent<splineMove>();
			finishMove.pathContainer = pathManager;
			finishMove.speed = 1;
			finish.AddComponent<FinishingLine>();
			New("Door", finish.transform);

			Create<ObjectPoolMag>("ObjectPoolMag");
			Create<EffectSystem>("EffectSystem").Flash = (GameObject)Resources.Load("Prefabs/Effects/Flash");
			ZombieEffects();
			var weather = Create<WeatherSystem>("WeatherSystem");
			New("Day", weather.transform);
			New("Night", weather.transform);
			DressingManagers();

			BuildScenery(path.transform);

			// Highlight points along the road: the recorder keeps the best stretches for the replay.
			var recorder = New("CameraRecorderManager");
			for (int i = 6; i < path.transform.childCount; i += 12)
			{
				Transform waypoint = path.transform.GetChild(i);
				var point = New("RecorderPoint" + i, recorder.transform);
				point.transform.SetPositionAndRotation(waypoint.position + Vector3.up * 3, waypoint.rotation);
				point.AddComponent<RecorderPoint>().recorderInfo = new RecorderInfo { updateCharactersInfos = new CharactersInfo[0] };
				var box = point.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(12, 6, 4);
			}
			// Added after its points, which it sets up as it wakes.
			recorder.AddComponent<CameraRecorderManager>();
		}

		/// <summary>Waypoints under the path root, each facing the next; returns the loop's length.</summary>
		static float BuildRoad(Transform root)
		{
			const int count = 48;
			var points = new Vector3[count];
			for (int i = 0; i < count; i++)
			{
				float angle = 2 * Mathf.PI * i / count;
				points[i] = new Vector3(500 * Mathf.Sin(angle), 0, 300 * (1 - Mathf.Cos(angle)));
			}
			// Legs 12-17 climb and their mirror legs 30-35 descend at 5 % of their run.
			for (int i = 1; i < count; i++)
			{
				int leg = i - 1;
				float grade = leg >= 12 && leg < 18 ? 0.05f : leg >= 30 && leg < 36 ? -0.05f : 0f;
				Vector3 run = points[i] - points[leg];
				points[i].y = points[leg].y + grade * new Vector2(run.x, run.z).magnitude;
			}
			float length = 0;
			for (int i = 0; i < count; i++)
			{
				Vector3 next = points[(i + 1) % count];
				var waypoint = New("Waypoint " + i, root);
				waypoint.transform.SetPositionAndRotation(points[i], Quaternion.LookRotation(next - points[i]));
				length += Vector3.Distance(points[i], next);
			}
			return length;
		}

		/// <summary>A fading popup of the race UI, with its TMP text when it shows one.</summary>
		static void Popup<T>(Transform canvas, string name, bool text) where T : Component
		{
			var popup = New(name, canvas);
			popup.AddComponent<CanvasGroup>();
			if (text) New("Text", popup.transform).AddComponent<TextMeshProUGUI>();
			popup.AddComponent<T>();
		}

		static LodMesh Lod(string name) => new LodMesh { lod1 = new Mesh { name = name + "_lod1" }, lod2 = new Mesh { name = name + "_lod2" }, lod3 = new Mesh { name = name + "_lod3" } };
		static LodMesh[] Lods(string name, int styles) => Enumerable.Range(1, styles).Select(i => Lod(name + i)).ToArray();

		/// <summary>Mesh sets per body type, with as many styles as Global's style generators hand out.</summary>
		static RiderMesh[] RiderMeshes(string se) => BodyTypes.Select(b => "rider" + se + "_" + b + "_").Select(n => new RiderMesh
		{
			body = Lod(n + "body"), hairs = Lods(n + "hair", 3), tops = Lods(n + "top", 1), bottoms = Lods(n + "bottom", 1), socks = Lods(n + "socks", 1),
			shoes = Lods(n + "shoes", 1), glasses = Lods(n + "glasses", 1), gloves = Lods(n + "gloves", 1), helmets = Lods(n + "helmet", 1),
		}).ToArray();

		static RunnerMesh[] RunnerMeshes(string se) => BodyTypes.Select(b => "runner" + se + "_" + b + "_").Select(n => new RunnerMesh
		{
			body = Lod(n + "body"), hairs = Lods(n + "hair", 3), tops = Lods(n + "top", 6), bottoms = Lods(n + "bottom", 4), socks = Lods(n + "socks", 1), shoes = Lods(n + "shoes", 1),
		}).ToArray();

		/// <summary>
		/// A rider: the walk along the road and the Rider on the root; the model "Rider_Root" (first
		/// child: animator, dress-up, name flag); the player also carries its rig.
		/// </summary>
		static GameObject RiderPrefab(bool isPlayer)
		{
			var root = New("Rider");
			root.AddComponent<splineMove>().speed = 1;
			root.AddComponent<Rider>().isPlayer = isPlayer;
			var model = New("Rider_Root", root.transform);
			model.AddComponent<Animator>().runtimeAnimatorController = RiderAnimator();
			model.AddComponent<RiderAnimatorController>();
			DressUp(model);
			New("Bike", model.transform.Find("Skeletion"));
			New("MiniGame_Zombie_CameraRoot", model.transform, 0, 1.5f, -3);
			NameFlag(model.transform);
			if (!isPlayer) return root;
			PlayerRig(root.transform, model.transform);
			PlayerBody(model);
			New("FireGun", model.transform, 0, 1.2f, 0.6f).AddComponent<FireGun>();
			return root;
		}

		/// <summary>The managers that dress riders and runners: meshes by sex and body type, bikes bound to the skeleton.</summary>
		static void DressingManagers()
		{
			var meshes = Create<MeshManager>("MeshManager");
			meshes.riderMaleMeshes = RiderMeshes("0");
			meshes.riderFemaleMeshes = RiderMeshes("1");
			meshes.runnerMaleMeshes = RunnerMeshes("0");
			meshes.runnerFemaleMeshes = RunnerMeshes("1");
			Create<BikeSkinnedMeshRendererBonesManager>("BikeSkinnedMeshRendererBonesManager").bikeSkinnedMeshRendererBonesInfoList = new List<BikeSkinnedMeshRendererBonesInfo>
			{
				new BikeSkinnedMeshRendererBonesInfo { skinnedMeshRendererName = "bike", boneInfoList = new List<BoneInfo> { new BoneInfo { boneName = "Bike", boneTransformPath = "Bike" } } },
			};
		}

		/// <summary>The overtake, sweat, mileage and drinking popups under the canvas.</summary>
		static void RacePopups(Transform canvas)
		{
			Popup<Overtake>(canvas, "Overtake", true);
			New("Star", canvas.Find("Overtake")).AddComponent<Image>();
			Popup<Sweat>(canvas, "Sweat", true);
			Popup<Mileage>(canvas, "Mileage", true);
			Popup<Drinking>(canvas, "Drinking", false);
		}

		/// <summary>DressUpManager, DressUpController, the skeleton and one renderer per dress slot
		/// (the first <paramref name="slots"/> of DressSlots: a runner wears the first six).</summary>
		static void DressUp(GameObject model, int slots = 9)
		{
			model.AddComponent<DressUpManager>();
			model.AddComponent<DressUpController>();
			New("Hips", New("Skeletion", model.transform).transform, 0, 1);
			foreach (string slot in DressSlots.Take(slots))
				New(slot, model.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material { name = slot } };
		}

		/// <summary>The name, flag and team tag over a character (FlagController).</summary>
		static void NameFlag(Transform model)
		{
			var flag = New("Flag", model, 0, 2.2f);
			flag.AddComponent<Canvas>();
			foreach (string part in new[] { "BG", "Flag", "TeamTag" })
				New(part, flag.transform).AddComponent<Image>();
			New("Name", flag.transform).AddComponent<Text>();
			flag.AddComponent<FlagController>();
		}

		/// <summary>The player's anchor for the overtake popup and its camera rig: the orbit root, followed by the follow camera.</summary>
		static void PlayerRig(Transform root, Transform model)
		{
			New("OvertakePoint", model, 0, 2.6f).tag = "OvertakePoint";
			var orbit = New("CameraRoot", root, 0, 1).AddComponent<CameraRootController>();
			Create<RiderCameraController>("RiderCamera", root).target = orbit.transform;
		}

		/// <summary>A bike: its renderer with the colourable materials, two wheels.</summary>
		static GameObject BikePrefab()
		{
			var bike = New("Bike");
			var renderer = New("bike", bike.transform).AddComponent<SkinnedMeshRenderer>();
			renderer.sharedMaterials = new[] { new Material { name = "bike" }, new Material { name = "logo1" }, new Material { name = "logo2" } };
			bike.AddComponent<BikeSkinnedMeshRendererBonesCombineController>().bikeMaterialsTargets = new[] { renderer };
			New("WheelFront", bike.transform, 0, 0.35f, 0.5f).AddComponent<Wheel>();
			New("WheelBack", bike.transform, 0, 0.35f, -0.5f).AddComponent<Wheel>();
			return bike;
		}

		/// <summary>
		/// The rider's controller: the states Rider and RiderAnimatorController check by name, entered
		/// by the triggers they set (from any state); "Speed" (km/h) tucks a fast seated rider down.
		/// </summary>
		static RuntimeAnimatorController RiderAnimator()
		{
			var c = new RuntimeAnimatorController("Rider");
			c.AddState("idle", 2, true);
			c.AddState("go_sitting", 0.5f);
			c.AddState("simple_pedal_loop", 1, true);
			c.AddState("keep_down", 1, true);
			c.AddState("standing_pedal_loop", 1, true);
			c.AddState("maintain", 1, true);
			c.AddState("drinking_loop", 3);
			c.AddState("exultance", 2);
			c.AddParameter("Speed", AnimatorControllerParameterType.Float);
			var triggers = new[] { ("Idle", "idle"), ("Maintain", "maintain"), ("SimplePedalLoop", "simple_pedal_loop"), ("SitRide", "simple_pedal_loop"),
				("StandRide", "standing_pedal_loop"), ("DrinkingRide", "drinking_loop"), ("Win", "exultance") };
			foreach (var (trigger, state) in triggers)
			{
				c.AddParameter(trigger, AnimatorControllerParameterType.Trigger);
				c.AddAnyStateTransition(state).When(trigger);
			}
			c.AddParameter("StartRide", AnimatorControllerParameterType.Trigger);
			c.AddTransition("idle", "go_sitting").When("StartRide");
			c.AddTransition("go_sitting", "simple_pedal_loop").AtExitTime();
			c.AddTransition("simple_pedal_loop", "keep_down").When("Speed", AnimatorConditionMode.Greater, 30);
			c.AddTransition("keep_down", "simple_pedal_loop").When("Speed", AnimatorConditionMode.Less, 30);
			c.AddTransition("drinking_loop", "simple_pedal_loop").AtExitTime();
			c.AddTransition("exultance", "simple_pedal_loop").AtExitTime();
			return c;
		}
	}
}
