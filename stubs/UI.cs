// Stand-in for the engine's UI and scene-management parts that the scripts call; nothing is
// drawn. Written for this project from its callers; not the engine's code.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
		public bool interactable = true;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		// Host side: registers the code that builds a scene of the build
		public static void AddScene(int buildIndex, Action build) { Engine.scenes[buildIndex] = build; }

		// Takes effect at the end of the frame, or at once when called between frames
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }

		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
	}
}
