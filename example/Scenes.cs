// The build's scenes, made in code in place of the editor's scene files: 0 the splash, 1 the main
// menu with its level select and options, 2-11 a small level. Art is named blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		SceneManager.AddScene(0, Splash);
		SceneManager.AddScene(1, Menu);
		for (int i = 2; i <= 11; i++)
			SceneManager.AddScene(i, Level);
	}

	static T Make<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go.AddComponent<T>();
	}

	static T Child<T>(string name, Component parent) where T : Component, new()
	{
		T c = Make<T>(name);
		c.transform.SetParent(parent.transform, false);
		return c;
	}

	static BoxCollider Box(GameObject go, float size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(size, size, size);
		box.isTrigger = trigger;
		return box;
	}

	static void Splash()
	{
		Make<SplashScreen>("SplashScreen");
	}

	static void Menu()
	{
		Make<GlobalManager>("GlobalManager");
		Make<BGMClass>("BGM");

		MenuController menu = Make<MenuController>("Board");
		menu.mainTitle = Make<Animator>("MainTitle");
		menu.mainStart = Make<Animator>("MainStart");
		menu.mainOptions = Make<Animator>("MainOptions");
		menu.mainCredits = Make<Animator>("MainCredits");
		menu.mainQuit = Make<Animator>("MainQuit");
		menu.stageMenu = Make<Animator>("StageMenu");
		menu.optionsMenu = Make<Animator>("OptionsMenu");
		menu.creditsMenu = Make<Animator>("CreditsMenu");
		menu.creditsBack = Make<Animator>("CreditsBack");
		menu.quitMenu = Make<Animator>("QuitMenu");
		menu.optionsChar = Make<Animator>("OptionsChar");
		menu.lineRenderer = menu.gameObject.AddComponent<LineRenderer>();
		Path("StagePath", new Vector3(6.2f, 1.1f, 8.1f), new Vector3(4f, 1.5f, 6f), new Vector3(2f, 1.1f, 5f));
		Path("OptionsPath", new Vector3(6.2f, 1.1f, 8.1f), new Vector3(7f, 1.5f, 6f), new Vector3(8f, 1.1f, 4f));
		Path("CreditsPath", new Vector3(6.2f, 1.1f, 8.1f), new Vector3(6f, 2.5f, 7f), new Vector3(5f, 3.5f, 6f));
		Path("QuitPath", new Vector3(6.2f, 1.1f, 8.1f), new Vector3(6f, 0.5f, 10f), new Vector3(5f, 0.2f, 12f));

		Make<LevelSelectClass>("LevelSelect");
		for (int stage = 0; stage < 10; stage++)
		{
			RankImageClass rank = Make<RankImageClass>("Rank" + (stage + 1));
			rank.gameObject.AddComponent<Image>();
			rank.stageNum = stage;
			rank.cImage = new Sprite("RankC");
			rank.bImage = new Sprite("RankB");
			rank.aImage = new Sprite("RankA");
			rank.sImage = new Sprite("RankS");
		}

		OptionsMenuClass options = Make<OptionsMenuClass>("Options");
		options.bgmMuteToggle = Make<Toggle>("BGMMute");
		options.sfxMuteToggle = Make<Toggle>("SFXMute");
		options.bgmSlider = Make<Slider>("BGMSlider");
		options.sfxSlider = Make<Slider>("SFXSlider");
		options.sfxSlider.gameObject.AddComponent<SFXSliderClass>();
		options.brightnessSlider = Make<Slider>("BrightnessSlider");
		options.fullScreenToggle = Make<Toggle>("FullScreen");
		options.ctrAToggle = Make<Toggle>("ControlASelect");
		options.ctrAToggle.isOn = true;
		options.ctrBToggle = Make<Toggle>("ControlBSelect");
	}

	static void Path(string name, params Vector3[] nodes)
	{
		iTweenPath path = Make<iTweenPath>(name);
		path.pathName = name;
		path.nodes = new List<Vector3>(nodes);
	}

	static void Level()
	{
		Make<GameManager>("GameManager");
		AudioManager audio = Make<AudioManager>("AudioManager");
		audio.abducted.clip = new AudioClip("Abducted", 2f);
		audio.humanAlert.clip = new AudioClip("HumanAlert", 1f);
		audio.dialog.clip = new AudioClip("Dialog", 1f);
		audio.push.clip = new AudioClip("Push", 0.5f);

		// Floor: a 9 x 9 grid of tiles, less the one under the pillar
		GameObject tile = new GameObject("Floor");
		tile.tag = "Tiles";
		tile.AddComponent<Renderer>();
		Box(tile, 0.9f, true).size = new Vector3(0.9f, 2f, 0.9f);
		tile.AddComponent<Tile>().materials = new Material[] {
			new Material("Floor"), new Material("FloorPath"), new Material("FloorWalked"), new Material("Goal") };
		Engine.MakePrefab(tile);
		FloorManager floor = Make<FloorManager>("FloorManager");
		floor.floorPrefab = tile;
		floor.negX = -4;
		floor.posX = 5;
		floor.negY = -4;
		floor.posY = 5;
		Make<Transform>("Pillar", 2, 0.5f, -2).gameObject.tag = "StaticObj";

		Movement player = Make<Movement>("Player", 0, 0.5f, -1);
		player.gameObject.AddComponent<Rigidbody>();
		player.gameObject.AddComponent<Animator>();
		Box(player.gameObject, 0.8f, false);
		GameCameraClass follow = player.gameObject.AddComponent<GameCameraClass>();
		follow.screenLeft = Make<Transform>("ScreenLeft", -20, 0, 20).gameObject;
		follow.screenRight = Make<Transform>("ScreenRight", 20, 0, -20).gameObject;

		Obstacle crate = Make<Obstacle>("Crate", 0, 0, 1);
		crate.tag = "MoveableObj";
		crate.gameObject.AddComponent<Renderer>();
		crate.itemMaterial = new Material[] { new Material("Crate"), new Material("CrateSelected") };
		Box(crate.gameObject, 0.9f, false);

		// The Target walks the row z = 3 back and forth. It is found by its name and left untagged:
		// a tile marked under it would block the leg of its loop that ends where it stands.
		TargetPathfinding target = Make<TargetPathfinding>("Target", -3, 0.5f, 3);
		target.gameObject.AddComponent<Animator>();
		target.targetLocation = new List<Vector2> { new Vector2(3, 3), new Vector2(-3, 3) };
		Box(target.gameObject, 0.5f, false);
		Child<Transform>("FOV2D", target);

		Turning guard = Make<Turning>("Guard", -3, 0.5f, -3);
		guard.tag = "NPC";
		guard.gameObject.AddComponent<Animator>();
		Box(guard.gameObject, 0.5f, false);
		guard.FOV = Child<Transform>("FOV", guard).gameObject;
		guard.FOV.transform.localEulerAngles = new Vector3(0, 90, 0);
		guard.firstAngle = 45;
		guard.secondAngle = 135;
		guard.turnSpeed = 30;
		guard.firstAnimation = "LookLeft";
		guard.secondAnimation = "LookRight";

		ExtractionClass zone = Make<ExtractionClass>("AbductionZone", 4, 0.5f, 0);
		Box(zone.gameObject, 1f, true);
		zone.abductionPointEffectPrefab = new GameObject("AbductionEffect");
		Engine.MakePrefab(zone.abductionPointEffectPrefab);
		AbductionPointClass points = Make<AbductionPointClass>("AbductionPoints");
		points.abductionPoints = new GameObject[] {
			Make<Transform>("AbductionPoint1", 4, 0.5f, 0).gameObject, Make<Transform>("AbductionPoint2", 3, 0.5f, 3).gameObject };
		points.abductionPointActual = zone.gameObject;

		Transform rig = Make<Transform>("CameraRig", 0, 0.5f, -1);
		Camera cam = Child<Camera>("Main Camera", rig);
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 10, -10);
		cam.transform.localEulerAngles = new Vector3(45, 0, 0);

		DialogPanelClass dialog = Make<DialogPanelClass>("DialogPanel");
		dialog.dialogAnim = dialog.gameObject.AddComponent<Animator>();
		dialog.dialogBox = Child<Text>("DialogText", dialog);

		GuiClass gui = Make<GuiClass>("GuiPanel");
		gui.gameObject.AddComponent<Image>();
		gui.gameOverScreen = new Sprite("GameOver");
		gui.victoryScreen = new Sprite("Victory");
		gui.warningScreen = new Sprite("Warning");
		gui.score = Child<Image>("Score", gui);
		gui.cImage = new Sprite("RankC");
		gui.bImage = new Sprite("RankB");
		gui.aImage = new Sprite("RankA");
		gui.sImage = new Sprite("RankS");
		gui.collectable1 = Child<Image>("Collectable1", gui);
		gui.collectable2 = Child<Image>("Collectable2", gui);
		gui.collected1 = new Sprite("Collected1");
		gui.collected2 = new Sprite("Collected2");
		gui.numOfCollectables = 2;

		ItemImageListClass items = Make<ItemImageListClass>("ItemBar");
		items.item1Image = Child<Image>("Item1", items);
		items.item2Image = Child<Image>("Item2", items);
		items.item3Image = Child<Image>("Item3", items);
		for (int i = 0; i <= 8; i++)
			items.imageList.Add(new Sprite(i == 8 ? "NothingHere" : "Item" + i));

		Indicator indicator = Make<Indicator>("Indicator");
		indicator.OnScreenSprite = Child<Image>("OnScreen", indicator);
		indicator.OffScreenSprite = Child<Image>("OffScreen", indicator);
		indicator.objects = new List<GameObject> { target.gameObject };
	}
}
