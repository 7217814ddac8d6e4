using UnityEngine;
using Xunit;

public class WorldTests : SceneTest {
	static CharacterController Walker(Vector3 position) {
		var cc = Make("Player", position).AddComponent<CharacterController>();
		return cc;
	}

	static GameObject Trigger(Vector3 position) {
		var go = Make("Trigger", position);
		go.transform.localScale = new Vector3(2, 2, 2);
		go.AddComponent<Collider>().isTrigger = true;
		return go;
	}

	[Fact]
	public void W5_CullTriggersSwitchTheirObjectsWhenThePlayerEnters() {
		var shown = Make("Shown", Vector3.zero);
		var hidden = Make("Hidden", Vector3.zero);
		hidden.SetActive(false);
		var cull = Trigger(new Vector3(0, 0, 5)).AddComponent<GameobjectCull>();
		cull.Cull = new[] { shown };
		cull.UnCull = new[] { hidden };

		var props = Make("Props", new Vector3(50, 0, 0)).AddComponent<PhysicsCull>();
		props.CanCull = true;
		var box = Make("Box", new Vector3(50, 0, 0));
		box.transform.parent = props.transform;
		box.AddComponent<Rigidbody>();
		var physTrigger = Trigger(new Vector3(0, 0, 10)).AddComponent<PhysicsCullTrigger>();
		physTrigger.Cull = new PhysicsCull[0];
		physTrigger.UnCull = new[] { props };

		var player = Walker(new Vector3(0, 0, -5));
		Frames(2);
		Assert.True(shown.activeSelf);
		Assert.False(box.activeSelf);
		player.Move(new Vector3(0, 0, 10));
		Frames(2);
		Assert.False(shown.activeSelf);
		Assert.True(hidden.activeSelf);
		player.Move(new Vector3(0, 0, 5));
		Frames(2);
		Assert.True(box.activeSelf);
	}

	[Fact]
	public void W7_EffectsGrowAndSwapTextures() {
		var wave = Make("Shockwave", Vector3.zero).AddComponent<Grow>();
		Frames(4);
		Assert.Equal(3f, wave.transform.localScale.x, 3);
		Frames(4);
		Assert.False(wave);

		var sign = Make("Sign", Vector3.zero);
		sign.AddComponent<Renderer>().material = new Material();
		var swap = sign.AddComponent<TextureSwap>();
		swap.tex = new[] { new Texture2D { name = "a" }, new Texture2D { name = "b" } };
		swap.rate = 0.25f;
		Frames(2);
		Assert.Equal("a", sign.renderer.material.mainTexture.name);
		Frames(6);
		Assert.Equal("b", sign.renderer.material.mainTexture.name);
	}

	[Fact]
	public void W7_AColumnHitByTheHammerWaveBreaksAndItsPiecesVanish() {
		var column = Make("Column", new Vector3(0, 0, 3));
		column.layer = 12;
		column.AddComponent<Collider>();
		column.AddComponent<Breakable>();
		var piece = Make("Piece", new Vector3(0, 0, 3));
		piece.transform.parent = column.transform;
		piece.AddComponent<Renderer>().enabled = false;
		piece.AddComponent<Rigidbody>().isKinematic = true;
		piece.rigidbody.useGravity = false;
		var wave = Make("Wave", new Vector3(0, 0, -5)).AddComponent<HammerWaveAttack>();
		wave.sphereNode = wave.transform;
		wave.columnMask = 1 << 12;
		Frames(4);
		Assert.True(column);
		Frames(2);
		Assert.False(column);
		Assert.Null(piece.transform.parent);
		Assert.False(piece.rigidbody.isKinematic);
		Assert.True(piece.renderer.enabled);
		Frames(2);
		Assert.True(piece.transform.position.z > 3);
		Frames(200);
		Assert.False(piece);
	}

	[Fact]
	public void W4_AKillPlaneTeleportsThePlayerAndCullsOrKills() {
		PC1 pc = Level();
		GameObject shown = Make("Shown", Vector3.zero), hidden = Make("Hidden", Vector3.zero);
		shown.AddComponent<Renderer>();
		hidden.AddComponent<Renderer>().enabled = false;
		var cull = Make("CullVolume", new Vector3(0, -50, 0)).AddComponent<CullRender>();
		cull.Cull = new[] { shown.renderer };
		cull.UnCull = new[] { hidden.renderer };
		var plane = Trigger(new Vector3(3, 0, 0)).AddComponent<KillPlane>();
		plane.Destination = Make("Destination", new Vector3(50, 1.3f, 50)).transform;
		plane.ChangeRenderOnTeleport = true;
		plane.rendscr = cull;
		Frames(12, KeyCode.W);
		Assert.Equal(50f, pc.transform.position.z, 1);
		Assert.False(shown.renderer.enabled);
		Assert.True(hidden.renderer.enabled);

		Trigger(new Vector3(50, 1.3f, 50)).AddComponent<KillPlane>().Teleport = false;
		Frames(2);
		Assert.True(pc.dead);
	}
}
