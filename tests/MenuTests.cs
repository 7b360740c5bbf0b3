/*
 * Drives the main menu scene, build index 1, through Play and Program.Command: its start state,
 * the four board moves along their iTween paths and back, level select, rank images, the options
 * toggles and sliders, the presentation slides, and the GlobalManager that survives scene loads.
 * Menu() is the common start: a fresh engine on scene 1, one step so start-up code runs, then the
 * MenuController on the Board object, which is what travels each path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 2-7: main menu, menu moves, level select, options, presentation, GlobalManager
public class MenuTests
{
	static MenuController Menu()
	{
		Play.Load(1);
		Engine.Step();
		return Play.Find<MenuController>("Board");
	}

	static Animator Anim(string name) { return Play.Find<Animator>(name); }

	[Fact]
	public void MainMenuStartSetsTheSceneUp()
	{
		MenuController menu = Menu();

		Assert.Equal(0.4f, Time.timeScale);
		Assert.Equal("OptionsThrow", Anim("OptionsChar").state);
		foreach (string main in new[] { "MainTitle", "MainStart", "MainOptions", "MainCredits", "MainQuit" })
			Assert.True(Anim(main).GetBool("atMain"));
		Assert.False(Anim("StageMenu").GetBool("atStage"));
		Assert.False(Anim("QuitMenu").GetBool("atQuit"));
		Assert.Equal(new Vector3(6.2f, 1.1f, 8.1f), menu.transform.position);
		// Euler 363 is the same turn as 3 degrees about x.
		Assert.True(menu.transform.rotation == Quaternion.Euler(363, 159, 347));
		// The throw arc: 50 points, the first one step from the start under the upward push
		Assert.Equal(50, menu.lineRenderer.positionCount);
		Vector3 first = menu.lineRenderer.GetPosition(0);
		Assert.Equal(-1.572f, first.x, 4);
		Assert.Equal(0.842678f, first.y, 4);
		Assert.Equal(-6.14f, first.z, 4);
	}

	[Theory]
	[InlineData("ToStageMenu", "StageToMain", "StagePath", "StageMenu", "atStage", 17f, 157f, 2f)]
	[InlineData("ToOptionsMenu", "OptionsToMain", "OptionsPath", "OptionsMenu", "atOptions", 8f, 156f, 355f)]
	[InlineData("ToCreditsMenu", "CreditsToMain", "CreditsPath", "CreditsBack", "atCredits", 0f, 90f, 0f)]
	[InlineData("ToQuitMenu", "QuitToMain", "QuitPath", "QuitMenu", "atQuit", -8.5f, 90f, 0f)]
	public void MenuMovesTravelTheirPathThereAndBack(string there, string back, string path, string screen, string flag, float rx, float ry, float rz)
	{
		MenuController menu = Menu();
		// Each path's first node is the main-menu pose and its last node the sub-menu pose, as the
		// asserts below check.
		Vector3[] nodes = iTweenPath.GetPath(path);

		// Each row names its move methods as strings, so reflection calls them.
		typeof(MenuController).GetMethod(there).Invoke(menu, null);
		Assert.True(Anim(screen).GetBool(flag));
		Assert.False(Anim("MainTitle").GetBool("atMain"));
		// The move is still under way at 40 frames and done by 140.
		Engine.Run(40);
		Assert.NotEqual(nodes[nodes.Length - 1], menu.transform.position);
		Engine.Run(100);
		Assert.Equal(nodes[nodes.Length - 1], menu.transform.position);
		Assert.True(menu.transform.rotation == Quaternion.Euler(rx, ry, rz));

		// The return trip ends at nodes[0] and the start rotation within 140 frames.
		typeof(MenuController).GetMethod(back).Invoke(menu, null);
		Assert.False(Anim(screen).GetBool(flag));
		Assert.True(Anim("MainStart").GetBool("atMain"));
		Engine.Run(140);
		Assert.Equal(nodes[0], menu.transform.position);
		Assert.True(menu.transform.rotation == Quaternion.Euler(363, 159, 347));
	}

	[Fact]
	public void ANewMenuMoveTakesOverTheOneUnderWayAndQuitEndsTheGame()
	{
		MenuController menu = Menu();
		// A move started 20 frames into another ends at the second target, so the new move
		// replaces the one under way.
		menu.ToStageMenu();
		Engine.Run(20);
		menu.ToOptionsMenu();
		Engine.Run(140);
		Vector3[] options = iTweenPath.GetPath("OptionsPath");
		Assert.Equal(options[options.Length - 1], menu.transform.position);
		Assert.True(menu.transform.rotation == Quaternion.Euler(8, 156, 355));

		// Clicking QuitGame must return null and set quitRequested.
		Assert.Null(Program.Command(new[] { "click", "QuitGame" }));
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LevelSelectLoadsEachLevel()
	{
		// LoadLevelN opens build index N + 1, so level 1 is scene 2 and level 10 is scene 11; each
		// pass reloads the menu first.
		for (int level = 1; level <= 10; level++)
		{
			Menu();
			Program.Command(new[] { "click", "LoadLevel" + level });
			Assert.Equal(level + 1, SceneManager.GetActiveScene().buildIndex);
		}
	}

	[Fact]
	public void RankImagesShowEachStagesRankAndHideUnplayedOnes()
	{
		Menu();
		// Stages 1 to 4 get C, B, A and S, and stage 5 gets U, which must hide Rank5; the menu is
		// reloaded so the images are drawn from these scores.
		string[] ranks = { "C", "B", "A", "S", "U" };
		for (int i = 0; i < ranks.Length; i++)
			GlobalManager.instance.levelScore[i] = ranks[i];
		SceneManager.LoadScene(1);
		Engine.Step();
		for (int i = 0; i < 4; i++)
		{
			Image rank = Play.Find<Image>("Rank" + (i + 1));
			Assert.True(rank.enabled);
			Assert.Equal("Rank" + ranks[i], rank.sprite.name);
		}
		Assert.False(Play.Find<Image>("Rank5").enabled);
	}

	[Fact]
	public void OptionsLockSlidersSetScreenAndControls()
	{
		Play.Load(1);
		// The volume is set before the first step so the slider picks it up at start-up and shows
		// 0.3.
		BGMClass.instance.curSfxVolume = 0.3f;
		Engine.Step();
		OptionsMenuClass options = Play.Find<OptionsMenuClass>("Options");
		Assert.Equal(0.3f, options.sfxSlider.value);

		// A click flips the toggle, then calls its handler
		options.bgmMuteToggle.isOn = true;
		options.BGMMute();
		options.sfxMuteToggle.isOn = true;
		options.SFXMute();
		// Each mute disables its own slider, and unmuting BGM makes the BGM slider usable again.
		Assert.False(options.bgmSlider.interactable);
		Assert.False(options.sfxSlider.interactable);
		options.bgmMuteToggle.isOn = false;
		options.BGMMute();
		Assert.True(options.bgmSlider.interactable);

		options.fullScreenToggle.isOn = true;
		options.FullScreen();
		Assert.True(Screen.fullScreen);
		options.fullScreenToggle.isOn = false;
		options.FullScreen();
		Assert.False(Screen.fullScreen);

		// The control toggles are exclusive: B on turns A off and sets controlType 2, A on does
		// the reverse with type 1.
		options.ctrBToggle.isOn = true;
		options.ControlBSelect();
		Assert.Equal(2, GlobalManager.instance.controlType);
		Assert.False(options.ctrAToggle.isOn);
		options.ctrAToggle.isOn = true;
		options.ControlASelect();
		Assert.Equal(1, GlobalManager.instance.controlType);
		Assert.False(options.ctrBToggle.isOn);
		// Turning one off turns the other on, and the type follows it
		options.ctrAToggle.isOn = false;
		options.ControlASelect();
		Assert.True(options.ctrBToggle.isOn);
		Assert.Equal(2, GlobalManager.instance.controlType);
		options.ctrBToggle.isOn = false;
		options.ControlBSelect();
		Assert.True(options.ctrAToggle.isOn);
		Assert.Equal(1, GlobalManager.instance.controlType);
	}

	[Fact]
	public void ClickingAnOptionsToggleFlipsItBeforeItsHandler()
	{
		Play.Load(1);
		OptionsMenuClass options = Play.Find<OptionsMenuClass>("Options");
		// Program's click flips the named toggle before its handler runs, so two BGMMute clicks
		// mute and then unmute.
		Program.Command(new[] { "click", "ControlBSelect" });
		Assert.Equal(2, GlobalManager.instance.controlType);
		Program.Command(new[] { "click", "ControlASelect" });
		Assert.Equal(1, GlobalManager.instance.controlType);
		Program.Command(new[] { "click", "FullScreen" });
		Assert.True(Screen.fullScreen);
		Program.Command(new[] { "click", "BGMMute" });
		Assert.False(options.bgmSlider.interactable);
		Program.Command(new[] { "click", "BGMMute" });
		Assert.True(options.bgmSlider.interactable);
	}

	[Fact]
	public void PresentationSlidesOnAndBackThenLoadsTheLastLevel()
	{
		Play.Load(1);
		// The presentation is built by hand on a new object whose Image starts on slide 1.
		GameObject slides = new GameObject("Presentation");
		Image image = slides.AddComponent<Image>();
		PresentationClass presentation = slides.AddComponent<PresentationClass>();
		presentation.slide1 = image.sprite = new Sprite("Slide1");
		presentation.slide2 = new Sprite("Slide2");

		// Backspace on slide 1 stays there; Space and the left mouse button go forward, the right
		// button goes back, and Space on slide 2 loads build index 11.
		Play.Hold(1, KeyCode.Backspace);
		Assert.Equal("Slide1", image.sprite.name);
		Play.Hold(1, KeyCode.Space);
		Assert.Equal("Slide2", image.sprite.name);
		Input.SetMouseButton(1, true);
		Engine.Step();
		Input.SetMouseButton(1, false);
		Assert.Equal("Slide1", image.sprite.name);
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Assert.Equal("Slide2", image.sprite.name);
		Play.Hold(1, KeyCode.Space);
		Assert.Equal(11, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void GlobalManagerOutlivesSceneLoadsAndASecondOneGoes()
	{
		Menu();
		// Values are changed on the first instance, then a level and the menu are loaded; one
		// GlobalManager must remain, the same object, with the values kept.
		GlobalManager first = GlobalManager.instance;
		first.controlType = 2;
		first.levelScore[3] = "A";
		first.collectables[3, 1] = true;

		Program.Command(new[] { "click", "LoadLevel4" });
		SceneManager.LoadScene(1);
		Engine.Step();
		Assert.Single(Object.FindObjectsOfType<GlobalManager>());
		Assert.Same(first, GlobalManager.instance);
		Assert.Equal(2, first.controlType);
		Assert.Equal("A", first.levelScore[3]);
		Assert.True(first.collectables[3, 1]);
	}
}
