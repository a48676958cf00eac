/*
 * Connects Steam's native callback and call-result dispatch for GetVideoURLResult_t to managed
 * delegates. BuildCallbackData lazily builds one pinned CCallbackBase whose vtable points at the
 * three static handlers, and both kinds of registration share it. Callback subscribers are merged
 * into one multicast delegate. The native side is registered when the first subscriber is added
 * and unregistered when the last is removed. Call results are keyed by API call handle and removed
 * once they fire or are unregistered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static class GetVideoURLResult_t
		{
			private static Action<Steamworks.GetVideoURLResult_t> _callbackAction;
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
#pragma warning disable 169
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
#pragma warning restore 169
			/// <summary>
			/// IntPtr.Zero means the vtable and callback base have not been built yet.
			/// </summary>
			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Pinned handle whose address is passed to every native register and unregister call.
			/// </summary>
			private static GCHandle _callbackBasePtr;
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GetVideoURLResult_t));
			private static readonly Dictionary<ulong, Action<Steamworks.GetVideoURLResult_t, bool>> _callResultActions
			= new Dictionary<ulong, Action<Steamworks.GetVideoURLResult_t, bool>>();
			/// <summary>
			/// Returns 0 when the delegate is null, otherwise the number of subscribers in the
			/// multicast list.
			/// </summary>
			private static int CallbackCount { get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; } }
			public static void RegisterCallback(Action<Steamworks.GetVideoURLResult_t> action) {
				BuildCallbackData();
				// Native registration happens only on the change from zero subscribers to one; a
				// second subscriber just extends the delegate.
				if (CallbackCount == 0) NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), (int)SteamworksCallbackID.GetVideoURLResult_t);
				_callbackAction += action;
			}
			public static void UnregisterCallback(Action<Steamworks.GetVideoURLResult_t> action) {
				if (CallbackCount == 0) throw new Exception("callback is already unregistered");
				// Removing a delegate that was never added leaves the count unchanged, so the
				// native side stays registered.
				_callbackAction -= action;
				if (CallbackCount == 0) {
					// Reads the native registered flag on the shared callback base before asking
					// Steam to unregister.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) throw new Exception("callback is not registered");
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			public static void RegisterCallResult(Action<Steamworks.GetVideoURLResult_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Dictionary.Add throws on a duplicate handle, and by then the native registration
				// call has already been made.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// The native unregister call is made only for a handle that was still pending.
				if(_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					// Rebuilding while subscribers exist would replace the callback base they are
					// registered with.
					if (CallbackCount > 0) throw new Exception("trying to build callback while callbacks are registered");
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, (int)SteamworksCallbackID.GetVideoURLResult_t, out _callbackBase, out _callbackBasePtr);
				}
			}
			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) {
				try {
					var callback = (Steamworks.GetVideoURLResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.GetVideoURLResult_t));
					// Runs every subscriber in the multicast list in the order they were added.
					_callbackAction(callback);
				} catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					Action<Steamworks.GetVideoURLResult_t, bool> result;
					if(_callResultActions.TryGetValue(hSteamAPICall, out result)) {
						var callback = (Steamworks.GetVideoURLResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.GetVideoURLResult_t));
						result(callback, bFailed);
						// Removing the entry after the call means each handle's handler runs at
						// most once.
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
