// Stand-in infrastructure: resets the service stand-ins' sign-in states (Engine.Reset calls it).
using System;

namespace UnityStub {
	public static class Services {
		// Signs out of every service, drops their event handlers and lifts UIManager's input block.
		public static void Reset() {
			TwitterAndroid.Reset();
			TwitterAndroidManager.Reset();
			FacebookAndroid.Reset();
			FacebookAndroidManager.Reset();
			GameCenterBinding.Reset();
			GameCenterManager.Reset();
			OpenFeintFacade.Reset();
			UIManager.instance = new UIManager();
		}

		// The signed-in account's name: the PLAYER_ALIAS setting, else the machine's user name.
		internal static string PlayerAlias() {
			string alias = Environment.GetEnvironmentVariable("PLAYER_ALIAS");
			return string.IsNullOrEmpty(alias) ? Environment.UserName : alias;
		}
	}
}
