// Starts the game at the splash and plays the host's part: each line typed on standard input is
// keys held for some frames ("W 20", "S D", one frame by default) and then let go, "wait N" frames, or
// "click Handler" (a UI button or toggle: the public handler of the scene's script that has it; a
// toggle named after its handler flips first, as the engine does). After
// each command one line tells what a player would see. Ends at end of input or when the game quits.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene(0);
		Console.WriteLine(Status());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine(Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)) ?? Status());
		}
	}

	// Runs one command; returns an error text, or null when it ran
	public static string Command(string[] words)
	{
		int frames = 1;
		if (words[0] == "wait")
		{
			Engine.Run(words.Length > 1 && int.TryParse(words[1], out frames) ? frames : 1);
			return null;
		}
		if (words[0] == "click")
		{
			GameObject clicked = words.Length > 1 ? GameObject.Find(words[1]) : null;
			Toggle toggle = clicked != null ? clicked.GetComponent<Toggle>() : null;
			foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				MethodInfo handler = words.Length > 1 ? script.GetType().GetMethod(words[1], Type.EmptyTypes) : null;
				if (handler != null)
				{
					if (toggle != null)
						toggle.isOn = !toggle.isOn;
					handler.Invoke(script, null);
					Engine.Step();
					return null;
				}
			}
			return "no button calls " + (words.Length > 1 ? words[1] : "nothing");
		}
		List<KeyCode> keys = new List<KeyCode>();
		foreach (string word in words)
		{
			KeyCode key;
			if (int.TryParse(word, out frames))
				continue;
			if (!Enum.TryParse(word, true, out key))
				return "unknown key " + word;
			keys.Add(key);
		}
		int.TryParse(words[words.Length - 1], out frames);
		foreach (KeyCode key in keys)
			Input.SetKey(key, true);
		Engine.Run(Math.Max(frames, 1));
		// Let go, and one frame sees the keys released
		foreach (KeyCode key in keys)
			Input.SetKey(key, false);
		Engine.Step();
		return null;
	}

	public static string Status()
	{
		string status = "scene " + SceneManager.GetActiveScene().buildIndex;
		foreach (string name in new string[] { "Player", "Crate", "Target" })
		{
			GameObject go = GameObject.Find(name);
			if (go != null)
				status += " | " + name.ToLower() + " " + go.transform.position;
		}
		DialogPanelClass dialog = UnityEngine.Object.FindObjectOfType<DialogPanelClass>();
		if (dialog != null)
			status += " | dialog \"" + dialog.dialogBox.text.Replace("\n", " ") + "\"";
		if (GameManager.Instance != null)
			status += GameManager.Instance.victorious ? " | won" : GameManager.Instance.getCaught ? " | caught" : "";
		return status;
	}
}
