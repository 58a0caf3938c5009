using SWS;
using UnityEngine;

namespace Host
{
	/// <summary>The running race's prefabs: the player's runner and the pooled other runners.</summary>
	public static partial class SceneSetups
	{
		public static void RegisterRunnerPrefabs()
		{
			foreach (string se in new[] { "0", "1" })
			{
				EngineHost.RegisterPrefab("Prefabs/Running/Player_" + se, () => RunnerPrefab(true));
				EngineHost.RegisterPrefab("Prefabs/Running/NPC_" + se, () => RunnerPrefab(false));
			}
		}

		/// <summary>
		/// A runner: the walk along the road and the Runner on the root; the model "Runner_Root" (first
		/// child: animator, the six runner dress slots, name flag). The player also carries its rig and
		/// the body (collider and kinematic Rigidbody) that the highlight RecorderPoints react to.
		/// </summary>
		static GameObject RunnerPrefab(bool isPlayer)
		{
			var root = New("Runner");
			root.AddComponent<splineMove>().speed = 1;
			root.AddComponent<Runner>().isPlayer = isPlayer;
			var model = New("Runner_Root", root.transform);
			model.AddComponent<Animator>().runtimeAnimatorController = RunnerAnimator();
			DressUp(model, 6);
			NameFlag(model.transform);
			if (!isPlayer) return root;
			PlayerRig(root.transform, model.transform);
			PlayerBody(model);
			return root;
		}

		/// <summary>The runner's controller: Runner sets "Speed" (m/s); above a crawl it runs, at rest it idles.</summary>
		static RuntimeAnimatorController RunnerAnimator()
		{
			var c = new RuntimeAnimatorController("Runner");
			c.AddState("idle", 2, true);
			c.AddState("run", 0.7f, true);
			c.AddParameter("Speed", AnimatorControllerParameterType.Float);
			c.AddTransition("idle", "run").When("Speed", AnimatorConditionMode.Greater, 0.1f);
			c.AddTransition("run", "idle").When("Speed", AnimatorConditionMode.Less, 0.1f);
			return c;
		}
	}
}
