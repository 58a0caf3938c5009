/*
 * Loads the DressUp scene through GameRun, sends DressUpSystem commands, then checks the spawned
 * models by finding their parts and reading meshes, texture names and transforms. Style builds a
 * rider message in which sex, body, hair colour, gloves colour and bike can be swapped. Part and
 * Tex look a slot up under a model path, and Open loads the scene and waits half a second before
 * each test begins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DressUpTests
	{
		const string Model = "RoleRoot/DressUp_0(Clone)";

		/// <summary>The 18 rider style fields: bike, colours, body type, then id and colour of suit, hair, helmet, glasses, gloves, socks, shoes.</summary>
		static string Style(string se, string body = "zb", string hair = "black", string gloves = "green", string bike = "trek")
		{
			// With the defaults the suit is id 1 in red and the hair id 2 in black, which is why
			// the tests expect rider0_zb_hair2_lod1 with a black texture and a red top.
			return "DressUpSystem ChangeRoleStyle " + se + ":[" + bike + ",ff112233,ff445566," + body + ",1,red,2," + hair + ",1,blue,1,pink,1," + gloves + ",1,white,1,blue]";
		}

		static SkinnedMeshRenderer Part(string model, string slot) { return GameObject.Find(model + "/" + slot).GetComponent<SkinnedMeshRenderer>(); }
		/// <summary>
		/// Single fails the test if the slot has no material whose name contains the slot name, or
		/// has more than one.
		/// </summary>
		static Texture Tex(string model, string slot) { return Part(model, slot).materials.Single(m => m.name.Contains(slot)).mainTexture; }
		static float Yaw() { return GameObject.Find("RoleRoot").transform.eulerAngles.y; }

		static GameRun Open()
		{
			var run = new GameRun();
			run.Do("ScenesManager LoadScene DressUp", "wait 0.5");
			return run;
		}

		[Fact]
		public void TheRiderIsDressedAndTurnsByDragAndByItself()
		{
			using (var run = Open())
			{
				Assert.Equal(new[] { "EnterScene:DressUp", "DressUpSceneLoadingDone" }, run.FlutterFrom(2));
				run.Do(Style("0"), "wait 0.5");

				Assert.Contains(Model + ": active, position (0.00, 0.00, 0.00)", run.Do("show " + Model));
				Assert.Equal("rider0_zb_body_lod1", Part(Model, "body").sharedMesh.name);
				Assert.Equal("rider0_zb_hair2_lod1", Part(Model, "hair").sharedMesh.name);
				Assert.Equal("black", Tex(Model, "hair").name);
				Assert.Equal("red", Tex(Model, "top").name);
				var bike = GameObject.Find(Model + "/trek(Clone)/bike").GetComponent<SkinnedMeshRenderer>();
				Assert.Same(GameObject.Find(Model + "/Skeletion/Bike").transform, bike.bones.Single());
				// ff112233, the first colour after the bike, is expected as red 0x11, green 0x22
				// and blue 0x33 on the bike's first material.
				Assert.Equal(new Color(0x11 / 255f, 0x22 / 255f, 0x33 / 255f), bike.materials[0].color);
				var wheel = GameObject.Find(Model + "/trek(Clone)/WheelFront").transform;
				Quaternion turn = wheel.rotation;
				run.Do("wait 0.02");
				// The front wheel's rotation must change within 0.02 seconds.
				Assert.NotEqual(turn, wheel.rotation);

				// Only the hair's colour changes: the top keeps its texture.
				Texture top = Tex(Model, "top");
				run.Do(Style("0", hair: "brown"), "wait 0.1");
				Assert.Equal("brown", Tex(Model, "hair").name);
				Assert.Same(top, Tex(Model, "top"));

				// A drag of 300 of the 1920 pixels turns it back 56 degrees; five idle seconds later it spins.
				run.Do("touch 100 300 1 400 300", "wait 4");
				// 56.25 = 300 / 1920 × 360 and 360 − 56.25 = 303.75; precision 1 compares after
				// rounding to one decimal place.
				Assert.Equal(303.75f, Yaw(), 1);
				run.Do("wait 2");
				// Two more seconds on, about six after the drag, the yaw has grown from 303.75
				// into 320 to 350.
				Assert.InRange(Yaw(), 320f, 350f);

				// The other sex: that sex's meshes, and the bike of the new name.
				run.Do(Style("1", body: "jp", bike: "base"), "wait 0.1");
				Assert.Equal("rider1_jp_body_lod1", Part(Model, "body").sharedMesh.name);
				Assert.NotNull(GameObject.Find(Model + "/base(Clone)"));
				// The old bike must be gone once the new one is in.
				Assert.Null(GameObject.Find(Model + "/trek(Clone)"));
			}
		}

		[Fact]
		public void GlovesOfTheSuitsColourTakeTheirTexture()
		{
			using (var run = Open())
			{
				run.Do(Style("0", gloves: "red"), "wait 0.1");
				Assert.Equal("red", Tex(Model, "gloves").name);
				// Blue then red in one step: the final texture must follow the last message.
				run.Do(Style("0", gloves: "blue"), Style("0", gloves: "red"), "wait 0.1");
				Assert.Equal("red", Tex(Model, "gloves").name);
			}
		}

		[Fact]
		public void ARunnerTakesItsFieldsInGlobalsOrderAndAMalformedMessageSpawnsNone()
		{
			using (var run = Open())
			{
				run.Do("DressUpSystem ChangeRoleRunStyle 1:[jp,6,8]", "wait 0.1");
				// A runner message with only three fields is rejected, so RoleRoot gets no child.
				Assert.Equal(0, GameObject.Find("RoleRoot").transform.childCount);

				// body, top, top colour, bottom, bottom colour, hair, hair colour, socks, shoes
				run.Do("DressUpSystem ChangeRoleRunStyle 1:[jp,6,8,4,1,3,2,1,1]", "wait 0.1");
				const string runner = "RoleRoot/DressUp_Runner_1(Clone)";
				Assert.Contains(runner + ": active, position (0.00, -1.50, -8.00)", run.Do("show " + runner));
				Assert.Equal("runner1_jp_top6_lod1", Part(runner, "top").sharedMesh.name);
				// Colour fields are indices: top colour 8 is expected as red, bottom colour 1 as
				// yellow, and hair colour 2 as a texture named "2".
				Assert.Equal("red", Tex(runner, "top").name);
				Assert.Equal("runner1_jp_bottom4_lod1", Part(runner, "bottom").sharedMesh.name);
				Assert.Equal("yellow", Tex(runner, "bottom").name);
				Assert.Equal("runner1_jp_hair3_lod1", Part(runner, "hair").sharedMesh.name);
				Assert.Equal("2", Tex(runner, "hair").name);
			}
		}
	}
}
