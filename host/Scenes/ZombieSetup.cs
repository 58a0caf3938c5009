using SWS;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The riding race's zombie mini game (MiniGame_Zombie_Manager): the six pooled zombies, the
	/// effects that EffectSystem launches (fire, bullets, blood, gold) and the player's gun.
	/// </summary>
	public static partial class SceneSetups
	{
		static readonly string[] Effects = { "FireBullet", "FireRing", "FireTireMark", "Blood", "Fire" };

		public static void RegisterZombie()
		{
			for (int id = 1; id <= 6; id++)
				EngineHost.RegisterPrefab("Prefabs/MiniGame/MiniGame_Zombie" + id, ZombiePrefab);
			foreach (string effect in Effects)
				EngineHost.RegisterPrefab("Prefabs/Effects/" + effect, Effect);
			EngineHost.RegisterPrefab("Prefabs/Effects/Gold", () => Create<GoldController>("Gold").gameObject);
		}

		/// <summary>The race scene's EffectSystem holds the effect prefabs as inspector references.</summary>
		static void ZombieEffects()
		{
			var effects = GameObject.Find("EffectSystem").GetComponent<EffectSystem>();
			effects.FireBullet = (GameObject)Resources.Load("Prefabs/Effects/FireBullet");
			effects.FireRing = (GameObject)Resources.Load("Prefabs/Effects/FireRing");
			effects.FireTireMark = (GameObject)Resources.Load("Prefabs/Effects/FireTireMark");
			effects.Blood = (GameObject)Resources.Load("Prefabs/Effects/Blood");
			effects.Fire = (GameObject)Resources.Load("Prefabs/Effects/Fire");
		}

		/// <summary>A pooled particle effect that returns itself (EffectRecoverer).</summary>
		static GameObject Effect()
		{
			var effect = Create<EffectRecoverer>("Effect").gameObject;
			New("Particles", effect.transform).AddComponent<ParticleSystem>();
			return effect;
		}

		/// <summary>
		/// A zombie: its walk along the road and MiniGame_Zombie on the root; "Root" (grounded, with
		/// the "CameraRoot" the camera turns to) holding the animated model.
		/// </summary>
		static GameObject ZombiePrefab()
		{
			var zombie = New("Zombie");
			zombie.AddComponent<splineMove>().speed = 1;
			var root = New("Root", zombie.transform);
			New("CameraRoot", root.transform, 0, 1.5f, 3).transform.localEulerAngles = new Vector3(0, 180, 0);
			New("Model", root.transform).AddComponent<Animator>().runtimeAnimatorController = ZombieAnimator();
			zombie.AddComponent<MiniGame_Zombie>();
			return zombie;
		}

		/// <summary>
		/// The zombie's controller: "Idle" is its locomotion (blended by "Speed" while it runs); the
		/// other actions are triggers entering their state from any state; the one-shot ones go
		/// back to Idle, Death stays.
		/// </summary>
		static RuntimeAnimatorController ZombieAnimator()
		{
			var c = new RuntimeAnimatorController("Zombie");
			c.AddState("Idle", 1, true);
			c.AddParameter("Speed", AnimatorControllerParameterType.Float);
			foreach (var (action, length) in new[] { ("Scream", 2f), ("Attack1", 1.2f), ("Attack2", 1.2f), ("Hurt", 1f), ("Death", 2f) })
			{
				c.AddState(action, length);
				c.AddParameter(action, AnimatorControllerParameterType.Trigger);
				c.AddAnyStateTransition(action).When(action);
				if (action != "Death")
					c.AddTransition(action, "Idle").AtExitTime();
			}
			return c;
		}
	}
}
