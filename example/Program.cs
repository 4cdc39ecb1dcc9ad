using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: loads the Game scene, runs its frames at 60 a second and takes a
/// player's input, one command a line, from standard input, until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("Game");
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			if (!Do(line))
				Console.WriteLine("?");
		}
	}

	/// <summary>Runs one command; false when it can't be read.</summary>
	public static bool Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			return Run(words);
		}
		catch (Exception)
		{
			return false;
		}
	}

	static bool Run(string[] words)
	{
		switch (words.Length == 0 ? "" : words[0])
		{
			case "":
				return true;
			case "wait":
				Engine.Frames(Number(words[1]));
				return true;
			case "key":
				Input.keys.Add(words[1]);
				return true;
			case "release":
				Input.keys.Remove(words[1]);
				return true;
			case "escape":
				Input.keysDown.Add(KeyCode.Escape);
				Engine.Frame();
				return true;
			case "tap":
				Input.mousePosition = words.Length == 3 ? new Vector3(Number(words[1]), Number(words[2]), 0) : Camera.main.WorldToScreenPoint(Find(words[1]).transform.position);
				Input.mouseDown = true;
				Engine.Frame();
				Input.mouseUp = true;
				Engine.Frame();
				return true;
			case "click":
				Find(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
				return true;
			case "touch":
				Touch(Find(words[1]));
				return true;
			case "set":
				return Set(Find(words[1]), words[2], words[3]);
			case "show":
				Console.Write(Show());
				return true;
		}
		return false;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>An active object of that name, else an inactive one.</summary>
	static GameObject Find(string name)
	{
		return Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();
	}

	/// <summary>The player meets the object's collider, as the physics engine would report it.</summary>
	static void Touch(GameObject target)
	{
		Player player = (Player)UnityEngine.Object.FindObjectOfType(typeof(Player));
		Collider2D collider = target.GetComponentInChildren<Collider2D>();
		if (collider.isTrigger)
			player.gameObject.SendMessage("OnTriggerEnter2D", collider);
		else
			player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = target, relativeVelocity = player.rigidbody2D.velocity });
	}

	/// <summary>Sets a public field or property of the first component that has it.</summary>
	static bool Set(GameObject target, string member, string value)
	{
		foreach (Component component in target.GetComponents<Component>())
		{
			FieldInfo field = component.GetType().GetField(member);
			PropertyInfo property = component.GetType().GetProperty(member);
			Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
			if (type == null)
				continue;
			object converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (field != null)
				field.SetValue(component, converted);
			else
				property.SetValue(component, converted);
			return true;
		}
		return false;
	}

	/// <summary>The screen as text.</summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy))
		{
			foreach (Component c in obj.GetComponents<Component>())
			{
				string what = c is Text && ((Text)c).text != "" ? "\"" + ((Text)c).text + "\""
					: c is Button && !((Button)c).interactable ? "disabled"
					: c is Slider ? "slider at " + ((Slider)c).value
					: c is Animator ? ((Animator)c).state + " (last trigger " + ((Animator)c).lastTrigger + ")"
					: c is AudioSource && ((AudioSource)c).isAudible ? "plays " + ((AudioSource)c).clip.name
					: c is ParticleSystem && ((ParticleSystem)c).isPlaying ? "particles play"
					: c is Player ? "at " + c.transform.position + ", facing " + (c.transform.localScale.x > 0 ? "right" : "left")
					: c is Scroll && ((Scroll)c).isWall ? Pieces(c.transform)
					: null;
				if (what != null)
					screen.AppendLine(obj.name + ": " + what);
			}
		}
		foreach (string label in GUI.labels)
			screen.AppendLine("GUI: " + label);
		foreach (Ad ad in Ad.onScreen)
			screen.AppendLine("On screen: " + ad.GetType().Name);
		return screen.ToString();
	}

	static string Pieces(Transform row)
	{
		List<string> pieces = new List<string>();
		foreach (Transform piece in row)
		{
			pieces.Add(piece.name + " at " + piece.position);
			foreach (Transform pickup in piece)
			{
				if (pickup.tag == Tag.PowerUp.ToString() && pickup.gameObject.activeSelf)
					pieces.Add("pickup " + pickup.name + " at " + pickup.position);
			}
		}
		return pieces.Count == 0 ? "empty" : string.Join(", ", pieces);
	}
}
