using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The tug-of-war balloon match ("MiniGame_BH Export", OperationsManager.JumpScene): a conveyor belt
	/// along z over the water with the two riders facing each other on its halves, which slope down 3°
	/// to the water at either end (a rider pushed back far enough drops below the belt); the rope between
	/// their hands with the balloon at its middle; the matching screen, the match panel and the result
	/// panels; the dressed rider prefabs.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterTug()
		{
			EngineHost.RegisterScene("MiniGame_BH Export", BuildTugScene);
			foreach (string se in new[] { "0", "1" })
				EngineHost.RegisterPrefab("Rope/DressUp_" + se, TugRider);
		}

		static void BuildTugScene()
		{
			var camera = New("Main Camera", null, 8, 4, 0);
			camera.tag = "MainCamera";
			var cam = camera.AddComponent<Camera>();
			var balloon = New("QiQiu", null, 0, 3, 0);

			var belt = New("Belt").AddComponent<Belt>();
			New("Belt_shusongdai", New("belt", belt.transform).transform).AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "belt" };
			belt.males = new[] { TugSeat("Self", belt.transform, -3, 0), TugSeat("Other", belt.transform, 3, 180) };
			belt.SmallSplash_SizeC = New("SmallSplash_SizeC", belt.transform);
			belt.BigSplash = New("BigSplash", belt.transform);
			belt.BigSplash.SetActive(false);
			belt.AnimGetPlayer = PlayerType.Self;

			var ropeObject = New("Rope");
			var rope = ropeObject.AddComponent<UltimateRope>();
			rope.RopeStart = belt.males[0].transform.Find("Hand").gameObject;
			rope.RopeNodes = new[] { belt.males[1].transform.Find("Hand").gameObject };
			belt.rope = rope;
			var balloonRope = ropeObject.AddComponent<Rope>();
			balloonRope.qiqiu = balloon.transform;
			balloonRope.ultimateRope = rope;

			var manager = Create<OperationsManager>("OperationsManager");
			manager.npcNames = "[{\"name\":\"Robo Rex\"},{\"name\":\"Hopper\"},{\"name\":\"Springer\"}]";
			var canvas = New("Canvas");
			canvas.AddComponent<Canvas>();
			var loading = UiPart<TugLoading>("Loading", canvas.transform);
			loading.self_icon = UiPart<RawImage>("SelfIcon", loading.transform);
			loading.self_name = UiPart<Text>("SelfName", loading.transform);
			loading.other_icon = UiPart<RawImage>("OtherIcon", loading.transform);
			loading.other_name = UiPart<Text>("OtherName", loading.transform);
			var panel = UiPart<AudioSource>("Tug_Panel", canvas.transform);
			manager.Tug_Panel = panel.transform;
			manager.Win = TugResult("Win", canvas.transform);
			manager.Lose = TugResult("Lose", canvas.transform);
			manager.Draw = TugResult("Draw", canvas.transform).transform;
			manager.Frame = UiPart<RectTransform>("Frame", canvas.transform, false);
			manager.Match = UiPart<RectTransform>("Match", canvas.transform, false);

			var start = Create<GameManager_Start>("GameManager_Start");
			start.cam = cam;
			start.qiqiu = balloon;
			start.Tug_Panel = panel.gameObject;
			start.BigSplash = belt.BigSplash;
			start.pos = New("LoseCameraSpot", null, 0, 6, -12).transform;
			start.characters = belt.males;

			var meshes = Create<MeshManager>("MeshManager");
			meshes.riderMaleMeshes = RiderMeshes("0");
			meshes.riderFemaleMeshes = RiderMeshes("1");
			Create<ObjectPoolMag>("ObjectPoolMag");
			Create<BikeSkinnedMeshRendererBonesManager>("BikeSkinnedMeshRendererBonesManager").bikeSkinnedMeshRendererBonesInfoList = new List<BikeSkinnedMeshRendererBonesInfo>
			{
				new BikeSkinnedMeshRendererBonesInfo { skinnedMeshRendererName = "bike", boneInfoList = new List<BoneInfo> { new BoneInfo { boneName = "Bike", boneTransformPath = "Bike" } } },
			};
		}

		/// <summary>A rider's place on the belt, facing the middle and sloping up towards it, with the hand that holds the rope.</summary>
		static GameObject TugSeat(string name, Transform belt, float z, float yaw)
		{
			var rider = New(name, belt, 0, 0, z);
			rider.transform.localEulerAngles = new Vector3(-3, yaw, 0);
			New("Hand", rider.transform, 0, 1, 0.5f);
			return rider;
		}

		/// <summary>A dressed rider: animator ("StandRide" power, "victory") and the rider dress-up.</summary>
		static GameObject TugRider()
		{
			var model = New("DressUp");
			var controller = new RuntimeAnimatorController("TugRider");
			controller.AddState("ride", 1, true);
			controller.AddState("victory", 2);
			controller.AddParameter("StandRide", AnimatorControllerParameterType.Int);
			controller.AddParameter("victory", AnimatorControllerParameterType.Trigger);
			controller.AddAnyStateTransition("victory").When("victory");
			model.AddComponent<Animator>().runtimeAnimatorController = controller;
			DressUp(model);
			return model;
		}

		/// <summary>A result panel: gold and sweat, and "play again" (AginBtnRun, its "bg" and the money-short notice).</summary>
		static GameObject TugResult(string name, Transform parent)
		{
			var result = UiPart<RobeSty>(name, parent, false);
			result.moneyText = UiPart<Text>("Gold", result.transform);
			result.hanText = UiPart<Text>("Sweat", result.transform);
			var again = UiPart<Button>("Again", result.transform);
			UiPart<Image>("bg", again.transform);
			var notice = UiPart<Text>("MoneyShort", again.transform, false);
			notice.text = "金币不足";
			again.gameObject.AddComponent<AginBtnRun>().text = notice;
			return result.gameObject;
		}
	}
}
