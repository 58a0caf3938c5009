using UnityEngine;

namespace Host
{
	/// <summary>
	/// The race's scenery: a speed-hump stretch that shakes the camera, the fish under the
	/// water with their bubbles and flock, the airships, the road's coloured lights, and the triggers
	/// along the road that switch them as the player passes.
	/// </summary>
	public static partial class SceneSetups
	{
		static void BuildScenery(Transform road)
		{
			Trigger<ShakeTrigger>("ShakeTrigger", road, 2).roadModeInfo = new RoadModeInfo { roadMode = RoadMode.SpeedHump, strength = 8 };
			Trigger<FishTrigger>("FishTriggerOn", road, 3).switchFishes = true;
			Trigger<FishTrigger>("FishTriggerOff", road, 10);
			Trigger<AirshipTrigger>("AirshipTriggerOn", road, 4).switchAirships = true;
			Trigger<AirshipTrigger>("AirshipTriggerOff", road, 11);

			// Fish and airships wait far off the road until their manager is switched on.
			var fishes = Create<FishManager>("FishManager");
			fishes.minHeight = -150;
			fishes.maxHeight = -60;
			var airships = Create<AirshipManager>("AirshipManager");
			airships.minHeight = 60;
			airships.maxHeight = 120;
			for (int i = 0; i < 3; i++)
			{
				Npc<Fish>("Fish" + i, fishes.transform, -100, 3000 + 10 * i);
				Npc<Airship>("Airship" + i, airships.transform, 100, 3000 + 50 * i);
			}
			var bubble = New("Bubble", fishes.transform, 0, -100);
			bubble.AddComponent<ParticleSystem>();
			bubble.AddComponent<Bubble>();
			var flock = New("Flock", bubble.transform).AddComponent<BoidController>();
			flock.searchLayer = LayerMask.GetMask("Fish");
			flock.boidPrefab = (GameObject)Resources.Load("Prefabs/Fish/Boid");

			// The road's lights: material 1 of their renderer glows in changing colours.
			var lights = New("RoadLights").AddComponent<MeshRenderer>();
			lights.sharedMaterials = new[] { new Material { name = "Road" }, new Material { name = "RoadLight" } };
			var colors = lights.gameObject.AddComponent<RoadColorManager>();
			colors.intensity = 1;
			colors.roadColorInfos = new[] { new RoadColorInfo { renderer = lights, materialIndex = 1 } };
		}

		/// <summary>A fish or airship: its model is the first child.</summary>
		static void Npc<T>(string name, Transform manager, float y, float z) where T : Component
		{
			var npc = New(name, manager, 0, y, z);
			New("Model", npc.transform);
			npc.AddComponent<T>();
		}

		/// <summary>A small fish of the flock: its collider on the "Fish" layer lets the others find it.</summary>
		static GameObject BoidPrefab()
		{
			var boid = New("Boid");
			boid.layer = LayerMask.NameToLayer("Fish");
			boid.AddComponent<SphereCollider>().isTrigger = true;
			boid.AddComponent<BoidBehaviour>();
			return boid;
		}

		/// <summary>A trigger box across the road at the waypoint, holding the script.</summary>
		static T Trigger<T>(string name, Transform road, int waypoint) where T : Component
		{
			Transform at = road.GetChild(waypoint);
			var go = New(name);
			go.transform.SetPositionAndRotation(at.position + Vector3.up * 3, at.rotation);
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(12, 6, 4);
			return go.AddComponent<T>();
		}

		/// <summary>The player's body (collider and kinematic Rigidbody) that the road's triggers react to.</summary>
		static void PlayerBody(GameObject model)
		{
			var body = model.AddComponent<BoxCollider>();
			body.center = new Vector3(0, 0.9f, 0);
			body.size = new Vector3(0.5f, 1.8f, 0.5f);
			model.AddComponent<Rigidbody>().isKinematic = true;
		}
	}
}
