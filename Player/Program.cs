// The player: starts the game at its menu (or the scene named on the command line) and turns typed commands, one a line,
// into frames, touches, taps, messages and contacts, as the engine and the device would.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityStub;

namespace Player
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Commands.Start(args.Length > 0 ? args[0] : "Menu");
			string line;
			while ((line = Console.ReadLine()) != null) Commands.Run(line);
			Engine.SendToAll("OnApplicationQuit", null);
		}
	}

	public static class Commands
	{
		/// <summary>Registers the scenes, starts afresh and loads the first scene.</summary>
		public static void Start(string scene)
		{
			Engine.Scenes["Menu"] = MenuScene.Build;
			Engine.Scenes["Mode_Classic"] = ClassicScene.Build;
			Engine.Scenes["Mode_BalloonPop"] = BalloonPopScene.Build;
			Engine.Reset();
			Engine.LoadLevel(scene);
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one command line; '#' starts a comment.</summary>
		public static void Run(string line)
		{
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return;
			try
			{
				switch (a[0])
				{
					case "wait": Engine.Run(Num(a[1])); break;
					case "swipe": Swipe(new Vector2(Num(a[1]), Num(a[2])), new Vector2(Num(a[3]), Num(a[4])), a.Length > 5 ? Num(a[5]) : 0.1f); break;
					case "tilt": Input.acceleration = new Vector3(Num(a[1]), Num(a[2]), Num(a[3])); break;
					case "tap": Tap(a[1]); break;
					case "send": Send(a[1], a[2], a.Length > 3 ? a[3] : null); break;
					case "hit": Hit(a[1], a[2]); break;
					case "pause": Engine.SendToAll("OnApplicationPause", true); break;
					case "resume": Engine.SendToAll("OnApplicationPause", false); break;
					case "load": Engine.LoadLevel(a[1]); break;
					default: Engine.Print("unknown command: " + line.Trim()); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Engine.Print("bad command: " + line.Trim());
			}
		}

		static GameObject Find(string path)
		{
			GameObject go = Engine.Find(path);
			if (go == null) Engine.Print("no object " + path);
			return go;
		}

		/// <summary>A touch that begins at one point and ends at the other the given seconds later.</summary>
		static void Swipe(Vector2 from, Vector2 to, float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
			for (int i = 0; i <= frames; i++)
			{
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
				Vector2 at = from + (to - from) * ((float)i / frames);
				Input.touches = new[] { new Touch { fingerId = 0, position = at, phase = phase } };
				Engine.Frame();
			}
			Input.touches = new Touch[0];
		}

		static void Tap(string path)
		{
			GameObject go = Find(path);
			if (go == null) return;
			UIButtonBase button = go.GetComponent<UIButtonBase>();
			if (button == null) Engine.Print("no button on " + path);
			else button.Tap();
		}

		static void Send(string path, string method, string arg)
		{
			GameObject go = Find(path);
			if (go == null) return;
			object value = null;
			if (arg != null)
			{
				float number;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) value = arg.Contains(".") ? (object)number : (object)(int)number;
				else value = Find(arg);
			}
			go.SendMessage(method, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>OBJECT's collider enters TRIGGER: OnTriggerEnter on the trigger's scripts.</summary>
		static void Hit(string trigger, string path)
		{
			GameObject t = Find(trigger), other = Find(path);
			if (t == null || other == null) return;
			Collider c = other.collider ?? other.AddComponent<Collider>();
			t.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
		}
	}
}
