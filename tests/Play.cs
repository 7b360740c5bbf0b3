// Helpers that start the example's scenes and play them as the player would
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// A fresh engine with the example's scenes, on the given scene
	public static void Load(int buildIndex)
	{
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene(buildIndex);
	}

	// A level with its introduction over, so that the player may move
	public static void Level(int buildIndex = 4)
	{
		Load(buildIndex);
		Engine.Step();
		GameManager.instance.introduction = false;
		GameManager.instance.inDialog = false;
		Object.FindObjectOfType<DialogPanelClass>().enabled = false;
	}

	public static void Hold(int frames, params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
			Input.SetKey(key, true);
		Engine.Run(frames);
		foreach (KeyCode key in keys)
			Input.SetKey(key, false);
		Engine.Step();
	}

	// Runs frames until the check holds; false when it never does
	public static bool RunUntil(int frames, System.Func<bool> check)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
			if (check())
				return true;
		}
		return false;
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static T Field<T>(object script, string name)
	{
		return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(script);
	}

	public static Tile TileAt(float x, float z)
	{
		foreach (Tile t in FloorManager.instance.allTiles)
			if (t.currentPos == new Vector2(x, z))
				return t;
		return null;
	}
}
