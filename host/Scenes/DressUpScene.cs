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
				DressingManagers();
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
