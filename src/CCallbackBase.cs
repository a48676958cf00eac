using System;
using System.Runtime.InteropServices;

namespace Steamworks
{
	/// <summary>
	/// The native callback object that steam_api holds while it is registered: a pointer to its
	/// vtable, the flags byte the native side writes, and the callback id. A class, so the pinned
	/// object is the very one whose flags the wrappers read.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class CCallbackBase
	{
		public const byte k_ECallbackFlagsRegistered = 0x01;

		public IntPtr m_vfptr;
		public byte m_nCallbackFlags;
		public int m_iCallback;
	}

	/// <summary>
	/// The vtable native code calls through: three function pointers in this order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class CCallbackBaseVTable
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void RunCBDel(IntPtr pvParam);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void RunCRDel(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bIOFailure, ulong hSteamAPICall);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate int GetCallbackSizeBytesDel();

		public IntPtr m_RunCallback;
		public IntPtr m_RunCallResult;
		public IntPtr m_GetCallbackSizeBytes;
	}
}
