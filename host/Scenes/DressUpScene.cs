using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The dress-up preview (DressUpSystem): the turning root the model stands on, the managers its
	/// DressUpController looks up, and the rider and runner models of each sex.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterDressUpScene()
		{
			EngineHost.RegisterScene("DressUp", () =>
			{
				var camera = New("Main Camera", null, 0, 1, -5);
				camera.tag = "MainCamera";
				camera.AddComponent<Camera>();
				Create<DressUpSystem>("DressUpSystem").rootTrans = New("RoleRoot").transform;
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
			});
			foreach (string se in new[] { "0", "1" })
			{
				EngineHost.RegisterPrefab("Prefabs/DressUp_" + se, () =>
				{
					var model = New("DressUp_" + se);
					DressUp(model);
					New("Bike", model.transform.Find("Skeletion"));
					return model;
				});
				EngineHost.RegisterPrefab("Prefabs/DressUp_Runner_" + se, () =>
				{
					var model = New("DressUp_Runner_" + se);
					DressUp(model, 6);
					return model;
				});
			}
		}
	}
}
