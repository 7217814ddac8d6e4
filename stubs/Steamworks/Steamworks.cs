// Plain stand-in for Steamworks.NET (namespace Steamworks) and the SteamManager class that its Unity sample adds
// to a game. No Steam client runs here: SteamManager.Initialized is false unless a test's own call sets it.
using System.Collections.Generic;

namespace Steamworks {
	public struct GameOverlayActivated_t {
		public byte m_bActive;
	}

	public class Callback<T> {
		public delegate void DispatchDelegate(T param);
		internal readonly DispatchDelegate handler;
		Callback(DispatchDelegate func) { handler = func; }
		internal static readonly List<Callback<T>> created = new List<Callback<T>>();
		public static Callback<T> Create(DispatchDelegate func) { var c = new Callback<T>(func); created.Add(c); return c; }
		public void Unregister() { created.Remove(this); }
	}

	public static class SteamAPI {
		/// <summary>
		/// Empty here; Steamworks.NET dispatches pending callbacks to their handlers from this
		/// call.
		/// </summary>
		public static void RunCallbacks() { }
	}

	public static class SteamUserStats {
		internal static readonly List<string> achievements = new List<string>();
		internal static int stores;
		public static bool SetAchievement(string pchName) { achievements.Add(pchName); return true; }
		public static bool StoreStats() { stores++; return true; }
	}
}

public class SteamManager {
	public static bool Initialized { get; internal set; }
}
