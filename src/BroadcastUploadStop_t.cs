/*
 * Copies native BroadcastUploadStop_t payloads into the managed struct and hands them to managed
 * handlers. Any exception is routed to CallbackDispatcher.ExceptionHandler. Call-result handlers
 * are looked up by the API call handle, run once and then dropped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static partial class BroadcastUploadStop_t
		{
			/// <summary>
			/// Computed once from the struct layout and reported to the native side through
			/// OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.BroadcastUploadStop_t));
			private static readonly Dictionary<ulong, Action<Steamworks.BroadcastUploadStop_t, bool>> _callResultActions
			= new Dictionary<ulong, Action<Steamworks.BroadcastUploadStop_t, bool>>();
			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) {
				try {
					var callback = (Steamworks.BroadcastUploadStop_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.BroadcastUploadStop_t));
					_callbackAction(callback);
				} catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					Action<Steamworks.BroadcastUploadStop_t, bool> result;
					// A handle with no stored handler is ignored, and the payload is not read.
					if(_callResultActions.TryGetValue(hSteamAPICall, out result)) {
						var callback = (Steamworks.BroadcastUploadStop_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.BroadcastUploadStop_t));
						result(callback, bFailed);
						// Removal follows invocation, so if the handler throws, its entry stays in
						// the dictionary.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}
	}
}
