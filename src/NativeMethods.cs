/*
 * Binds the four steam_api exports that add and remove callback objects and call results, and
 * holds the callback ids for the utils and user-stats payloads. Each Register call is undone by
 * its matching Unregister call.
 */
using System;
using System.Runtime.InteropServices;

namespace Steamworks
{
	/// <summary>
	/// The Steam client's native library, and the callback ids the wrappers take from here.
	/// </summary>
	internal static class NativeMethods
	{
		internal const string NativeLibraryName = "steam_api";

		/// <summary>
		/// These values match the ids WrapperIdTests expects, and 1108 is also the id expected for
		/// GSStatsUnloaded_t.
		/// </summary>
		internal const int ISteamUtils_k_iCallback_IPCountry = 701;
		internal const int ISteamUserStats_k_iCallback_NumberOfCurrentPlayers = 1107;
		internal const int ISteamUserStats_k_iCallback_UserStatsUnloaded = 1108;
		internal const int ISteamUserStats_k_iCallback_UserAchievementIconFetched = 1109;
		internal const int ISteamUserStats_k_iCallback_GlobalAchievementPercentagesReady = 1110;
		internal const int ISteamUserStats_k_iCallback_LeaderboardUGCSet = 1111;
		internal const int ISteamUserStats_k_iCallback_GlobalStatsReceived = 1112;

		/// <summary>
		/// pCallback is the address of a pinned CCallbackBase. Native code reads its vtable and id
		/// and writes its flags byte.
		/// </summary>
		[DllImport(NativeLibraryName, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void SteamAPI_RegisterCallback(IntPtr pCallback, int iCallback);

		[DllImport(NativeLibraryName, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void SteamAPI_UnregisterCallback(IntPtr pCallback);

		/// <summary>
		/// Call results are keyed by handle, so unregistering one passes the same handle again.
		/// </summary>
		[DllImport(NativeLibraryName, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void SteamAPI_RegisterCallResult(IntPtr pCallback, ulong hAPICall);

		[DllImport(NativeLibraryName, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void SteamAPI_UnregisterCallResult(IntPtr pCallback, ulong hAPICall);
	}
}
