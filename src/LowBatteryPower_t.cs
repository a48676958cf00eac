/*
 * Holds the subscriber event, native callback pointers and a count helper for LowBatteryPower_t,
 * with other partial-class members completing the logic.
 */
using System;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static partial class LowBatteryPower_t
		{
			private static event Action<global::Steamworks.LowBatteryPower_t> _callbackAction;
			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;
			
			private static int CallbackCount
			{
				get
				{
					// Counts every invocation list entry, including duplicates, and returns 0 for
					// a null event.
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
		}
	}
}
