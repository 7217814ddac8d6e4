/*
 * Checks level props by loading a level, placing fixtures built through Scenes or by hand, then
 * running frames with keys held (W walks toward +x, S toward -x, A toward +z, F uses) and
 * asserting on state, heard sounds and saved prefs. Until is the polling loop: its frame count
 * doubles as a timing check, so several tests assert that it lands in a range. Frame counts and
 * positions in the asserts are tuned to the scene Level() builds, with the player starting near
 * the origin.
 */
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest {
	// Runs frames with these keys held until done (at most 300); returns how many ran.
	static int Until(System.Func<bool> done, params KeyCode[] keys) {
		int n = 0;
		for (; n < 300 && !done(); n++) Frames(1, keys);
		return n;
	}

	[Fact]
	public void W1_ADoorOpensWhenUsedAndClosesByItselfWithANoise() {
		PC1 pc = Level();
		Door door = Scenes.Door(Make("Door", new Vector3(2, 0, 0)));
		Frames(1, KeyCode.F);
		// Sound 8 is heard on the very frame F is pressed, before the door has moved.
		Assert.True(Heard(pc.sounds[8]));
		Frames(14);
		Assert.True(door.isOpen);
		// Open height is 5; closed height is 1.5, checked at the end.
		Assert.Equal(5f, door.door.position.y, 2);
		Frames(8, KeyCode.W);
		// After the player walks through, the door starts closing by itself 100 to 115 frames
		// later.
		Assert.InRange(Until(() => door.isClosing), 100, 115);
		Assert.True(Heard(pc.sounds[7]));
		// The closing is cut short: within five frames the door reports open again while still
		// above 4.
		Assert.True(Until(() => door.isOpen) < 5);
		Assert.True(door.door.position.y > 4);
		Frames(10, KeyCode.W);
		Until(() => !door.isOpen && !door.isClosing);
		Assert.Equal(1.5f, door.door.position.y, 2);
	}

	[Fact]
	public void W1_AOneSidedDoorOpensOnlyFromItsSideAndAFightDoorWhenItsFoesAreGone() {
		PC1 pc = Level();
		// Each door gets a side marker; the far door's marker is placed ahead of the player and
		// the near door's behind, so only the near one accepts a use from where the player ends
		// up.
		Door far = Scenes.Door(Make("FarSideDoor", new Vector3(2, 0, 0)), 0, true);
		Scenes.DoorSide(far, new Vector3(2, 1.5f, 0));
		Door near = Scenes.Door(Make("NearSideDoor", new Vector3(2, 0, 6)), 0, true);
		Scenes.DoorSide(near, new Vector3(-2, 1.5f, 0));
		Frames(1, KeyCode.F);
		Frames(14);
		Assert.Equal("It's Locked From The Other Side!", pc.tooltipText.text);
		Assert.True(Heard(pc.sounds[31]));
		Assert.False(far.isOpen);
		// Strafes with A until level with the near door at z 6, then lets the player settle for 10
		// frames before using it.
		Until(() => pc.transform.position.z >= 6, KeyCode.A);
		Frames(10);
		Frames(1, KeyCode.F);
		Frames(14);
		Assert.Equal("It's Unlocked!", pc.tooltipText.text);
		Assert.True(near.isOpen);

		// Marking every Door in the hierarchy as a fight door; one frame later the moving panel
		// has already cleared the flag, unlocked and taken UnlockedMat.
		Door fight = Scenes.Door(Make("FightDoor", new Vector3(0, 0, 20)), 8);
		foreach (Door part in fight.GetComponentsInChildren<Door>()) part.FightToOpen = true;
		Frames(1);
		Door panel = fight.door.GetComponent<Door>();
		Assert.False(panel.isLocked);
		Assert.False(panel.FightToOpen);
		Assert.Equal(panel.UnlockedMat, panel.renderer.material);
	}

	[Fact]
	public void W1_AVentOpensClosesBehindThePlayerSoundsOfCrawlingAndACeilingVentBreaks() {
		PC1 pc = Level();
		Door vent = Scenes.Vent(new Vector3(3, 2.2f, 0));
		// The first trigger is tied to the vent, which starts closing once the player passes it;
		// the trigger at x 6 turns crawling sounds on and the one at x 11 turns them off.
		Scenes.VentTrigger(new Vector3(5, 1.5f, 0), vent, false);
		Scenes.VentTrigger(new Vector3(6, 1.5f, 0), null, true);
		Scenes.VentTrigger(new Vector3(11, 1.5f, 0), null, false);
		Door ceiling = Scenes.Vent(new Vector3(15, 2.2f, 0), true);
		Frames(20);
		Frames(1, KeyCode.F);
		Assert.True(Heard(pc.sounds[9]));
		Frames(14);
		Assert.True(vent.isOpen);
		Assert.InRange(vent.door.position.y, 3.4f, 3.5f);
		// The vent starts closing 10 to 40 frames into the walk, by which time the player is past
		// x 3.5.
		Assert.InRange(Until(() => vent.isClosing, KeyCode.W), 10, 40);
		Assert.True(pc.transform.position.x > 3.5f);
		Until(() => pc.transform.position.x >= 7, KeyCode.W);
		Assert.True(pc.ventSounds);
		// While crawling, the footstep index is 24 or 25; after leaving the vent it is back to 0
		// or 1.
		Assert.True(pc.step == 24 || pc.step == 25);
		Assert.True(Heard(pc.sounds[24]) || Heard(pc.sounds[25]));
		// 2.2 is the vent's closed height, the y it was placed at.
		Assert.Equal(2.2f, vent.door.position.y, 2);
		Until(() => pc.transform.position.x >= 12, KeyCode.W);
		Assert.False(pc.ventSounds);
		Assert.True(pc.step == 0 || pc.step == 1);

		Frames(10);
		// Both objects are looked up before use, because breaking the ceiling vent destroys its
		// Door component and detaches the broken cover.
		Transform cover = ceiling.door, broken = ceiling.transform.parent.Find("ventCoverBroken");
		Rigidbody piece = broken.GetComponentInChildren<Rigidbody>();
		Vector3 start = piece.position;
		Frames(1, KeyCode.F);
		Assert.True(Heard(pc.sounds[36]));
		// Unity's overloaded bool is false for a destroyed object, so this checks the Door was
		// destroyed.
		Assert.False(ceiling);
		Assert.False(cover.gameObject.activeSelf);
		Assert.Null(broken.parent);
		Assert.True(piece.renderer.enabled);
		Frames(2);
		// The detached piece is thrown more than one unit within two frames and is destroyed by
		// 200 frames later.
		Assert.True(Vector3.Distance(start, piece.position) > 1);
		Frames(200);
		Assert.False(piece);
	}

	[Fact]
	public void W2_AnElevatorOpensWhenUsedClosesOnThePlayerAndTakesHimToTheNextLevel() {
		PC1 pc = Level("Level_2");
		Animation anim = Scenes.Elevator(new Vector3(2, 0, 0)).anim.animation;
		// Set just before leaving so the saved Level2Detections can be checked against it.
		pc.Detections = 3;
		Frames(20);
		Frames(1, KeyCode.F);
		Assert.True(anim.IsPlaying("Open"));
		Assert.True(Heard(pc.sounds[21]));
		Until(() => anim.IsPlaying("StayOpen"));
		// Walking in makes the doors close 3 to 20 frames later.
		Assert.InRange(Until(() => anim.IsPlaying("Close"), KeyCode.W), 3, 20);
		Assert.True(Heard(pc.sounds[22]));
		float time = pc.LevelRunTime;
		// The level changes 80 to 160 frames after the close starts; the saved time must lie
		// between the run time taken at the close and 4.1 seconds later.
		Assert.InRange(Until(() => Play.Scene != "Level_2"), 80, 160);
		Assert.Equal("Level_3", Play.Scene);
		Assert.Equal(3, PlayerPrefs.GetInt("Level2Detections"));
		Assert.InRange(PlayerPrefs.GetFloat("Level2Time"), time, time + 4.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("LatestLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("StartWords"));
	}

	[Fact]
	public void W2_AfterTheBossTheElevatorCannotBeUsedButTakesThePlayerToTheEpilogue() {
		PC1 pc = Level("Boss");
		Animation anim = Scenes.Elevator(new Vector3(2, 0, 0)).anim.animation;
		Frames(20);
		Frames(1, KeyCode.F);
		Assert.False(anim.IsPlaying("Open"));
		Assert.True(Until(() => anim.IsPlaying("Close"), KeyCode.W) < 30);
		Until(() => Play.Scene != "Boss");
		Assert.Equal("Epilogue", Play.Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("StartWords"));
	}

	/// <summary>
	/// Null while no firewall sound clone exists.
	/// </summary>
	static AudioClip FirewallSound() {
		GameObject sound = GameObject.Find("FirewallSound(Clone)");
		return sound != null ? sound.audio.clip : null;
	}

	[Fact]
	public void W3_AFirewallTurnsBackAPlayerBelowItsClearanceAndLetsHimThroughAtIt() {
		PC1 pc = Level();
		FireWall firewall = Scenes.Firewall(new Vector3(4, 1.5f, 0), 2);
		GameObject wall = firewall.wall;
		pc.Clearance = 1;
		// Clearance 1 is below the firewall's 2, so walking in staggers the player with a denial
		// tooltip and clip 0.
		Until(() => pc.staggering, KeyCode.W);
		Assert.Equal("Access Denied. Level 2 Clearance Required", pc.tooltipText.text);
		Assert.Equal(firewall.clips[0], FirewallSound());
		Assert.True(wall.renderer.enabled);
		float x = pc.transform.position.x;
		Frames(16);
		Assert.False(pc.staggering);
		// Sixteen frames of stagger push the player back more than a unit.
		Assert.True(pc.transform.position.x < x - 1);
		Until(() => !wall.renderer.enabled);
		// The wall only stops rendering; the object itself survives a refusal.
		Assert.True(wall);

		// At exactly the required clearance the player passes: clip 1, granted material, collider
		// and loop sound off, and the wall object destroyed within 10 frames.
		pc.Clearance = 2;
		Until(() => pc.tooltipText.text == "Access Granted...", KeyCode.W);
		Assert.False(pc.staggering);
		Assert.Equal(firewall.clips[1], FirewallSound());
		Assert.Equal(firewall.GrantedMat, firewall.transform.root.renderer.material);
		Assert.False(firewall.transform.root.GetComponent<MeshCollider>().enabled);
		Assert.False(firewall.LoopSound);
		Frames(10);
		Assert.False(wall);
	}

	[Fact]
	public void W3_AFirewallUnlockTriggerOpensItsFirewallWithoutTheClearance() {
		PC1 pc = Level();
		// Requires clearance 5, but the unlock trigger at x 2 is passed first.
		FireWall firewall = Scenes.Firewall(new Vector3(6, 1.5f, 0), 5);
		Scenes.FirewallUnlock(firewall, new Vector3(2, 1.5f, 0));
		Until(() => pc.transform.position.x > 8, KeyCode.W);
		Assert.False(pc.staggering);
		Assert.Equal(firewall.clips[1], FirewallSound());
		Assert.Equal(firewall.GrantedMat, firewall.transform.root.renderer.material);
		Assert.False(firewall.wall);
		// Passing the unlock trigger leaves the required clearance at 0.
		Assert.Equal(0, pc.reqClearance);
		// A count from 1 to 299 means the walk back with S neither started past x 0 nor timed out,
		// so the opened firewall lets the player through both ways.
		Assert.InRange(Until(() => pc.transform.position.x < 0, KeyCode.S), 1, 299);
	}

	[Fact]
	public void W5_CullTriggersSwitchTheirObjectsWhenThePlayerEnters() {
		PC1 pc = Level();
		var shown = Make("Shown", Vector3.zero);
		var hidden = Make("Hidden", Vector3.zero);
		hidden.SetActive(false);
		var cull = Trigger(3, 1.5f).AddComponent<GameobjectCull>();
		cull.Cull = new[] { shown };
		cull.UnCull = new[] { hidden };

		var props = Make("Props", new Vector3(50, 0, 0)).AddComponent<PhysicsCull>();
		// With CanCull set, its child props are already inactive two frames later.
		props.CanCull = true;
		GameObject box = Make("Box", new Vector3(50, 0.5f, 0)), knocked = Make("KnockedBox", new Vector3(50, 0.5f, 3));
		foreach (GameObject prop in new[] { box, knocked }) {
			prop.transform.parent = props.transform;
			prop.AddComponent<Collider>();
			prop.AddComponent<Rigidbody>();
		}
		var physTrigger = Trigger(7, 1.5f).AddComponent<PhysicsCullTrigger>();
		physTrigger.Cull = new PhysicsCull[0];
		physTrigger.UnCull = new[] { props };
		var cullAgain = Trigger(11, 1.5f).AddComponent<PhysicsCullTrigger>();
		cullAgain.Cull = new[] { props };
		cullAgain.UnCull = new PhysicsCull[0];
		Frames(2);
		Assert.True(shown.activeSelf);
		Assert.False(box.activeSelf);
		Until(() => pc.transform.position.x > 3, KeyCode.W);
		Assert.False(shown.activeSelf);
		Assert.True(hidden.activeSelf);
		Until(() => pc.transform.position.x > 7, KeyCode.W);
		// Uncull activates the props and detaches them from the PhysicsCull parent.
		Assert.True(box.activeSelf);
		Assert.Null(box.transform.parent);
		// Moving one box away from where it stood is enough for the later cull to leave it active
		// while the untouched box is hidden.
		knocked.transform.position = new Vector3(50, 0.5f, 10);
		Until(() => pc.transform.position.x > 11, KeyCode.W);
		Assert.False(box.activeSelf);
		Assert.True(knocked.activeSelf);
	}

	[Fact]
	public void W6_ThePlayerPushesALooseBoxAndAPushTriggerStaggersHim() {
		PC1 pc = Level();
		GameObject box = Make("Box", new Vector3(3, 0.5f, 0)), fixedBox = Make("FixedBox", new Vector3(6, 0.5f, 0));
		foreach (GameObject prop in new[] { box, fixedBox }) {
			prop.AddComponent<Collider>();
			prop.AddComponent<Rigidbody>();
		}
		// The kinematic box must end exactly where it started.
		fixedBox.rigidbody.isKinematic = true;
		var push = Trigger(10, 1.5f).AddComponent<PushPlayerTrigger>();
		// StaggerDir sits at the trigger's own position as its child; on the push it is detached
		// and the trigger destroyed, and the player is driven more than a unit toward +z over 16
		// frames.
		push.StaggerDir = Make("StaggerDir", new Vector3(10, 1.5f, 0)).transform;
		push.StaggerDir.parent = push.transform;
		Frames(2);
		Until(() => pc.transform.position.x > 4, KeyCode.W);
		Assert.True(box.transform.position.x > 3.2f);
		Assert.Equal(0f, box.transform.position.z, 2);
		Until(() => pc.staggering, KeyCode.W);
		Assert.Equal(new Vector3(6, 0.5f, 0), fixedBox.transform.position);
		Assert.True(Heard(pc.sounds[34]));
		Assert.Null(push.StaggerDir.parent);
		float z = pc.transform.position.z;
		Frames(16);
		Assert.False(push);
		Assert.True(pc.transform.position.z > z + 1);
	}

	/// <summary>
	/// Each object gets its own material named after it, so texture and offset changes on one don't
	/// show on another.
	/// </summary>
	static GameObject Rendered(string name) {
		GameObject go = Make(name, Vector3.zero);
		go.AddComponent<Renderer>().material = new Material { name = name };
		return go;
	}

	[Fact]
	public void W7_EffectsScrollSwapGrowAndEndThemselves() {
		Level();
		var wave = Make("Shockwave", Vector3.zero).AddComponent<Grow>();
		var sign = Rendered("Sign");
		var swap = sign.AddComponent<TextureSwap>();
		// With rate 0.25 the sign shows "a" after two frames and "b" by the eighth.
		swap.tex = new[] { new Texture2D { name = "a" }, new Texture2D { name = "b" } };
		swap.rate = 0.25f;
		var flash = Rendered("Flash").AddComponent<AlphaSwap>();
		flash.tex = swap.tex;
		// oneCycle makes the flash remove its AlphaSwap component after one pass, checked after
		// eight frames.
		flash.rate = flash.timer = 0.1f;
		flash.oneCycle = true;
		GameObject water = Rendered("Water"), mist = Rendered("Mist");
		water.AddComponent<UVscroll>();
		mist.AddComponent<AlphaScroll>();
		Rendered("Tile").AddComponent<SetMaterial>();
		Rendered("Glass").AddComponent<RenderSet>().RenderLayer = 3000;
		Rendered("Decal").AddComponent<RenderFalse>();
		Make("Debris", Vector3.zero).AddComponent<Unparent>().transform.parent = sign.transform;
		Make("NavBlock", Vector3.zero).AddComponent<Collider>().gameObject.AddComponent<RemoveNav>().timer = 0.5f;
		Make("Casing", Vector3.zero).AddComponent<Destroy>().timer = 0.5f;
		Make("Prop", Vector3.zero).AddComponent<BecomeTransPhys>();
		GameObject wall = Make("Graffiti", Vector3.zero);
		wall.AddComponent<MeshFilter>();
		MeshCollider oldCollider = wall.AddComponent<MeshCollider>();
		var artist = wall.AddComponent<GrafittiArtist>();
		artist.DesiredPosition = new Vector3(1, 2, 3);
		Frames(2);
		Assert.Equal("a", sign.renderer.material.mainTexture.name);
		float waterBefore = water.renderer.material.offsets["_MainTex"].y, mistBefore = mist.renderer.material.offsets["_AlphaMap"].y;
		Frames(2);
		Assert.Equal(3f, wave.transform.localScale.x, 3);
		// Both scrolls move their offset by 0.05 over two frames, on different texture slots.
		Assert.Equal(waterBefore + 0.05f, water.renderer.material.offsets["_MainTex"].y, 4);
		Assert.Equal(mistBefore + 0.05f, mist.renderer.material.offsets["_AlphaMap"].y, 4);
		// SetMaterial copies the material of the level's LevelGeo object.
		Assert.Equal(GameObject.Find("LevelGeo").renderer.material, GameObject.Find("Tile").renderer.material);
		Assert.Equal(3000, GameObject.Find("Glass").renderer.sharedMaterial.renderQueue);
		Assert.False(GameObject.Find("Decal").renderer.enabled);
		Assert.Null(GameObject.Find("Decal").GetComponent<RenderFalse>());
		Assert.Null(GameObject.Find("Debris").transform.parent);
		// The artist rebuilds the mesh from its vertex list and swaps in a new MeshCollider, which
		// destroys the old one; later additions to the lists show up within a few frames.
		Assert.Equal(new[] { new Vector3(1, 2, 3) }, wall.GetComponent<MeshFilter>().mesh.vertices);
		Assert.False(oldCollider);
		Assert.NotNull(wall.GetComponent<MeshCollider>());
		artist.vertices.Add(Vector3.up);
		Frames(4);
		// The shockwave reaches scale 3 after four frames and is destroyed by the eighth.
		Assert.False(wave);
		Assert.Equal(2, wall.GetComponent<MeshFilter>().mesh.vertices.Length);
		artist.vertices.Add(Vector3.right);
		artist.triangles.AddRange(new[] { 0, 1, 2 });
		Assert.Null(flash.GetComponent<AlphaSwap>());
		Assert.Equal("b", sign.renderer.material.mainTexture.name);
		Frames(4);
		Assert.Equal(new[] { 0, 1, 2 }, wall.GetComponent<MeshFilter>().mesh.triangles);
		// Both 0.5 timers have run out by frame 12: the casing is gone and the nav block has lost
		// its collider.
		Assert.Null(GameObject.Find("Casing"));
		Assert.Null(GameObject.Find("NavBlock").collider);
		Frames(10);
		// BecomeTransPhys has moved the prop to layer 16 by frame 22.
		Assert.Equal(16, GameObject.Find("Prop").layer);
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
		// A trigger at ground height on the player's path; with ChangeRenderOnTeleport it applies
		// the cull volume's swap as it teleports.
		var plane = Trigger(3, 0).AddComponent<KillPlane>();
		plane.Destination = Make("Destination", new Vector3(50, 1.3f, 50)).transform;
		plane.ChangeRenderOnTeleport = true;
		plane.rendscr = cull;
		Frames(12, KeyCode.W);
		Assert.Equal(50f, pc.transform.position.z, 1);
		Assert.False(shown.renderer.enabled);
		Assert.True(hidden.renderer.enabled);

		// A second plane at the destination with Teleport off kills the player instead.
		Trigger(50, 1.3f, 2, 50).AddComponent<KillPlane>().Teleport = false;
		Frames(2);
		Assert.True(pc.dead);
	}
}
