// The shared parts: XML node helpers, render queue sorter, settings object, iPhone analytics binding.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityStub;
using Xunit;

namespace Tests
{
	public class SharedTests
	{
		/// <summary>
		/// The XML helpers are checked on plain strings: depth sets the number of leading tabs, and
		/// a value is read from the first matching node.
		/// </summary>
		[Fact]
		public void VerySimpleXmlBuildsAndReadsNodes()
		{
			Assert.Equal("\t", VerySimpleXml.Indent(0));
			Assert.Equal("\t\t\t", VerySimpleXml.Indent(3));
			Assert.Equal("\t\t<wave>", VerySimpleXml.StartNode("wave", 2));
			Assert.Equal("</wave>", VerySimpleXml.EndNode("wave"));
			Assert.Equal("\t</wave>", VerySimpleXml.EndNode("wave", 1));
			Assert.Equal("5", VerySimpleXml.NodeValue("\t\t<count>5</count>", "count"));
			// The first, empty count node is the one read, so the second node's 7 is never
			// returned.
			Assert.Equal("", VerySimpleXml.NodeValue("<count></count><count>7</count>", "count"));
		}

		[Fact]
		public void RenderQueueSorterAppliesItsQueuesOnce()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			// The flag is static: another scene in this process may have set it, so start from a fresh run's value.
			typeof(RenderQueueSorter).GetField("queuesSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			Material back = new Material("back"), front = new Material("front");
			GameObject prefab = Engine.Prefab("sorter");
			// The null entry in the first group must be skipped quietly, because Dispose fails the
			// test if Engine.Errors holds anything.
			prefab.AddComponent<RenderQueueSorter>().queueGroups = new[] {
				new RenderQueueSorter.QueueGroup { queue = 3001, materials = new[] { back, null } },
				new RenderQueueSorter.QueueGroup { queue = 3002, materials = new[] { front } } };
			GameObject first = (GameObject)UnityEngine.Object.Instantiate(prefab);
			Assert.Equal(3001, back.renderQueue);
			Assert.Equal(3002, front.renderQueue);
			// After applying its queues, the sorter removes itself from the instance it ran on.
			Assert.Null(first.GetComponent<RenderQueueSorter>());
			// The queue is moved away by hand so the next check can tell whether a second
			// instantiation writes it again.
			back.renderQueue = 2000;
			GameObject second = (GameObject)UnityEngine.Object.Instantiate(prefab);
			// The static flag is now set, so the second copy leaves the queue at 2000 and only
			// removes its own sorter.
			Assert.Equal(2000, back.renderQueue);
			Assert.Null(second.GetComponent<RenderQueueSorter>());
		}

		[Fact]
		public void SettingsTakeScreenAndPlatform_AnalyticsSessionEndsOnPauseAndQuit()
		{
			string[] keys = { "UNITY_SCREEN_WIDTH", "UNITY_SCREEN_HEIGHT", "UNITY_PLATFORM", "UNITY_DEVICE_MODEL" };
			string[] values = { "1025", "769", "IPhonePlayer", "iPad" };
			for (int i = 0; i < keys.Length; i++) Environment.SetEnvironmentVariable(keys[i], values[i]);
			Play p;
			// The variables only need to exist while the start runs. Clearing them in finally
			// keeps them out of later tests, even if the start throws.
			try { p = new Play("Menu", "pf_WhatsNew_1_3=0"); }
			finally { foreach (string key in keys) Environment.SetEnvironmentVariable(key, null); }
			using (p)
			{
				mgr_Settings s = mgr_Settings.s_Instance;
				// Odd sizes are halved with the remainder dropped: 1025 gives 512, and 769 gives
				// 384.
				Assert.Equal(new[] { 1025, 769, 512, 384, 3 }, new[] { s.screenWidth, s.screenHeight, s.screenWidthHalf, s.screenHeightHalf, s.iPlatform });
				Assert.True(p.Saw("flurry session start YOUR_FLURRY_API_KEY"));
				p.Do("wait 5");
				Assert.True(p.Saw("sound menuOrange: vo_Menu_Orange_iPad"));
				p.Clear();
				p.Do("pause");
				// Substring(5) cuts the time prefix from each line, so pausing must print this one
				// line and nothing else.
				Assert.Equal(new[] { "flurry session end" }, p.Lines.ConvertAll(l => l.Substring(5)).ToArray());
				p.Do("resume");
				Assert.True(p.Saw("flurry continue session 60000 ms") && p.Saw("flurry session start") && p.Saw("twitter init") && p.Saw("facebook init"));
				p.Clear();
				// Quit is sent straight to every object, without any scene change, and it must
				// also end the session.
				Engine.SendToAll("OnApplicationQuit", null);
				Assert.True(p.Saw("flurry session end"));
			}
		}

		static int FreePort()
		{
			// Port 0 lets the system pick a free loopback port, and Stop releases it again. The
			// number can then be given to the HTTP server, or left unused so that connections to
			// it fail.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Runs frames, giving the download real time, until done (at most 15 s).</summary>
		static void RunUntil(Func<bool> done)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(15);
			// If done never becomes true, the loop stops at the deadline and the asserts that
			// follow report the failure.
			while (!done() && DateTime.UtcNow < end) { Engine.Frame(); Thread.Sleep(5); }
		}

		[Fact]
		public void GameAndAdLinksTakeTheBodyOfTheUrl_OrFallBackOnError()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			int port = FreePort();
			using HttpListener server = new HttpListener();
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			Task.Run(() =>
			{
				// The server answers exactly two requests and picks the body from the request
				// path.
				for (int i = 0; i < 2; i++)
				{
					HttpListenerContext c = server.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/AOGameURL.txt" ? "http://game.example/carnage" : "http://ad.example/banner");
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			});
			mgr_Settings s = mgr_Settings.s_Instance;
			string url = "http://127.0.0.1:" + port + "/";
			s.StartCoroutine(s.GetAOGameURL(url + "AOGameURL.txt"));
			s.StartCoroutine(s.GetAOAdURL(url + "AOAdURL.txt"));
			RunUntil(() => s.aoGameLink != null && s.aoAdLink != null);
			Assert.Equal("http://game.example/carnage", s.aoGameLink);
			Assert.Equal("http://ad.example/banner", s.aoAdLink);
			Assert.True(p.Saw("http://game.example/carnage") && p.Saw("http://ad.example/banner"));

			string closed = "http://127.0.0.1:" + FreePort() + "/";
			// The links are set back to null so that RunUntil waits for new values and does not
			// stop on the old ones.
			s.aoGameLink = s.aoAdLink = null;
			s.StartCoroutine(s.GetAOGameURL(closed + "AOGameURL.txt"));
			s.StartCoroutine(s.GetAOAdURL(closed + "AOAdURL.txt"));
			RunUntil(() => s.aoGameLink != null && s.aoAdLink != null);
			// When the request fails, both getters fall back to the same address.
			Assert.Equal("http://www.brand.example/", s.aoGameLink);
			Assert.Equal("http://www.brand.example/", s.aoAdLink);
		}

		[Fact]
		public void FlurryBindingDoesNothingOffIPhone()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			// Startup output from the first frames is let through and then cleared, so only the
			// binding calls could add lines.
			p.Do("wait 0.2");
			p.Clear();
			FlurryBinding.startSession("key");
			FlurryBinding.logEvent("m_Test");
			FlurryBinding.logEventWithParameters("m_Test", new Dictionary<string, string> { { "Fruit", "Apple" } });
			// Application.platform reports Android here, so none of the three calls may print
			// anything.
			Assert.Equal(RuntimePlatform.Android, Application.platform);
			Assert.Empty(p.Lines);
		}
	}
}
