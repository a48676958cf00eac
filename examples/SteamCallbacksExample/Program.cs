using System;
using System.Runtime.InteropServices;
using Steamworks;

// Subscribe to a Steam callback.
Action<LowBatteryPower_t> onLowBattery = data => Console.WriteLine("LowBatteryPower_t callback arrived");
SteamCallbacks.LowBatteryPower_t.RegisterCallback(onLowBattery);

// Await the result of an asynchronous call on the handle that the call returned.
var hApiCall = new SteamAPICall_t { m_SteamAPICall = 1 };
SteamCallbacks.NumberOfCurrentPlayers_t.RegisterCallResult(
	(result, ioFailure) => Console.WriteLine($"NumberOfCurrentPlayers_t result arrived for call {hApiCall.m_SteamAPICall}, I/O failure: {ioFailure}"),
	hApiCall);

// The Steam client's part: it sends the callback and completes the call.
SteamClient.DeliverCallback(702, default(LowBatteryPower_t));
SteamClient.CompleteCallResult(hApiCall.m_SteamAPICall, default(NumberOfCurrentPlayers_t), false);

SteamCallbacks.LowBatteryPower_t.UnregisterCallback(onLowBattery);
Console.WriteLine("Unsubscribed from LowBatteryPower_t");

/// <summary>
/// Plays the Steam client through the steam_api stand-in's two delivery exports.
/// </summary>
static class SteamClient
{
	[DllImport("steam_api", CallingConvention = CallingConvention.Cdecl)]
	private static extern int SteamStub_DeliverCallback(int iCallback, IntPtr pvParam, int cubParam);

	[DllImport("steam_api", CallingConvention = CallingConvention.Cdecl)]
	private static extern int SteamStub_CompleteCallResult(ulong hAPICall, IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bIOFailure);

	public static void DeliverCallback<T>(int callbackId, T payload) where T : struct
	{
		IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
		Marshal.StructureToPtr(payload, buffer, false);
		SteamStub_DeliverCallback(callbackId, buffer, Marshal.SizeOf<T>());
		Marshal.FreeHGlobal(buffer);
	}

	public static void CompleteCallResult<T>(ulong hAPICall, T payload, bool ioFailure) where T : struct
	{
		IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
		Marshal.StructureToPtr(payload, buffer, false);
		SteamStub_CompleteCallResult(hAPICall, buffer, ioFailure);
		Marshal.FreeHGlobal(buffer);
	}
}
