/*
 * Checks the walking characters of scene 4 and ones built on the fly: the Target's tile path
 * planning, patrolling guards, the chaser, turning and static guards, the NavMesh NPC and AI, and
 * thrown items. Walker builds a bare NPC (tag NPC, Animator, half-unit collider) at y 0.5 on a
 * given tile. Item places an object on the floor and records its position as
 * GameManager.itemDestination, so a test that only calls Item still marks where a throw landed.
 * Tiles come from Play.TileAt and private path lists from Play.Field, and several tests end by
 * requiring Engine.errors to stay empty through re-planning.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 11-16: the Target, guards, the chaser, the turning guard, NavMesh NPCs and thrown items
public class WalkerTests
{
	/// <summary>
	/// Looked up on each read, so it always finds the Target of the current scene.
	/// </summary>
	static TargetPathfinding Target { get { return Play.Find<TargetPathfinding>("Target"); } }

	static T Walker<T>(string name, float x, float z) where T : MonoBehaviour, new()
	{
		GameObject go = new GameObject(name);
		go.tag = "NPC";
		go.transform.position = new Vector3(x, 0.5f, z);
		go.AddComponent<Animator>();
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Items lie at floor level, y 0, while walkers stand at y 0.5.
	/// </summary>
	static GameObject Item(float x, float z)
	{
		GameObject item = new GameObject("Item");
		item.transform.position = new Vector3(x, 0, z);
		GameManager.instance.itemDestination = item.transform.position;
		return item;
	}

	[Fact]
	public void TargetPlansMarksAndWalksEachLegOfItsLoop()
	{
		Play.Level();
		// Planning happens on frame 61: after 60 frames tile (0, 3) is unmarked, and one more step
		// marks it yellow as path and gives the goal (3, 3) its fourth material.
		Engine.Run(60);
		Assert.False(Play.TileAt(0, 3).isAPath);
		Engine.Step();
		Tile goal = Play.TileAt(3, 3);
		Assert.True(Play.TileAt(0, 3).isAPath);
		Assert.Equal(Color.yellow, Play.TileAt(0, 3).GetComponent<Renderer>().material.color);
		Assert.Same(goal.materials[3], goal.GetComponent<Renderer>().sharedMaterial);
		// The list ends with (3, 3), the waypoint the Target walks to first.
		Assert.Equal(new List<Vector2> { new Vector2(-3, 3), new Vector2(3, 3) }, Target.targetLocation);

		Assert.True(Play.RunUntil(100, () => Target.transform.position == new Vector3(3, 0.5f, 3)));
		// Walked tiles turn green, and the Target faces +x, 90 degrees, on arrival.
		Assert.Equal(Color.green, Play.TileAt(0, 3).GetComponent<Renderer>().material.color);
		Assert.True(Play.TileAt(0, 3).isWalkedPath);
		Assert.Equal(90f, Target.transform.eulerAngles.y, 3);
		// The next leg goes back
		Assert.True(Play.RunUntil(300, () => Target.transform.position == new Vector3(-3, 0.5f, 3)));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACrateOnTheTargetsRouteMakesItGoAround()
	{
		Play.Level();
		// The crate drops on (0, 3) at frame 65, after the plan through that tile was made; the
		// Target must reach (3, 3) without ever standing on (0, 3).
		Engine.Run(65);
		GameObject.Find("Crate").transform.position = new Vector3(0, 0, 3);
		bool crossed = false;
		Assert.True(Play.RunUntil(200, () =>
		{
			crossed |= Target.transform.position == new Vector3(0, 0.5f, 3);
			return Target.transform.position == new Vector3(3, 0.5f, 3);
		}));
		Assert.False(crossed);
		Assert.True(Play.TileAt(0, 3).containsObstacle);
		Assert.False(GameManager.instance.getCaught);
	}

	[Fact]
	public void NoRouteToTheWaypointGetsThePlayerCaught()
	{
		Play.Level();
		// An unreachable waypoint at (10, 10) gets the player caught by frame 61, and the Target
		// turns Idle on the next step.
		Target.targetLocation[0] = new Vector2(10, 10);
		Engine.Run(61);
		Assert.True(GameManager.instance.getCaught);
		Engine.Step();
		Assert.Equal("Idle", Target.GetComponent<Animator>().state);
	}

	[Fact]
	public void TargetWithOneWaypointPlansLegsEndingWhereItStandsAndReplansWithNoStepsLeft()
	{
		Play.Level();
		Target.targetLocation = new List<Vector2> { new Vector2(3, 3) };
		// generatedPaths is private, so it is read by reflection on each call to get the current
		// list.
		System.Func<List<Tile>> steps = () => Play.Field<List<Tile>>(Target, "generatedPaths");
		Assert.True(Play.RunUntil(200, () => Target.transform.position == new Vector3(3, 0.5f, 3) && steps().Count == 0));
		// No steps left while still moving: a re-plan only redraws the loop
		Target.recalculationNeeded = true;
		Engine.Step();
		Assert.True(Play.TileAt(3, 3).isAPath);
		// The next leg starts and ends on the waypoint
		Assert.True(Play.RunUntil(100, () => steps().Count == 1));
		Assert.True(Play.RunUntil(20, () => steps().Count == 0));
		// An item at (3, 1) as tempTarget, plus a re-plan, sends the Target there.
		Target.tempTarget = Item(3, 1);
		Target.recalculationNeeded = true;
		Assert.True(Play.RunUntil(100, () => Target.transform.position == new Vector3(3, 0.5f, 1)));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void GuardPatrolsAndStopsToLookAtAThrow()
	{
		Play.Level();
		// The guard starts on its second waypoint, (-2, -1).
		NPCPathfinding guard = Walker<NPCPathfinding>("Patrol", -2, -1);
		guard.targetLocation = new List<Vector2> { new Vector2(2, -1), new Vector2(-2, -1) };
		// It stands for 75 frames and leaves within 20 more; its list has rotated so (2, -1) is
		// now second.
		Assert.False(Play.RunUntil(75, () => guard.transform.position.x > -2));
		Assert.True(Play.RunUntil(20, () => guard.transform.position.x > -2));
		Assert.Equal("Walk", guard.GetComponent<Animator>().state);
		Assert.Equal(new Vector2(2, -1), guard.targetLocation[1]);

		Engine.Run(3);
		// A throw lands at (-1, 3) with no tempTarget: the guard halts on a whole x, turns to 0
		// degrees, plays the alert once and holds until objThrown clears 96 to 105 frames later,
		// then goes on to (2, -1).
		GameManager.instance.objThrown = true;
		Item(-1, 3);
		Engine.Step();
		// Halts on the next tile and faces the item, with the alert
		Vector3 stop = guard.transform.position;
		Assert.Equal(Mathf.RoundToInt(stop.x), stop.x);
		Assert.Equal(0f, guard.transform.eulerAngles.y, 1);
		Assert.Equal(1, AudioManager.instance.humanAlert.plays);
		Assert.False(Play.RunUntil(95, () => !GameManager.instance.objThrown));
		Assert.Equal(stop, guard.transform.position);
		Assert.True(Play.RunUntil(10, () => !GameManager.instance.objThrown));
		Assert.True(Play.RunUntil(100, () => guard.transform.position == new Vector3(2, 0.5f, -1)));
	}

	[Fact]
	public void GuardGoesToTheTileOfAnItemItIsSentTo()
	{
		Play.Level();
		NPCPathfinding guard = Walker<NPCPathfinding>("Patrol", -2, -1);
		guard.targetLocation = new List<Vector2> { new Vector2(2, -1) };
		Engine.Run(10);
		GameManager.instance.objThrown = true;
		// The item at (1.6, 0.4) maps to tile (1, 0), so coordinates are floored, not rounded,
		// which would give (2, 0).
		guard.tempTarget = Item(1.6f, 0.4f);
		Assert.True(Play.RunUntil(250, () => guard.transform.position == new Vector3(1, 0.5f, 0)));
	}

	[Fact]
	public void ACrateOnAGuardsRouteMarksTheTileAndTheGuardGoesAround()
	{
		Play.Level();
		NPCPathfinding guard = Walker<NPCPathfinding>("Patrol", -2, -1);
		guard.targetLocation = new List<Vector2> { new Vector2(3, -1) };
		Engine.Run(80);
		// After 80 frames the route passes (1, -1); a crate there marks the tile as an obstacle
		// and the re-plan drops it.
		Tile blocked = Play.TileAt(1, -1);
		Assert.True(blocked.isAPath);
		GameObject.Find("Crate").transform.position = new Vector3(1, 0, -1);
		Engine.Step();
		Assert.True(blocked.containsObstacle);
		Assert.DoesNotContain(blocked, Play.Field<List<Tile>>(guard, "generatedPaths"));
		Assert.True(Play.RunUntil(100, () => guard.transform.position == new Vector3(3, 0.5f, -1)));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChaserTurnsToTheItemThenWalksToItsTile()
	{
		Play.Level();
		ChaserClass chaser = Walker<ChaserClass>("Chaser", -2, -2);
		Engine.Step();
		// In one step the chaser turns toward the item's exact position without moving: dx = 1.7 -
		// (-2) = 3.7 and dz = -0.3 - (-2) = 1.7 give a heading of atan(3.7 / 1.7).
		chaser.tempTarget = Item(1.7f, -0.3f);
		Engine.Step();
		Assert.Equal(Mathf.Atan(3.7f / 1.7f) * Mathf.Rad2Deg, chaser.transform.eulerAngles.y, 2);
		Assert.Equal(new Vector3(-2, 0.5f, -2), chaser.transform.position);
		// It then walks to the floored tile (1, -1), not the (1, 0) that truncating -0.3 would
		// give, and turns Idle the step after arriving.
		Assert.True(Play.RunUntil(100, () => chaser.transform.position == new Vector3(1, 0.5f, -1)));
		Engine.Step();
		Assert.Equal("Idle", chaser.GetComponent<Animator>().state);
	}

	[Fact]
	public void WalkersSentToTheirOwnTileStayAndNoWayLeavesTheChaserIdle()
	{
		Play.Level();
		NPCPathfinding guard = Walker<NPCPathfinding>("Patrol", -2, -1);
		// The guard's only waypoint is its own tile, and the chaser's item at (-1.6, -1.6) floors
		// to (-2, -2), its own tile, so both must stay put without errors.
		guard.targetLocation = new List<Vector2> { new Vector2(-2, -1) };
		ChaserClass chaser = Walker<ChaserClass>("Chaser", -2, -2);
		Engine.Step();
		chaser.tempTarget = Item(-1.6f, -1.6f);
		Engine.Run(100);
		Assert.Equal(new Vector3(-2, 0.5f, -1), guard.transform.position);
		Assert.Equal(new Vector3(-2, 0.5f, -2), chaser.transform.position);
		Assert.Empty(Engine.errors);

		// A chaser with no route to (20, 20) gets the player caught and turns Idle.
		ChaserClass lost = Walker<ChaserClass>("Lost", 3, -3);
		Engine.Step();
		lost.tempTarget = Item(20, 20);
		Engine.Run(5);
		Assert.True(GameManager.instance.getCaught);
		Assert.Equal("Idle", lost.GetComponent<Animator>().state);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Records the lowest and highest local FOV yaw over the frames and every animation state seen;
	/// low starts at 360 and high at 0 so the first reading replaces both.
	/// </summary>
	static void Sweep(Turning guard, int frames, out float low, out float high, HashSet<string> played)
	{
		low = 360;
		high = 0;
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
			float y = guard.FOV.transform.localEulerAngles.y;
			low = Mathf.Min(low, y);
			high = Mathf.Max(high, y);
			played.Add(guard.GetComponent<Animator>().state);
		}
	}

	[Fact]
	public void TurningGuardsSweepBetweenTheirAnglesEitherWay()
	{
		Play.Level();
		Turning left = Play.Find<Turning>("Guard");
		// A hand-built mirror guard sweeping right between 225 and 315, starting at 270.
		Turning right = Walker<Turning>("RightGuard", 3, 3);
		right.turnLeft = false;
		right.FOV = new GameObject("FOV");
		right.FOV.transform.SetParent(right.transform, false);
		right.FOV.transform.localEulerAngles = new Vector3(0, 270, 0);
		right.firstAngle = 315;
		right.secondAngle = 225;
		right.turnSpeed = 30;
		right.firstAnimation = "LookLeft";
		right.secondAnimation = "LookRight";
		float low, high;
		HashSet<string> played = new HashSet<string>();

		// The scene guard's first 150 frames reach down to 90, and the next 700 cover the full 45
		// to 135 sweep with both look animations.
		Sweep(left, 150, out low, out high, played);
		Assert.Equal(90f, low, 2);
		Sweep(left, 700, out low, out high, played);
		Assert.Equal(45f, low, 2);
		Assert.Equal(135f, high, 2);
		Assert.Contains("LookLeft", played);
		Assert.Contains("LookRight", played);
		// The right-turning guard covers 225 to 315.
		Sweep(right, 400, out low, out high, played);
		Assert.Equal(225f, low, 2);
		Assert.Equal(315f, high, 2);
	}

	[Fact]
	public void StaticGuardLooksAheadAndAnyGuardTurnsToAThrowForThreeSeconds()
	{
		Play.Level();
		// A static guard whose FOV starts at 40 degrees faces straight ahead, 0, with its static
		// animation after one step.
		Turning still = Walker<Turning>("StaticGuard", 3, 3);
		still.isStatic = true;
		still.staticAnimation = "Stand";
		still.FOV = new GameObject("FOV");
		still.FOV.transform.SetParent(still.transform, false);
		still.FOV.transform.localEulerAngles = new Vector3(0, 40, 0);
		Engine.Step();
		Assert.Equal("Stand", still.GetComponent<Animator>().state);
		Assert.Equal(0f, still.FOV.transform.localEulerAngles.y, 3);

		// A throw at (3, 6) holds objThrown for more than 140 but at most 160 frames; afterwards
		// the static guard's FOV is back near 0 and the scene guard's FOV faces along (6, 0, 9).
		GameManager.instance.objThrown = true;
		Item(3, 6);
		Assert.False(Play.RunUntil(140, () => !GameManager.instance.objThrown));
		Assert.True(Play.RunUntil(20, () => !GameManager.instance.objThrown));
		Assert.InRange(still.FOV.transform.eulerAngles.y, 0.0f, 3.0f);
		Turning turning = Play.Find<Turning>("Guard");
		Assert.InRange(Quaternion.Dot(turning.FOV.transform.rotation, Quaternion.LookRotation(new Vector3(6, 0, 9))), 0.99f, 1f);
		// The next throw holds as long, whichever guard ended the last one
		GameManager.instance.objThrown = true;
		Assert.False(Play.RunUntil(140, () => !GameManager.instance.objThrown));
	}

	[Fact]
	public void NavMeshNpcWalksOutAndBackThenToAnItemWhichItRemoves()
	{
		Play.Level();
		// The introduction stays on so the NPC walks only its intro leg, and its states are read
		// from the separate MaleNpc animator.
		GameManager.instance.introduction = true;
		Animator anim = new GameObject("MaleNpc").AddComponent<Animator>();
		NPCMovement npc = Walker<NPCMovement>("Npc", -2, 0);
		npc.gameObject.AddComponent<Rigidbody>();
		npc.gameObject.AddComponent<NavMeshAgent>().speed = 5;
		npc.gameObject.AddComponent<PathUtils>();
		npc.targetPoint1 = new Vector3(2, 0.5f, 0);
		npc.targetGO = new GameObject("Cookie");
		npc.targetGO.transform.position = new Vector3(-2, 0.5f, 3);
		npc.targetGO.AddComponent<BoxCollider>();

		// It starts walking 396 to 405 frames in, draws a two-point line ending at targetPoint1,
		// arrives within 60 frames and turns Idle.
		Assert.False(Play.RunUntil(395, () => anim.state == "Walk"));
		Assert.True(Play.RunUntil(10, () => anim.state == "Walk"));
		Engine.Step();
		LineRenderer line = npc.GetComponent<LineRenderer>();
		Assert.Equal(2, line.positionCount);
		Assert.Equal(npc.targetPoint1, line.GetPosition(1));
		Assert.True(Play.RunUntil(60, () => npc.transform.position == npc.targetPoint1));
		Assert.True(Play.RunUntil(2, () => anim.state == "Idle"));

		// With the introduction over, it walks back to its start, turns Idle, then walks again.
		GameManager.instance.introduction = false;
		Assert.True(Play.RunUntil(300, () => npc.transform.position == new Vector3(-2, 0.5f, 0)));
		Assert.True(Play.RunUntil(10, () => anim.state == "Idle"));
		Assert.True(Play.RunUntil(300, () => anim.state == "Walk"));
		// nextTargetToGo 3 with tempObjTarget on the cookie sends it there, and the cookie is
		// destroyed 196 to 205 frames after it turns Idle.
		npc.nextTargetToGo = 3;
		npc.tempObjTarget = npc.targetGO.transform.position;
		Assert.True(Play.RunUntil(200, () => anim.state == "Idle"));
		GameObject cookie = npc.targetGO;
		Assert.False(Play.RunUntil(195, () => !cookie));
		Assert.True(Play.RunUntil(10, () => !cookie));
	}

	[Fact]
	public void AiWalksItsThreePointsThenHomeWhereThePlayerIsCaught()
	{
		Play.Level();
		GameManager.instance.introduction = true;
		new GameObject("MFatNpc").AddComponent<Animator>();
		AIMovement ai = Walker<AIMovement>("FatNpc", 17, 1);
		ai.gameObject.AddComponent<NavMeshAgent>().speed = 20;
		List<Vector3> visited = new List<Vector3>();
		// The last point is the AI's start, (17, 0.5, 1); it only counts after the tour because
		// recording begins once the AI stands on the first point.
		Vector3[] points = { new Vector3(8, 0.5f, 1), new Vector3(-6.5f, 0.5f, 16), new Vector3(0, 0.5f, -7), new Vector3(17, 0.5f, 1) };
		Assert.True(Play.RunUntil(500, () => ai.transform.position == points[0]));
		GameManager.instance.introduction = false;
		Assert.True(Play.RunUntil(2000, () =>
		{
			foreach (Vector3 p in points)
				if (ai.transform.position == p && !visited.Contains(p))
					visited.Add(p);
			return GameManager.instance.getCaught;
		}));
		// Each point is recorded on first arrival, so this order proves the tour ran 1, 2, 3 and
		// then home, where getCaught is set.
		Assert.Equal(points, visited.ToArray());
	}

	[Fact]
	public void NavMeshNpcsArriveWithinTheirAgentsStoppingDistance()
	{
		Play.Level();
		GameManager.instance.introduction = true;
		Animator anim = new GameObject("MaleNpc").AddComponent<Animator>();
		new GameObject("MFatNpc").AddComponent<Animator>();
		NPCMovement npc = Walker<NPCMovement>("Npc", -2, 0);
		NavMeshAgent agent = npc.gameObject.AddComponent<NavMeshAgent>();
		agent.speed = 5;
		// With stopping distance 0.5, the NPC halts at x = 2 - 0.5 = 1.5 and the AI at 17 - 0.5 =
		// 16.5 on its way home.
		agent.stoppingDistance = 0.5f;
		npc.targetPoint1 = new Vector3(2, 0.5f, 0);
		AIMovement ai = Walker<AIMovement>("FatNpc", 17, 1);
		agent = ai.gameObject.AddComponent<NavMeshAgent>();
		agent.speed = 20;
		agent.stoppingDistance = 0.5f;

		Assert.True(Play.RunUntil(410, () => anim.state == "Walk"));
		Assert.True(Play.RunUntil(100, () => anim.state == "Idle"));
		Assert.Equal(1.5f, npc.transform.position.x, 2);
		GameManager.instance.introduction = false;
		Assert.True(Play.RunUntil(2000, () => GameManager.instance.getCaught));
		Assert.Equal(16.5f, ai.transform.position.x, 1);
	}

	[Fact]
	public void ThrownItemFollowsItsPathAlertsAllAndGoesTenSecondsLater()
	{
		Play.Level();
		// The rock moves one path point per step, reaching the last of the four on the third step,
		// and only then sets allNPCAlert.
		List<Vector3> path = new List<Vector3> { new Vector3(0, 1, 0), new Vector3(1, 2, 0), new Vector3(2, 1.5f, 0), new Vector3(3, 0, 0) };
		GameManager.instance.itemPath = path;
		GameObject rock = new GameObject("Rock");
		rock.transform.position = path[0];
		rock.AddComponent<ThrowableItemClass>();
		for (int i = 1; i < path.Count; i++)
		{
			Assert.False(GameManager.instance.allNPCAlert);
			Engine.Step();
			Assert.Equal(path[i], rock.transform.position);
		}
		Assert.True(GameManager.instance.allNPCAlert);
		// The rock is destroyed 496 to 505 frames after landing.
		Assert.False(Play.RunUntil(495, () => !rock));
		Assert.True(Play.RunUntil(10, () => !rock));
	}
}
