// Test helper: starts the player at a scene with a fresh prefs file, runs commands and keeps what was printed.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class Play : IDisposable
	{
		public readonly List<string> Lines = new List<string>();
		readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

		/// <summary>savedPrefs: lines "key=int" written before the start, as an earlier run would have left them.</summary>
		public Play(string scene, params string[] savedPrefs)
		{
			Environment.SetEnvironmentVariable("UNITY_PREFS", prefs);
			Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "7");
			List<string> file = new List<string>();
			foreach (string p in savedPrefs) file.Add(p.Replace("=", "\ti\t"));
			File.WriteAllLines(prefs, file);
			Engine.Output = Lines.Add;
			Player.Commands.Start(scene);
		}

		public Play Do(params string[] commands)
		{
			foreach (string c in commands) Player.Commands.Run(c);
			return this;
		}

		/// <summary>True if some printed line (without its time) contains the text.</summary>
		public bool Saw(string text) { return Lines.Exists(l => l.Contains(text)); }

		public void Clear() { Lines.Clear(); }

		public T Get<T>(string path) where T : class { return Engine.Find(path).GetComponent<T>(); }

		public void Dispose()
		{
			Assert.Empty(Engine.Errors);
			Engine.Output = Console.WriteLine;
			Environment.SetEnvironmentVariable("UNITY_PREFS", null);
			File.Delete(prefs);
		}
	}
}
