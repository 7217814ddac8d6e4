using System.Collections.Generic;
using UnityEngine;

// The world objects that the level scenes hold: doors and vents, elevators, firewalls.
public static partial class Scenes {
	// A door: the door object (its mainDoor) with a Door that moves the panel, and the panel, the part that the player
	// uses, with its own Door. The panel is solid, with a trigger that reopens a closing door on whoever it touches.
	// A locked door opens with keys[lockType]; a one-sided one from the side that a DoorSide trigger marks.
	public static Door Door(GameObject go, int lockType = 0, bool oneSide = false) {
		GameObject panel = Node("door", go.transform, new Vector3(0, 1.5f, 0));
		Box(panel, new Vector3(0.2f, 3, 2));
		panel.AddComponent<Collider>().isTrigger = true;
		panel.AddComponent<Renderer>().material = new Material { name = "Door" };
		go.AddComponent<Renderer>().material = new Material { name = "DoorFrame" };
		foreach (GameObject part in new[] { go, panel }) {
			var door = part.AddComponent<Door>();
			door.mainDoor = go;
			door.door = panel.transform;
			door.isLocked = door.wasLocked = lockType != 0;
			door.lockType = lockType;
			door.oneSide = oneSide;
			Fill(door);
		}
		return go.GetComponent<Door>();
	}

	// The trigger on a one-sided door's open side (DoorTrigger), at this place beside the door.
	public static DoorTrigger DoorSide(Door door, Vector3 local) {
		GameObject side = Node("DoorSide", door.transform, local);
		Box(side, new Vector3(3, 3, 3), true);
		return side.AddComponent<DoorTrigger>();
	}

	// A vent: "Vent Cover" with its frame (the Door that the player uses; a trigger, so a closing cover reopens on
	// whoever is in it), the cover ("vent") that the Door raises, and the broken cover's pieces ("ventCoverBroken"),
	// hidden until the vent is broken. A ceiling vent breaks when used.
	public static Door Vent(Vector3 position, bool ceiling = false) {
		GameObject root = Node("Vent Cover", null, position);
		GameObject frame = Node("frame", root.transform);
		Box(frame, new Vector3(0.2f, 1.2f, 1.2f), true);
		GameObject cover = Node("vent", root.transform);
		cover.AddComponent<Renderer>().material = new Material { name = "VentCover" };
		GameObject broken = Node("ventCoverBroken", root.transform);
		for (int i = 0; i < 2; i++) {
			GameObject piece = Node("piece" + i, broken.transform, new Vector3(0, 0.3f - 0.6f * i, 0));
			Box(piece, new Vector3(0.1f, 0.5f, 1));
			piece.AddComponent<Renderer>().enabled = false;
			piece.AddComponent<Rigidbody>().isKinematic = true;
		}
		var door = frame.AddComponent<Door>();
		door.mainDoor = frame;
		door.door = cover.transform;
		door.parts = 1;
		door.max = 1.2f;
		door.CeilingVent = ceiling;
		Fill(door);
		return door;
	}

	// A trigger in a vent: VentCloseTrigger closes the vent behind the player, VentSoundTrigger starts or ends the
	// crawling steps.
	public static GameObject VentTrigger(Vector3 position, Door vent, bool startSound) {
		GameObject go = Node(vent != null ? "VentCloseTrigger" : "VentSoundTrigger", null, position);
		Box(go, new Vector3(1, 3, 3), true);
		if (vent != null) go.AddComponent<VentCloseTrigger>().doorscr = vent;
		else go.AddComponent<VentSoundTrigger>().StartSound = startSound;
		return go;
	}

	// An elevator: its animated doors (anim: StayClosed, Open, StayOpen, Close), the doors that the player uses
	// (Elevator) and the trigger inside (Elevator, isTheTrigger) that closes them behind the player and ends the level.
	public static Elevator Elevator(Vector3 position) {
		GameObject root = Node("Elevator", null, position);
		var anim = root.AddComponent<Animation>();
		anim.GetClip("Open").length = anim.GetClip("Close").length = 1.5f;
		GameObject doors = Node("ElevatorDoors", root.transform, new Vector3(0, 1.5f, 0));
		Box(doors, new Vector3(0.2f, 3, 2));
		GameObject inside = Node("ElevatorTrigger", root.transform, new Vector3(1.5f, 1.5f, 0));
		Box(inside, new Vector3(2, 3, 2), true);
		foreach (GameObject part in new[] { doors, inside }) {
			var elevator = part.AddComponent<Elevator>();
			elevator.anim = root;
			elevator.isTheTrigger = part == inside;
			Fill(elevator);
		}
		return doors.GetComponent<Elevator>();
	}

	// A firewall across the way of a player coming along +X: the barrier (solid, with the renderer that turns to
	// GrantedMat), the trigger before it that checks the player's clearance (FireWall), the flashing wall (AlphaSwap),
	// its hum (LoopSound) and the way back a denied player staggers (StaggerDir).
	public static FireWall Firewall(Vector3 position, int clearance) {
		GameObject root = Node("Firewall", null, position);
		root.transform.localScale = new Vector3(0.2f, 3, 4);
		root.AddComponent<MeshCollider>();
		root.AddComponent<Renderer>().material = new Material { name = "Firewall" };
		GameObject check = Node("FirewallCheck", root.transform);
		check.transform.localScale = new Vector3(10, 1, 1);
		check.AddComponent<Collider>().isTrigger = true;
		var wall = check.AddComponent<FireWall>();
		wall.clearanceLevel = clearance;
		wall.wall = Node("FirewallWall", root.transform);
		wall.wall.AddComponent<Renderer>().material = new Material { name = "FirewallWall" };
		var swap = wall.wall.AddComponent<AlphaSwap>();
		swap.tex = new Texture2D[4];
		for (int i = 0; i < 4; i++) swap.tex[i] = new Texture2D { name = "Firewall" + i };
		swap.rate = swap.timer = 0.1f;
		wall.Sound = Sound("FirewallSound");
		wall.LoopSound = Node("LoopSound", root.transform);
		wall.LoopSound.AddComponent<AudioSource>().loop = true;
		wall.StaggerDir = Node("StaggerDir", root.transform).transform;
		wall.StaggerDir.rotation = Quaternion.Euler(0, -90, 0);
		Fill(wall, new Dictionary<string, int> { { "clips", 2 } });
		return wall;
	}

	// The trigger that opens a firewall without the clearance check.
	public static FirewallUnlock FirewallUnlock(FireWall wall, Vector3 position) {
		GameObject go = Node("FirewallUnlock", null, position);
		Box(go, new Vector3(2, 3, 2), true);
		var unlock = go.AddComponent<FirewallUnlock>();
		unlock.wallscr = wall;
		return unlock;
	}
}
