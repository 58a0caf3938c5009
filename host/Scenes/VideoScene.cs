using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Host
{
	/// <summary>
	/// The video mode (no scene name in the code: "VideoScene"): the filmed course is the video behind
	/// the camera's view; GameManagerForVideoModel (with the Flutter receiver) keeps the pooled
	/// figures in CarContainer; VideoPlayerController plays the video; the popups; the Video_NPC prefabs.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterVideoScene()
		{
			EngineHost.RegisterScene("VideoScene", BuildVideoScene);
			foreach (string se in new[] { "0", "1" })
			{
				EngineHost.RegisterPrefab("Prefabs/Riding/Video_NPC_" + se, () => VideoFigure(true));
				EngineHost.RegisterPrefab("Prefabs/Running/Video_NPC_" + se, () => VideoFigure(false));
			}
		}

		static void BuildVideoScene()
		{
			var camera = New("Main Camera", null, 0, 1.6f, -5);
			camera.tag = "MainCamera";
			var video = camera.AddComponent<VideoPlayer>();
			video.playOnAwake = false;
			video.source = VideoSource.Url;
			video.renderMode = VideoRenderMode.CameraFarPlane;
			camera.AddComponent<Camera>();
			camera.AddComponent<VideoPlayerController>().videoPlayer = video;
			New("CarContainer");
			var manager = New("GameManagerForVideoModel");
			manager.AddComponent<UnityReciverFormFlutter>();
			manager.AddComponent<GameManagerForVideoModel>();

			var canvas = New("Canvas");
			canvas.AddComponent<Canvas>();
			Popup<Overtake>(canvas.transform, "Overtake", true);
			New("Star", canvas.transform.Find("Overtake")).AddComponent<Image>();
			Popup<Sweat>(canvas.transform, "Sweat", true);
			Popup<Mileage>(canvas.transform, "Mileage", true);
			Popup<Drinking>(canvas.transform, "Drinking", false);

			Create<ObjectPoolMag>("ObjectPoolMag");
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

		/// <summary>A video figure: VideoRider or VideoRunner (its sport set, as the prefab's inspector does) on
		/// the root; the model (animator, dress-up, name flag) as the first child.</summary>
		static GameObject VideoFigure(bool rider)
		{
			var root = New("Video_NPC");
			var model = New(rider ? "Rider_Root" : "Runner_Root", root.transform);
			model.AddComponent<Animator>().runtimeAnimatorController = rider ? RiderAnimator() : RunnerAnimator();
			if (rider)
			{
				root.AddComponent<VideoRider>().exerciseType = ExerciseType.Riding;
				model.AddComponent<RiderAnimatorController>();
				DressUp(model);
				New("Bike", model.transform.Find("Skeletion"));
			}
			else
			{
				root.AddComponent<VideoRunner>().exerciseType = ExerciseType.Running;
				DressUp(model, 6);
			}
			NameFlag(model.transform);
			return root;
		}
	}
}
