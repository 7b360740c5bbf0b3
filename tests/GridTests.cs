/*
 * Each test builds the level with Play.Level, advances it with Engine.Step and Engine.Run while
 * keys and axes are set through Input and Play.Hold, and then checks the result. The checks cover
 * the floor grid's tiles, the player's walking and turning, and pushing, pulling and snapping the
 * crate. Box puts a tagged cube with a 0.5 box collider on a given cell at height 0.5, so a test
 * can occupy or clear a tile.
 */
using UnityEngine;
using Xunit;

// Jobs 8-10: the floor grid, walking, pushing and pulling crates
public class GridTests
{
	static Transform Player { get { return Movement.instance.transform; } }
	static GameObject Crate { get { return GameObject.Find("Crate"); } }

	static GameObject Box(string name, string tag, float x, float z)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(x, 0.5f, z);
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		return go;
	}

	[Fact]
	public void FloorHasATilePerCellButUnderStaticObjectsAndMarksWhatStandsOnIt()
	{
		Play.Level();
		FloorManager floor = FloorManager.instance;
		// A 9 by 9 grid of cells, -4 to 4 on each axis, less the cell at (2, -2) that the next
		// line finds without a tile.
		Assert.Equal(9 * 9 - 1, floor.allTiles.Count);
		Assert.Null(Play.TileAt(2, -2));
		Tile corner = Play.TileAt(-4, 4);
		Assert.Same(floor.transform, corner.transform.parent);
		Assert.Equal(new Vector3(-4, -0.1f, 4), corner.transform.position);

		Assert.True(Play.TileAt(0, 1).containsObstacle);      // the crate
		Assert.True(Play.TileAt(-3, -3).containsObstacle);    // the turning guard (NPC)
		GameObject walker = Box("Walker", "Target", 1, 1);
		// Each placement or move of a box is followed by Engine.Step before the tile is read, so
		// the floor has a frame to mark or clear it.
		Engine.Step();
		Assert.True(Play.TileAt(1, 1).containsObstacle);
		walker.transform.position = new Vector3(3, 0.5f, 1);
		Engine.Step();
		Assert.False(Play.TileAt(1, 1).containsObstacle);

		Tile doomed = Play.TileAt(-1, -3);
		Box("Hole", "Destroyer", -1, -3);
		Engine.Step();
		Assert.DoesNotContain(doomed, floor.allTiles);
		// Assert.False uses the object's bool conversion, which is false once it is destroyed, so
		// this checks that the tile itself is gone and not only dropped from the list.
		Assert.False(doomed);

		Assert.Equal(5, floor.calculateHeuristicDist(new Vector2(0, 0), new Vector2(2.5f, -3)));
	}

	[Fact]
	public void KeysWalkThePlayerAndItsAnimation()
	{
		Play.Level();
		Animator anim = Player.GetComponent<Animator>();
		Play.Hold(10, KeyCode.D);
		Assert.True(Player.position.x < -0.1f);
		// The third argument rounds both sides to 3 decimal places before comparing, since angles
		// read back from a quaternion carry float error.
		Assert.Equal(270f, Player.eulerAngles.y, 3);
		Input.SetKey(KeyCode.W, true);
		Engine.Run(5);
		Assert.Equal("Walk", anim.state);
		Input.SetKey(KeyCode.W, false);
		Engine.Step();
		Assert.Equal("Idle", anim.state);
		// With these keys D walks toward negative x and W toward negative z, as the position
		// checks show.
		Assert.True(Player.position.z < -1.1f);

		Vector3 before = Player.position;
		Play.Hold(10, KeyCode.W, KeyCode.A);
		// W and A held together face 135 degrees and move the player up x and down z.
		Assert.Equal(135f, Player.eulerAngles.y, 3);
		Assert.True(Player.position.x > before.x && Player.position.z < before.z);

		before = Player.position;
		// The pause flag and the introduction flag are each set on their own, and each must leave
		// the player at the same position.
		GameManager.instance.isPaused = true;
		Play.Hold(10, KeyCode.A);
		Assert.Equal(before, Player.position);
		GameManager.instance.isPaused = false;
		GameManager.instance.introduction = true;
		Play.Hold(10, KeyCode.A);
		Assert.Equal(before, Player.position);
	}

	[Fact]
	public void SecondControlTypeRemapsTheKeysAndTheJoystickSwitchesToAxes()
	{
		Play.Level();
		GlobalManager.instance.controlType = 2;
		Play.Hold(10, KeyCode.W);     // W now walks as A did
		Assert.Equal(90f, Player.eulerAngles.y, 3);
		Assert.True(Player.position.x > 0.1f);

		// JoystickButton0 turns joystick mode on and E turns it off again; in between, the
		// Horizontal axis at -1 faces the player 45 degrees and moves it up both x and z.
		Play.Hold(1, KeyCode.JoystickButton0);
		Assert.True(Movement.instance.joystickMode);
		Vector3 before = Player.position;
		Input.SetAxis("Horizontal", -1);
		Engine.Run(10);
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(45f, Player.eulerAngles.y, 3);
		Assert.True(Player.position.x > before.x && Player.position.z > before.z);
		Play.Hold(1, KeyCode.E);
		Assert.False(Movement.instance.joystickMode);
	}

	[Fact]
	public void WalkingIntoACratePushesItATileAndSpaceHeldPullsIt()
	{
		Play.Level();
		Obstacle crate = Crate.GetComponent<Obstacle>();
		AudioSource push = AudioManager.instance.push;
		Input.SetKey(KeyCode.S, true);
		// Sixteen frames of S reach the crate at (0, 0, 1): by then it is the item to move, wears
		// its second material, the player plays Push and the push sound has played once.
		Engine.Run(16);
		Assert.Same(Crate, GameManager.instance.itemToMove);
		Assert.True(GameManager.instance.firstPush);
		Assert.Same(crate.itemMaterial[1], crate.GetComponent<Renderer>().sharedMaterial);
		Assert.Equal("Push", Player.GetComponent<Animator>().state);
		Assert.Equal(1, push.plays);
		Engine.Run(6);
		Input.SetKey(KeyCode.S, false);
		Engine.Step();
		// Let go mid-push: the crate snaps onto the tile it was going to
		Assert.Equal(new Vector3(0, 0, 2), Crate.transform.position);
		// One more step is needed before the tile flags follow the crate from (0, 1) to (0, 2).
		Engine.Step();
		Assert.True(Play.TileAt(0, 2).containsObstacle);
		Assert.False(Play.TileAt(0, 1).containsObstacle);

		float playerZ = Player.position.z;
		Input.SetKey(KeyCode.Space, true);
		Input.SetKey(KeyCode.W, true);
		Engine.Run(12);
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.Space, false);
		Engine.Step();
		Assert.Equal(new Vector3(0, 0, 1), Crate.transform.position);
		// Holding Space while walking away pulls the crate back one tile, and the player moves one
		// unit with it, checked to one decimal place.
		Assert.Equal(playerZ - 1, Player.position.z, 1);

		// Walking off sideways lets go of the crate, moving from the first frame
		float playerX = Player.position.x;
		Play.Hold(1, KeyCode.D);
		Assert.True(Player.position.x < playerX);
		Play.Hold(20, KeyCode.D);
		Assert.Null(GameManager.instance.itemToMove);
		Engine.Step();
		// The crate gets its first material back one step after it is let go.
		Assert.Same(crate.itemMaterial[0], crate.GetComponent<Renderer>().sharedMaterial);
	}

	[Fact]
	public void APushOntoAnOccupiedTileIsBlockedAndALooseCrateSnapsToTheNearestTile()
	{
		Play.Level();
		Box("Guard", "NPC", 0, 2);
		Play.Hold(40, KeyCode.S);
		// The box tagged NPC on (0, 2) fills the tile the push would go to, so forty frames of S
		// leave the crate where it was.
		Assert.Equal(new Vector3(0, 0, 1), Crate.transform.position);

		Crate.transform.position = new Vector3(1.3f, 0, 2.6f);
		GameManager.instance.itemToMove = Crate;
		Movement.instance.SnapObject();
		// Snapping moves (1.3, 0, 2.6) to the nearest tile, (1, 0, 3).
		Assert.Equal(new Vector3(1, 0, 3), Crate.transform.position);
	}
}
