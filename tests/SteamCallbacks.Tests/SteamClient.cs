using System;
using System.Runtime.InteropServices;
using Xunit;

// The wrappers keep process-wide state, and the steam_api stand-in too: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Steamworks.Tests
{
	/// <summary>
	/// Plays the Steam client's part through the steam_api stand-in's two delivery exports.
	/// </summary>
	internal static class SteamClient
	{
		[DllImport("steam_api", CallingConvention = CallingConvention.Cdecl)]
		private static extern int SteamStub_DeliverCallback(int iCallback, IntPtr pvParam, int cubParam);

		[DllImport("steam_api", CallingConvention = CallingConvention.Cdecl)]
		private static extern int SteamStub_CompleteCallResult(ulong hAPICall, IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bIOFailure);

		/// <summary>Delivers a zeroed payload of the given size; returns the objects reached.</summary>
		public static int DeliverCallback(int callbackId, int size)
		{
			IntPtr payload = Marshal.AllocHGlobal(size);
			try
			{
				for (int i = 0; i < size; i++)
				{
					Marshal.WriteByte(payload, i, 0);
				}
				return SteamStub_DeliverCallback(callbackId, payload, size);
			}
			finally
			{
				Marshal.FreeHGlobal(payload);
			}
		}

		public static int DeliverCallback<T>(int callbackId) where T : struct
		{
			return DeliverCallback(callbackId, Marshal.SizeOf<T>());
		}

		/// <summary>Completes a call with a zeroed payload of T; returns the objects reached.</summary>
		public static int CompleteCallResult<T>(ulong hAPICall, bool ioFailure) where T : struct
		{
			IntPtr payload = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
			try
			{
				Marshal.StructureToPtr(default(T), payload, false);
				return SteamStub_CompleteCallResult(hAPICall, payload, ioFailure);
			}
			finally
			{
				Marshal.FreeHGlobal(payload);
			}
		}

		public static SteamAPICall_t Handle(ulong value)
		{
			return new SteamAPICall_t { m_SteamAPICall = value };
		}
	}
}
