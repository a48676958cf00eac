using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Steamworks
{
	/// <summary>
	/// Builds the native pieces each wrapper registers with steam_api.
	/// </summary>
	public static class SteamCallbackBase
	{
		/// <summary>
		/// Native code keeps the function pointers for the life of the process, so the delegates
		/// behind them are kept here and never collected.
		/// </summary>
		private static readonly List<Delegate> _vtableDelegates = new List<Delegate>();

		public static IntPtr BuildVTable(CCallbackBaseVTable.RunCBDel runCallback, CCallbackBaseVTable.RunCRDel runCallResult, CCallbackBaseVTable.GetCallbackSizeBytesDel getCallbackSizeBytes)
		{
			lock (_vtableDelegates)
			{
				_vtableDelegates.Add(runCallback);
				_vtableDelegates.Add(runCallResult);
				_vtableDelegates.Add(getCallbackSizeBytes);
			}

			var vtable = new CCallbackBaseVTable
			{
				m_RunCallback = Marshal.GetFunctionPointerForDelegate(runCallback),
				m_RunCallResult = Marshal.GetFunctionPointerForDelegate(runCallResult),
				m_GetCallbackSizeBytes = Marshal.GetFunctionPointerForDelegate(getCallbackSizeBytes),
			};
			IntPtr vtablePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CCallbackBaseVTable)));
			Marshal.StructureToPtr(vtable, vtablePtr, false);
			return vtablePtr;
		}

		public static void BuildCCallbackBase(IntPtr vtablePtr, int callbackId, out CCallbackBase callbackBase, out GCHandle callbackBasePtr)
		{
			callbackBase = new CCallbackBase
			{
				m_vfptr = vtablePtr,
				m_nCallbackFlags = 0,
				m_iCallback = callbackId,
			};
			callbackBasePtr = GCHandle.Alloc(callbackBase, GCHandleType.Pinned);
		}
	}
}
