/*
 * Connects native Steam callbacks and call results to managed handlers, with one nested static
 * class per callback struct type and a numeric id that is passed both to native registration and
 * to the callback base. A class lazily builds a vtable from its static MonoPInvokeCallback methods
 * and a pinned callback base in BuildCallbackData, then hands the pinned address to the native
 * register calls. Broadcast callbacks are multicast: native registration happens when the first
 * handler joins, and native unregistration when the last one leaves. Call results are keyed by API
 * call handle and invoked with a failure flag. Native code calls back through the vtable, where
 * the raw pointer is copied into the managed struct and exceptions go to
 * CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using AOT;

namespace Steamworks {
	public static partial class SteamCallbacks {
		public static partial class LowBatteryPower_t {
			/// <summary>
			/// Pending call-result handlers keyed by the raw SteamAPICall_t value. An entry lives
			/// from RegisterCallResult until OnRunCallResult dispatches it or UnregisterCallResult
			/// drops it.
			/// </summary>
			private static readonly Dictionary<ulong, Action<Steamworks.LowBatteryPower_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.LowBatteryPower_t, bool>>();

			/// <summary>
			/// Unmanaged size of the struct in bytes, computed once when the type initializes and
			/// reported to native code by OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.LowBatteryPower_t));

			/// <summary>
			/// Adds a broadcast handler. BuildCallbackData must run first because the native call
			/// below needs the pinned callback base address.
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.LowBatteryPower_t> action) {
				BuildCallbackData();

				// The count is read before the handler is added, so only the 0-to-1 transition
				// registers natively. For example, a second RegisterCallback sees a count of 1 and
				// only joins the multicast delegate. Id 702 must match the id given to
				// BuildCCallbackBase.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 702);
				}

				_callbackAction += action;
			}

			/// <summary>
			/// Removes a handler and unregisters natively when none remain. Throws when no handler
			/// is subscribed at all.
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.LowBatteryPower_t> action) {
				if (CallbackCount == 0) {
					throw new Exception("callback is already unregistered");
				}

				// Delegate removal drops the last matching occurrence. Removing a handler that was
				// never added leaves the count unchanged, and no native call is made.
				_callbackAction -= action;

				// Only the 1-to-0 transition reaches native unregistration. With two handlers, the
				// first removal leaves a count of 1 and returns here.
				if (CallbackCount == 0) {
					// Requires the registered bit in the callback base flags. If that bit is clear
					// the method throws, and the delegate has already been removed by then.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Binds a handler to one specific API call handle. Dictionary.Add throws
			/// ArgumentException for a handle that is already pending, so one handle holds one
			/// action.
			/// </summary>
			public static void RegisterCallResult(Action<Steamworks.LowBatteryPower_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Cancels a pending call result. The native unregister runs only when the handle was
			/// in the dictionary, so an unknown or already dispatched handle is a no-op.
			/// </summary>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			/// <summary>
			/// Builds the vtable and callback base once. A nonzero _vtablePtr marks the work as
			/// done, so later calls return at once.
			/// </summary>
			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					// Building is refused while handlers are subscribed but no vtable exists.
					if (CallbackCount > 0) {
						throw new Exception("trying to build callback while callbacks are registered");
					}

					// The three static methods become the vtable entries. BuildCCallbackBase
					// returns the base and a GCHandle whose AddrOfPinnedObject is the address that
					// every native call in this class receives.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 702, out _callbackBase, out _callbackBasePtr);
				}
			}

			/// <summary>
			/// MonoPInvokeCallback marks this static method for ahead-of-time platforms, so native
			/// code can call it through the RunCBDel delegate type.
			/// </summary>
			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(IntPtr pvParam) {
				// Copies the native struct at pvParam into a managed value and runs every
				// subscribed handler. Exceptions are caught and passed to
				// CallbackDispatcher.ExceptionHandler instead of unwinding into the native caller.
				try {
					var data = (Steamworks.LowBatteryPower_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.LowBatteryPower_t));
					_callbackAction(data);
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// Entry point for call results. bFailed is marshalled as a single byte (I1) instead of
			/// the default four-byte Win32 BOOL.
			/// </summary>
			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall) {
				try {
					// Handles not in the dictionary, such as ones cancelled through
					// UnregisterCallResult, are ignored without reading pvParam.
					if (_callResultActions.TryGetValue(hSteamAPICall, out var action)) {
						var data = (Steamworks.LowBatteryPower_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.LowBatteryPower_t));
						action(data, bFailed);
						// Removing the entry after a normal run makes the registration one-shot,
						// so a later result for the same handle finds nothing.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// Native code asks for the payload size through this entry. It returns the precomputed
			/// _size, which is the value Marshal.SizeOf gave for the struct.
			/// </summary>
			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}

		/// <summary>
		/// Same dispatch pattern as LowBatteryPower_t above, bound to id 703 for both native
		/// registration and the callback base.
		/// </summary>
		public static class SteamAPICallCompleted_t {
			/// <summary>
			/// Multicast delegate holding all broadcast handlers. It is null when none are
			/// subscribed, which CallbackCount reads as zero.
			/// </summary>
			private static Action<Steamworks.SteamAPICallCompleted_t> _callbackAction;
			private static readonly Dictionary<ulong, Action<Steamworks.SteamAPICallCompleted_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamAPICallCompleted_t, bool>>();

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamAPICallCompleted_t));

			/// <summary>
			/// IntPtr.Zero until BuildCallbackData runs. Nothing in this class resets it, so the
			/// vtable and base are built at most once.
			/// </summary>
			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Handle to the callback base. Its pinned address is what the native register and
			/// unregister calls receive.
			/// </summary>
			private static GCHandle _callbackBasePtr;

			/// <summary>
			/// Number of entries in the invocation list. Adding the same handler twice gives 2, and
			/// each copy needs its own removal before native unregistration happens.
			/// </summary>
			private static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

			public static void RegisterCallback(Action<Steamworks.SteamAPICallCompleted_t> action) {
				BuildCallbackData();

				if (CallbackCount == 0) {
					// Runs for the first subscriber only, registering the pinned base with native
					// code under id 703.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 703);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.SteamAPICallCompleted_t> action) {
				if (CallbackCount == 0) {
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0) {
					// The flag checked here lives in the callback base that BuildCallbackData
					// produced for id 703.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(Action<Steamworks.SteamAPICallCompleted_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();

				// The raw ulong inside the handle serves both as the native key and as the
				// dictionary key, so OnRunCallResult can match the value native code passes back.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new Exception("trying to build callback while callbacks are registered");
					}

					// Passing this class's own static handlers ties native dispatch for id 703 to
					// the delegate and dictionary declared above.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 703, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(IntPtr pvParam) {
				try {
					var data = (Steamworks.SteamAPICallCompleted_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamAPICallCompleted_t));
					_callbackAction(data);
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall) {
				try {
					// Looks up the handle that native code passes back. The struct is read only
					// once a matching action exists.
					if (_callResultActions.TryGetValue(hSteamAPICall, out var action)) {
						var data = (Steamworks.SteamAPICallCompleted_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamAPICallCompleted_t));
						action(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// Reports the byte size of SteamAPICallCompleted_t computed at type initialization.
			/// </summary>
			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}

		/// <summary>
		/// Handler registry for id 704, with the same first-in, last-out native registration and
		/// one-shot call results as the classes above.
		/// </summary>
		public static class SteamShutdown_t {
			private static Action<Steamworks.SteamShutdown_t> _callbackAction;
			private static readonly Dictionary<ulong, Action<Steamworks.SteamShutdown_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamShutdown_t, bool>>();

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamShutdown_t));

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			/// <summary>
			/// Zero when _callbackAction is null. This is the value that gates both native
			/// registration and native unregistration below.
			/// </summary>
			private static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

			public static void RegisterCallback(Action<Steamworks.SteamShutdown_t> action) {
				BuildCallbackData();

				// Only the first subscriber registers id 704 natively. Later subscribers just
				// extend the delegate.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 704);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.SteamShutdown_t> action) {
				if (CallbackCount == 0) {
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				// Reaching zero here means the last handler was removed, so the native side is
				// released after the flag check.
				if (CallbackCount == 0) {
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(Action<Steamworks.SteamShutdown_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// The dictionary removal comes first, so the native unregister is skipped for
				// handles this class never stored.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new Exception("trying to build callback while callbacks are registered");
					}

					// Id 704 here must stay equal to the id in RegisterCallback, because the base
					// and the registration describe the same callback.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 704, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(IntPtr pvParam) {
				try {
					// Copies the payload from native memory before the multicast delegate runs, so
					// handlers receive a managed value.
					var data = (Steamworks.SteamShutdown_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamShutdown_t));
					_callbackAction(data);
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall) {
				try {
					if (_callResultActions.TryGetValue(hSteamAPICall, out var action)) {
						var data = (Steamworks.SteamShutdown_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamShutdown_t));
						// Each handle fires its action once on a normal return, then the entry is
						// removed.
						action(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}

		/// <summary>
		/// Handler registry for id 705. It follows the same lazy build, multicast callbacks and
		/// handle-keyed call results as the classes above.
		/// </summary>
		public static class CheckFileSignature_t {
			private static Action<Steamworks.CheckFileSignature_t> _callbackAction;
			private static readonly Dictionary<ulong, Action<Steamworks.CheckFileSignature_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.CheckFileSignature_t, bool>>();

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.CheckFileSignature_t));

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

			public static void RegisterCallback(Action<Steamworks.CheckFileSignature_t> action) {
				BuildCallbackData();

				if (CallbackCount == 0) {
					// Native registration under id 705 happens only when the count is still zero
					// before this handler is added.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 705);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.CheckFileSignature_t> action) {
				if (CallbackCount == 0) {
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0) {
					// Throws when the registered bit is not set in the base flags, and in that
					// case skips the native unregister.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(Action<Steamworks.CheckFileSignature_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// A second registration for a handle that is still pending makes Add throw.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Builds the vtable and pinned base for id 705 on the first call to any
					// register method.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 705, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(IntPtr pvParam) {
				try {
					// The payload is copied from pvParam using the managed layout of
					// CheckFileSignature_t.
					var data = (Steamworks.CheckFileSignature_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.CheckFileSignature_t));
					_callbackAction(data);
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall) {
				try {
					// Results for handles without a stored action are dropped silently.
					if (_callResultActions.TryGetValue(hSteamAPICall, out var action)) {
						var data = (Steamworks.CheckFileSignature_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.CheckFileSignature_t));
						action(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}

		/// <summary>
		/// Handler registry for id 714, built on the same pattern as the classes above.
		/// </summary>
		public static class GamepadTextInputDismissed_t {
			private static Action<Steamworks.GamepadTextInputDismissed_t> _callbackAction;
			private static readonly Dictionary<ulong, Action<Steamworks.GamepadTextInputDismissed_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.GamepadTextInputDismissed_t, bool>>();

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GamepadTextInputDismissed_t));

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

			public static void RegisterCallback(Action<Steamworks.GamepadTextInputDismissed_t> action) {
				BuildCallbackData();

				if (CallbackCount == 0) {
					// Registers id 714 natively when the first handler arrives.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 714);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.GamepadTextInputDismissed_t> action) {
				if (CallbackCount == 0) {
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0) {
					// Confirms the base is marked as registered before handing its address to
					// SteamAPI_UnregisterCallback.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(Action<Steamworks.GamepadTextInputDismissed_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// The base for id 714 is created once and then reused by every later
					// registration in this class.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 714, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(IntPtr pvParam) {
				try {
					var data = (Steamworks.GamepadTextInputDismissed_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GamepadTextInputDismissed_t));
					_callbackAction(data);
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall) {
				try {
					if (_callResultActions.TryGetValue(hSteamAPICall, out var action)) {
						var data = (Steamworks.GamepadTextInputDismissed_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GamepadTextInputDismissed_t));
						// The action receives the copied struct together with the native failure
						// flag.
						action(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}

		/// <summary>
		/// Handler registry for id 4604, using the same registration and dispatch rules as the
		/// other classes.
		/// </summary>
		public static class BroadcastUploadStart_t {
			private static Action<Steamworks.BroadcastUploadStart_t> _callbackAction;
			private static readonly Dictionary<ulong, Action<Steamworks.BroadcastUploadStart_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.BroadcastUploadStart_t, bool>>();

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.BroadcastUploadStart_t));

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

			public static void RegisterCallback(Action<Steamworks.BroadcastUploadStart_t> action) {
				BuildCallbackData();

				if (CallbackCount == 0) {
					// The first subscriber triggers native registration for id 4604.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4604);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.BroadcastUploadStart_t> action) {
				if (CallbackCount == 0) {
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0) {
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(Action<Steamworks.BroadcastUploadStart_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Stores the action under the raw handle so that OnRunCallResult can find it.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Id 4604 is passed to the callback base here and to native registration in
					// RegisterCallback.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4604, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(IntPtr pvParam) {
				try {
					var data = (Steamworks.BroadcastUploadStart_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.BroadcastUploadStart_t));
					_callbackAction(data);
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall) {
				try {
					if (_callResultActions.TryGetValue(hSteamAPICall, out var action)) {
						var data = (Steamworks.BroadcastUploadStart_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.BroadcastUploadStart_t));
						// Invokes the stored action, and the entry is removed only after the
						// action returns.
						action(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e) {
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// Returns the unmanaged size of BroadcastUploadStart_t.
				return _size;
			}
		}

		public static partial class BroadcastUploadStop_t {
			/// <summary>
			/// Multicast delegate for id 4605 handlers. This class follows the same
			/// first-subscriber and last-subscriber rules as the classes above.
			/// </summary>
			private static Action<Steamworks.BroadcastUploadStop_t> _callbackAction;

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			/// <summary>
			/// Counts the subscribed handlers. A null delegate counts as zero.
			/// </summary>
			private static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

			public static void RegisterCallback(Action<Steamworks.BroadcastUploadStop_t> action) {
				BuildCallbackData();

				if (CallbackCount == 0) {
					// Registers id 4605 natively only for the first handler.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4605);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.BroadcastUploadStop_t> action) {
				if (CallbackCount == 0) {
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0) {
					// Requires the registered flag before releasing id 4605 on the native side.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(Action<Steamworks.BroadcastUploadStop_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Inserts the handle after native registration. A duplicate pending handle makes
				// Add throw.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					// Makes the native unregister call only for handles that were actually
					// pending.
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new Exception("trying to build callback while callbacks are registered");
					}

					// Creates the vtable and the pinned base for id 4605 once, from this class's
					// static handlers.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4605, out _callbackBase, out _callbackBasePtr);
				}
			}
		}
	}
}
