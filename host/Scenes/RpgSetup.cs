using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The RPG tower-defence ride (RPGModel) in the race scene Scenes6: the model with its HUD (RPG_UI),
	/// and the prefabs it loads: UI panels, its camera, the two turrets with their shells, missiles and
	/// laser, and the dragons with their Animator controllers.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterRpg()
		{
			EngineHost.RegisterScene("Scenes6", () => { BuildRaceScene(); BuildRpg(); });
			EngineHost.RegisterPrefab("UI/EventSystem", () => New("EventSystem"));
			EngineHost.RegisterPrefab("UI/RPG_MainCanvas", () => { var c = New("RPG_MainCanvas"); c.AddComponent<Canvas>(); c.AddComponent<CanvasGroup>(); return c; });
			EngineHost.RegisterPrefab("UI/Hit_Canvas", () => { var c = New("Hit_Canvas"); c.AddComponent<Canvas>(); New("Warning", c.transform).AddComponent<Image>(); return c; });
			EngineHost.RegisterPrefab("UI/GameState", GameStatePrefab);
			EngineHost.RegisterPrefab("Prefabs/RPG_Camera", () => { var c = New("RPG_Camera"); c.AddComponent<Camera>(); c.AddComponent<ShakeRPGCamera>(); return c; });
			foreach (string robot in new[] { "GuideRobot_animated", "GuideRobot_rigged" })
				EngineHost.RegisterPrefab("Prefabs/Battery/" + robot, TurretPrefab);
			EngineHost.RegisterPrefab("Prefabs/Enemy/Dragon", () => DragonPrefab(false));
			EngineHost.RegisterPrefab("Prefabs/Enemy/DragonBoss", () => DragonPrefab(true));
		}

		/// <summary>RPGModel and its HUD: skill icons and counts, the power windows, the weapon toggles, time and money.</summary>
		static void BuildRpg()
		{
			Create<RPGModel>("RPGModel");
			var hud = New("RPG_UI");
			hud.AddComponent<Canvas>();
			var ui = hud.AddComponent<RPG_UI>();
			ui.AudioSource = hud.AddComponent<AudioSource>();
			ui.Skill_Missile = UiPart<Image>("MissileCharge", hud.transform);
			ui.Skill_Laser = UiPart<Image>("LaserCharge", hud.transform);
			ui.Skill_MissileNumText = UiPart<Text>("Missiles", hud.transform);
			ui.Skill_LaserNumText = UiPart<Text>("Lasers", hud.transform);
			ui.Skill_BatteryText = UiPart<Text>("ShellPower", hud.transform);
			ui.Skill_MissText = UiPart<Text>("MissilePower", hud.transform);
			ui.Skill_LaserText = UiPart<Text>("LaserPower", hud.transform);
			ui.TimeText = UiPart<Text>("Time", hud.transform);
			ui.MoneyText = UiPart<Text>("Money", hud.transform);
			var close = hud.AddComponent<CloseImage>();
			close.Skill_MissImage = ui.Skill_MissImage = UiPart<Image>("MissileLocked", hud.transform, false);
			close.Skill_LaserImage = ui.Skill_LaserImage = UiPart<Image>("LaserLocked", hud.transform, false);
			var group = UiPart<ToggleGroup>("Weapons", hud.transform);
			ui.GenSelecct = UiPart<Toggle>("Shell", group.transform);
			ui.MissileSelect = UiPart<Toggle>("Missile", group.transform);
			ui.LaserSelect = UiPart<Toggle>("Laser", group.transform);
			ui.NoSelect = UiPart<Toggle>("None", group.transform);
			foreach (var toggle in group.GetComponentsInChildren<Toggle>())
				toggle.group = group;
		}

		/// <summary>The result panels: lose; win with the boss's or the ordinary enemy's rewards (texts at the children GameState reads).</summary>
		static GameObject GameStatePrefab()
		{
			var root = New("GameState");
			root.AddComponent<Canvas>();
			var state = root.AddComponent<GameState>();
			state.LosePanel = New("LosePanel", root.transform).transform;
			state.WinPanel = New("WinPanel", root.transform).transform;
			state.WinMoneyNumText = UiPart<Text>("WinMoney", state.WinPanel);
			state.BossPanel = Panel("BossPanel", state.WinPanel, 7);
			state.EnemyPanel = Panel("EnemyPanel", state.WinPanel, 5);
			return root;
		}

		/// <summary>A reward panel, inactive: texts for the gold, missiles and lasers at children 3, 4 and 6.</summary>
		static Transform Panel(string name, Transform parent, int parts)
		{
			var panel = New(name, parent);
			panel.SetActive(false);
			for (int i = 0; i < parts; i++)
			{
				if (i == 3 || i == 4 || i == 6) UiPart<Text>(new[] { "Gold", "Missiles", "", "Lasers" }[i - 3], panel.transform);
				else New("Art" + i, panel.transform);
			}
			return panel.transform;
		}

		/// <summary>A turret: its barrel (locator) and muzzle (Batport); shells, missiles and the laser beam, each with its flare.</summary>
		static GameObject TurretPrefab()
		{
			var turret = New("Turret");
			var battery = turret.AddComponent<Battery>();
			battery.locator = New("Locator", turret.transform, 0, 0.2f, 0.3f).transform;
			battery.Batport = New("Batport", turret.transform, 0, 0.2f, 0.5f).transform;
			battery.bombList = new[] { Projectile("Shell", "Bullet"), Projectile("Missile", "Missile"), Projectile("Laser", "Untagged") };
			return turret;
		}

		static Battery.projectile Projectile(string name, string tag)
		{
			var bomb = New(name);
			bomb.tag = tag;
			if (tag == "Missile") bomb.AddComponent<AudioSource>();
			var flare = New(name + "Flare");
			flare.AddComponent<ParticleSystem>();
			return new Battery.projectile { name = name, bombPrefab = bomb.transform, muzzleflare = flare, rapidFire = true, rapidFireCooldown = 0.5f };
		}

		/// <summary>
		/// A dragon: the target point (first child) the turrets aim at, its health bar (Canvas/Slider), a boss
		/// its fire breath; attacks start from idle, and "Die" (from any state) calls Enemy.EnemyDes at its end.
		/// </summary>
		static GameObject DragonPrefab(bool boss)
		{
			var dragon = New("Dragon");
			New("Target", dragon.transform, 0, 1.5f, 0);
			UiPart<Slider>("Slider", New("Canvas", dragon.transform, 0, 4).transform);
			if (boss) New("FX-FireBreath", dragon.transform, 0, 2, 2).AddComponent<ParticleSystem>();
			var c = new RuntimeAnimatorController("Dragon");
			string idle = boss ? "Fly Idle" : "Idle";
			c.AddState(idle, 2, true);
			c.AddState("Die", 2).AddEvent(1, "EnemyDes");
			c.AddParameter("Die", AnimatorControllerParameterType.Trigger);
			c.AddAnyStateTransition("Die").When("Die").canTransitionToSelf = false;
			foreach (string act in boss ? new[] { "Fly Fire Breath Attack High", "Fly Take Damage" } : new[] { "Projectile Attack", "Head Attack", "Take Damage" })
			{
				c.AddState(act, 1.5f);
				c.AddParameter(act, AnimatorControllerParameterType.Trigger);
				c.AddTransition(idle, act).When(act);
				c.AddTransition(act, idle).AtExitTime();
			}
			dragon.AddComponent<Animator>().runtimeAnimatorController = c;
			dragon.AddComponent<Enemy>();
			return dragon;
		}
	}
}
