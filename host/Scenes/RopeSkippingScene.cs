using System.Linq;
using SWS;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The rope-skipping scene ("RopeSkipping"; the code names none): the race scene with its own
	/// small road "PathRopeSkipping" for the simulated riders and runners, the RopeSkippingManager
	/// (the jumpers' row) in front of a turning camera rig, and the jumper prefabs.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterRopeSkipping()
		{
			EngineHost.RegisterScene("RopeSkipping", BuildRopeSkippingScene);
			foreach (string se in new[] { "0", "1" })
			{
				EngineHost.RegisterPrefab("Prefabs/Rope_skipping/Player_" + se, () => JumperPrefab(true));
				EngineHost.RegisterPrefab("Prefabs/Rope_skipping/NPC_" + se, () => JumperPrefab(false));
			}
		}

		static void BuildRopeSkippingScene()
		{
			// The manager wakes first: it sets the mode that the race scene's scripts read on waking.
			Create<RopeSkippingManager>("RopeSkippingManager").transform.position = new Vector3(0, 0, 60);
			var path = New("PathRopeSkipping");
			const int count = 24;
			for (int i = 0; i < count; i++)
			{
				float angle = 2 * Mathf.PI * i / count, next = 2 * Mathf.PI * (i + 1) / count;
				var from = new Vector3(40 * Mathf.Sin(angle), 0, 60 - 40 * Mathf.Cos(angle));
				var to = new Vector3(40 * Mathf.Sin(next), 0, 60 - 40 * Mathf.Cos(next));
				New("Waypoint " + i, path.transform).transform.SetPositionAndRotation(from, Quaternion.LookRotation(to - from));
			}
			var waypoints = Enumerable.Range(0, count).Select(i => path.transform.GetChild(i)).ToArray();
			var pathManager = path.AddComponent<PathManager>();
			pathManager.waypoints = waypoints;
			pathManager.isClosed = true;
			BuildRaceScene();
			GameObject.Find("GameManager").GetComponent<GameManager>().SumRopeSkippingPathDistance =
				Enumerable.Range(0, count).Sum(i => Vector3.Distance(waypoints[i].position, waypoints[(i + 1) % count].position));
			// The camera rig that turns round the jumpers.
			var rig = New("CameraRig", null, 0, 1, 60);
			var orbit = New("CameraRoot", rig.transform).AddComponent<CameraRootController>();
			Create<RiderCameraController>("RiderCamera", rig.transform).target = orbit.transform;
		}

		/// <summary>
		/// A jumper: the Jumper on the root; the model (first child: animator, its event receiver,
		/// name flag).
		/// </summary>
		static GameObject JumperPrefab(bool isPlayer)
		{
			var root = New("Jumper");
			root.AddComponent<Jumper>().isPlayer = isPlayer;
			var model = New("Jumper_Root", root.transform);
			model.AddComponent<Animator>().runtimeAnimatorController = JumperAnimator();
			model.AddComponent<JumperAnimatorController>();
			NameFlag(model.transform);
			return root;
		}

		/// <summary>
		/// The jumper's controller: "ropeSkip" loops while the int "Count" is above 0, each skip
		/// ending in the RopeSkippingEnd event; at 0 the jumper stands.
		/// </summary>
		static RuntimeAnimatorController JumperAnimator()
		{
			var c = new RuntimeAnimatorController("Jumper");
			c.AddState("idle", 2, true);
			c.AddState("ropeSkip", 0.5f, true).AddEvent(1, "RopeSkippingEnd");
			c.AddParameter("Count", AnimatorControllerParameterType.Int);
			c.AddTransition("idle", "ropeSkip").When("Count", AnimatorConditionMode.Greater, 0);
			c.AddTransition("ropeSkip", "idle").When("Count", AnimatorConditionMode.Equals, 0);
			return c;
		}
	}
}
