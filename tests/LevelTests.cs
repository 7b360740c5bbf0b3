/*
 * Plays whole levels through the Play helpers and checks what the player sees: the abduction once
 * the Target enters the zone, the end point, Q cycling the zone, the tutorial and level dialogs,
 * camera zoom, the rig that follows the player, and the HUD panels, item bar and Target indicator.
 * Each test starts a fresh engine with Play.Level or Play.Load, so no state carries between tests.
 * Play.Level also ends the introduction and turns the dialog panel off, so input reaches the
 * player at once. Timing is pinned with pairs of RunUntil calls, the first expected to fail and
 * the next to succeed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 17-20: abduction, dialogs, the camera and the HUD
public class LevelTests
{
	/// <summary>
	/// Looked up again on every read, so each use sees the rig of the scene loaded last.
	/// </summary>
	static Transform Rig { get { return GameObject.Find("CameraRig").transform; } }
	static string Text { get { return Play.Find<Text>("DialogText").text; } }
	/// <summary>
	/// Row n holds the dialog of build index n + 2: scene 2 reads row 0, scene 3 row 1 and scene 4
	/// row 2.
	/// </summary>
	static string[][] Lines { get { return Object.FindObjectOfType<DialogPanelClass>().dialog; } }

	[Fact]
	public void TargetWalkingIntoTheZoneIsAbducted()
	{
		Play.Level();
		GameObject target = GameObject.Find("Target");
		// (4, 0) is one of the zone's abduction points, as the Q test shows, so walking there
		// triggers the abduction within 200 frames.
		target.GetComponent<TargetPathfinding>().targetLocation = new List<Vector2> { new Vector2(4, 0), new Vector2(-3, 3) };
		Assert.True(Play.RunUntil(200, () => GameManager.instance.victorious));
		Assert.Equal(1, AudioManager.instance.abducted.plays);
		Assert.False(target.transform.FindChild("FOV2D").gameObject.activeSelf);
		GameObject effect = GameObject.Find("AbductionEffect(Clone)");
		// The effect is expected to climb 2 units in 10 frames, from -29.8 to -27.8, which is 0.2
		// per frame.
		Assert.Equal(-29.8f, effect.transform.position.y, 3);
		Engine.Run(10);
		Assert.Equal(-27.8f, effect.transform.position.y, 3);
		Assert.False(GameObject.Find("AbductionZone").GetComponent<Collider>().enabled);
		// Once abducted, the Target is lifted above y = 1 but keeps the x and z of the point where
		// it was taken.
		Assert.True(target.transform.position.y > 1);
		Assert.Equal(new Vector2(4, 0), new Vector2(target.transform.position.x, target.transform.position.z));
		Assert.Equal("Abducted", target.GetComponent<Animator>().state);
	}

	[Fact]
	public void PlayerReachingAnEndPointWins()
	{
		Play.Level();
		// The end point is built by hand at (-3, 0.5, -1), with a trigger collider and the player
		// assigned to it.
		EndPointClass end = new GameObject("EndPoint").AddComponent<EndPointClass>();
		end.transform.position = new Vector3(-3, 0.5f, -1);
		end.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		end.player = Movement.instance.gameObject;
		// Fifteen frames of D plus the release step must leave the player short of the end point,
		// and twenty more must reach it.
		Play.Hold(15, KeyCode.D);
		Assert.False(GameManager.instance.victorious);
		Play.Hold(20, KeyCode.D);
		Assert.True(GameManager.instance.victorious);
	}

	[Fact]
	public void QMovesTheZoneToTheNextAbductionPointAndWraps()
	{
		Play.Level();
		Transform zone = GameObject.Find("AbductionZone").transform;
		// Q and joystick button 5 both advance the zone, and the second press brings it back to
		// (4, 0.5, 0), the point the list wraps to.
		Play.Hold(1, KeyCode.Q);
		Assert.Equal(new Vector3(3, 0.5f, 3), zone.position);
		Play.Hold(1, KeyCode.JoystickButton5);
		Assert.Equal(new Vector3(4, 0.5f, 0), zone.position);
	}

	[Fact]
	public void FirstTutorialDialogWaitsForAStepThenRunsOnWithE()
	{
		// Loaded without Play.Level, so the introduction and dialog run; one step shows the first
		// line and plays the dialog sound once.
		Play.Load(2);
		Engine.Step();
		Assert.Equal(Lines[0][0], Text);
		Assert.Equal(1, AudioManager.instance.dialog.plays);
		// E alone does not leave the first line, but W does, so this line waits for the player to
		// move.
		Play.Hold(1, KeyCode.E);
		Assert.Equal(Lines[0][0], Text);
		Play.Hold(1, KeyCode.W);
		Assert.Equal(Lines[0][1], Text);
		// The third line must not show within 95 frames of the W press but must within 10 more, so
		// it arrives on its own between frames 96 and 105.
		Assert.False(Play.RunUntil(95, () => Text == Lines[0][2]));
		Assert.True(Play.RunUntil(10, () => Text == Lines[0][2]));
		// introPos follows the dialog: (8, -10) on the third line, (-3, -5) on the fifth, and (4,
		// 6) after the next E.
		Assert.Equal(new Vector2(8, -10), GameManager.instance.introPos);
		Play.Hold(1, KeyCode.E);
		Play.Hold(1, KeyCode.E);
		Assert.Equal(Lines[0][4], Text);
		Assert.Equal(new Vector2(-3, -5), GameManager.instance.introPos);
		Play.Hold(1, KeyCode.E);
		Assert.Equal(new Vector2(4, 6), GameManager.instance.introPos);
		Assert.True(GameManager.instance.introduction);
		// The introduction ends on its own within 55 frames of the last E, and the dialog panel
		// animates out.
		Assert.True(Play.RunUntil(55, () => !GameManager.instance.introduction));
		Assert.False(GameManager.instance.inDialog);
		Assert.Equal("DialogPanelOut", Play.Find<Animator>("DialogPanel").state);
	}

	[Fact]
	public void SecondTutorialShowsThePushHintOnTheFirstPush()
	{
		// The same flow runs for the second tutorial, whose lines come from Lines[1].
		Play.Load(3);
		Engine.Step();
		Assert.Equal(new Vector2(2, -5), GameManager.instance.introPos);
		Play.Hold(1, KeyCode.E);
		Assert.Equal(new Vector2(1, 6), GameManager.instance.introPos);
		Play.Hold(1, KeyCode.E);
		Play.Hold(1, KeyCode.E);
		Assert.True(Play.RunUntil(55, () => !GameManager.instance.introduction));
		Assert.Equal(Lines[1][2], Text);

		// Holding S pushes, and the first push is expected to swap in the fourth line, the push
		// hint, within 30 frames.
		Input.SetKey(KeyCode.S, true);
		Assert.True(Play.RunUntil(30, () => Text == Lines[1][3]));
		Input.SetKey(KeyCode.S, false);
		Animator panel = Play.Find<Animator>("DialogPanel");
		Assert.Equal("DialogPanelIn", panel.state);
		// The hint panel stays in for more than 340 frames and must leave within 20 more.
		Assert.False(Play.RunUntil(340, () => panel.state == "DialogPanelOut"));
		Assert.True(Play.RunUntil(20, () => panel.state == "DialogPanelOut"));
	}

	[Fact]
	public void OtherLevelsDialogsRunToTheirEndWithE()
	{
		// Build indices and the introPos expected after each one's closing E, paired by position.
		int[] levels = { 4, 5, 6, 7, 8, 9, 10, 11 };
		Vector2[] ends = { new Vector2(4, -9), new Vector2(-4, -2), new Vector2(-7, -10), new Vector2(-2, 1),
			new Vector2(2, 3), new Vector2(8, -1), new Vector2(1, -11), new Vector2(-12, -2) };
		for (int i = 0; i < levels.Length; i++)
		{
			Play.Load(levels[i]);
			Engine.Step();
			string[] lines = Lines[levels[i] - 2];
			Assert.Equal(lines[0], Text);
			// For scene 7 the loop stops one line short, so its last line is not checked and the
			// closing E comes one press earlier.
			for (int n = 1; n < lines.Length - (levels[i] == 7 ? 1 : 0); n++)
			{
				Play.Hold(1, KeyCode.E);
				Assert.Equal(lines[n], Text);
			}
			Play.Hold(1, KeyCode.E);
			Assert.Equal(ends[i], GameManager.instance.introPos);
			Assert.True(Play.RunUntil(55, () => !GameManager.instance.introduction));
		}
	}

	[Fact]
	public void WheelAndTriggersZoomWithinTwoToSeven()
	{
		Play.Level();
		Camera cam = Camera.main;
		// At +0.1 on the wheel, one step takes the orthographic size to 4.7, and 20 more frames
		// hold it at the floor of 2.
		Input.SetAxis("Mouse ScrollWheel", 0.1f);
		Engine.Step();
		Assert.Equal(4.7f, cam.orthographicSize, 4);
		Engine.Run(20);
		Assert.Equal(2f, cam.orthographicSize);
		Input.SetAxis("Mouse ScrollWheel", 0);
		// Triggers2 at -1 zooms the other way: 2 becomes 2.1 after one step, and at 0.1 per step
		// the 4.9 left to the cap of 7 takes 49 steps, well inside 100.
		Input.SetAxis("Triggers2", -1f);
		Engine.Step();
		Assert.Equal(2.1f, cam.orthographicSize, 4);
		Engine.Run(100);
		Assert.Equal(7f, cam.orthographicSize);
	}

	[Fact]
	public void IntroductionTakesTheRigToEachPlaceTheDialogNames()
	{
		// Without Play.Level the introduction drives the rig: it holds at (0, 0.5, -1) for 50
		// frames, then reaches (0, 0.5, 0), and E sends it on to (2, 0.5, 0).
		Play.Load(4);
		Assert.False(Play.RunUntil(50, () => Rig.position != new Vector3(0, 0.5f, -1)));
		Assert.True(Play.RunUntil(400, () => Vector3.Distance(Rig.position, new Vector3(0, 0.5f, 0)) < 0.01f));
		Play.Hold(1, KeyCode.E);
		Assert.True(Play.RunUntil(400, () => Vector3.Distance(Rig.position, new Vector3(2, 0.5f, 0)) < 0.01f));
	}

	[Fact]
	public void RigFollowsThePlayerUnlessALevelCornerIsInView()
	{
		Play.Level();
		// After 100 frames to settle and 40 frames of D, the rig is left of x = -1; 100 idle
		// frames then bring it to the player's x within one decimal.
		Engine.Run(100);
		Play.Hold(40, KeyCode.D);
		Transform player = Movement.instance.transform;
		Assert.True(Rig.position.x < -1f);
		Engine.Run(100);
		Assert.Equal(player.position.x, Rig.position.x, 1);

		// Moving the ScreenLeft marker to x = -6 brings a level corner into view, so the rig must
		// not move while D is held.
		GameObject.Find("ScreenLeft").transform.position = new Vector3(-6, 0, -1);
		float x = Rig.position.x;
		Play.Hold(20, KeyCode.D);
		Assert.Equal(x, Rig.position.x, 3);

		// With cameraVersion 1, a player 4 units to the right draws the rig only 0.1 in the first
		// step, and it reaches the player's x within 60 frames.
		player.GetComponent<GameCameraClass>().cameraVersion = 1;
		player.position = new Vector3(x + 4, 0.5f, Rig.position.z);
		Engine.Step();
		Assert.Equal(x + 0.1f, Rig.position.x, 3);
		Assert.True(Play.RunUntil(60, () => Rig.position.x >= player.position.x));
	}

	[Fact]
	public void HudShowsVictoryWithRankAndCollectablesOrGameOver()
	{
		Play.Level();
		Image panel = Play.Find<Image>("GuiPanel");
		Assert.False(Play.Find<Image>("Collectable1").enabled);
		// Scene 4 is level 3, since LoadLevelN opens build index N + 1, so its score and
		// collectables sit at index 2.
		GlobalManager.instance.levelScore[2] = "B";
		GlobalManager.instance.collectables[2, 0] = true;
		GameManager.instance.victorious = true;
		Engine.Step();
		Assert.Equal("Victory", panel.sprite.name);
		// A B rank shows RankB, and set slot 0 shows Collected1, while unset slot 1 stays enabled
		// with no sprite.
		Assert.Equal("RankB", Play.Find<Image>("Score").sprite.name);
		Assert.Equal("Collected1", Play.Find<Image>("Collectable1").sprite.name);
		Assert.True(Play.Find<Image>("Collectable2").enabled);
		Assert.Null(Play.Find<Image>("Collectable2").sprite);

		// Clearing victorious and setting getCaught swaps the panel to GameOver at full opacity.
		GameManager.instance.victorious = false;
		GameManager.instance.getCaught = true;
		Engine.Step();
		Assert.Equal("GameOver", panel.sprite.name);
		Assert.Equal(1f, panel.color.a);
	}

	[Fact]
	public void WarningFadesInOverTheFirstFiveSecondsOfDetection()
	{
		Play.Level();
		Image panel = Play.Find<Image>("GuiPanel");
		Assert.Equal("Warning", panel.sprite.name);
		Assert.Equal(0f, panel.color.a);
		// Below five seconds, alpha is detectedTimer divided by 5, so 2.5 s gives 0.5.
		GameManager.instance.detectedTimer = 2.5f;
		Engine.Step();
		Assert.Equal(0.5f, panel.color.a, 4);
		// At 6 s the alpha must stay at the 0.5 left by the last frame rather than reach 1.
		GameManager.instance.detectedTimer = 6f;
		Engine.Step();
		Assert.Equal(0.5f, panel.color.a, 4);
	}

	[Fact]
	public void ItemBarShowsHeldItemsAndHidesEmptySlots()
	{
		Play.Level();
		Assert.False(Play.Find<Image>("Item1").enabled);
		// item1Pic 3 shows the Item3 sprite in slot 1, and item3Pic 0 still shows Item0, while
		// slot 2, left unset, stays hidden.
		GameManager.instance.item1Pic = 3;
		GameManager.instance.item3Pic = 0;
		Engine.Step();
		Assert.Equal("Item3", Play.Find<Image>("Item1").sprite.name);
		Assert.False(Play.Find<Image>("Item2").enabled);
		Assert.Equal("Item0", Play.Find<Image>("Item3").sprite.name);
	}

	[Fact]
	public void IndicatorSitsAboveItsObjectOrAtTheScreenEdge()
	{
		Play.Level();
		Image on = Play.Find<Image>("OnScreen"), off = Play.Find<Image>("OffScreen");
		Transform target = GameObject.Find("Target").transform;
		Engine.Step();
		Assert.True(on.enabled);
		Assert.False(off.enabled);
		// The on-screen marker sits at the screen point 2.1 units above the Target.
		Assert.Equal(Camera.main.WorldToScreenPoint(target.position + new Vector3(0, 2.1f, 0)), on.transform.position);

		// Pathfinding is turned off so the Target stays where the test places it.
		GameObject.Find("Target").GetComponent<TargetPathfinding>().enabled = false;
		// Far to the right, the off-screen marker is clamped 10 pixels in from the right edge; far
		// left and ahead, it sits 10 pixels in from the left and top edges.
		target.position = new Vector3(40, 0.5f, 0);
		Engine.Step();
		Assert.False(on.enabled);
		Assert.True(off.enabled);
		Assert.Equal(Screen.width - 10f, off.transform.position.x);
		target.position = new Vector3(-40, 0.5f, 30);
		Engine.Step();
		Assert.Equal(10f, off.transform.position.x);
		Assert.Equal(Screen.height - 10f, off.transform.position.y);
	}
}
