/*
 * Each nested static class below connects one Steamworks message struct to managed handlers. On
 * first use it builds a native callback object whose vtable points at its own static
 * OnRunCallback, OnRunCallResult and OnGetCallbackSizeBytes, and keeps that object through a
 * GCHandle. Broadcast subscribers are combined into one multicast delegate: the native
 * registration is made when the first subscriber arrives and dropped when the last one leaves.
 * One-shot call results are kept in a dictionary keyed by the API call handle and removed once
 * delivered. Native code passes a pointer that is marshaled into a copy of the struct before any
 * handler runs, and handler exceptions go to CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		/// <summary>
		/// Inside this nested class the bare name SteamAppInstalled_t resolves to the class itself,
		/// so the payload struct is always written as Steamworks.SteamAppInstalled_t. All state is
		/// static, so every caller shares one native callback object for this message id.
		/// </summary>
		public static class SteamAppInstalled_t
        {
			/// <summary>
			/// Counts the handlers in the multicast delegate and returns 0 when it is null. Adding
			/// the same action twice counts as 2, so it also takes two unregistrations to get back
			/// to 0.
			/// </summary>
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			/// <summary>
			/// Builds the native object first so that _callbackBasePtr is valid, then registers
			/// natively only on the change from 0 to 1 subscribers. Later subscribers are only
			/// combined into the delegate. The delegate is extended after the native call, so if
			/// that call throws, no subscriber is recorded.
			/// </summary>
			public static void RegisterCallback(System.Action<Steamworks.SteamAppInstalled_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackId);
				}

				_callbackAction += action;
			}

			/// <summary>
			/// Throws when nothing is subscribed. Delegate subtraction removes the last matching
			/// occurrence, and an action that was never added leaves the count unchanged, so no
			/// native call follows. The native unregistration happens only when the count reaches
			/// 0, after the registered bit is checked. If that bit is clear, the method throws
			/// after the delegate has already been emptied.
			/// </summary>
			public static void UnregisterCallback(System.Action<Steamworks.SteamAppInstalled_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Pairs one handler with one API call handle. The native registration is made before
			/// the dictionary insert. Because Dictionary.Add throws on a key that is already
			/// present, a handle that is still pending makes Add throw after the native
			/// registration call has been made.
			/// </summary>
			public static void RegisterCallResult(System.Action<Steamworks.SteamAppInstalled_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Handles not in the dictionary, including ones already delivered by OnRunCallResult,
			/// are ignored. Calling this twice, or after delivery, therefore makes no native call.
			/// </summary>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			/// <summary>
			/// Builds the native structures once. A nonzero _vtablePtr marks them as built, so
			/// later calls return at once. The guard keeps the rule that subscribers never exist
			/// without the native object they were registered through.
			/// </summary>
			private static void BuildCallbackData()
			{
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					// The vtable holds pointers to the three static handlers below. Because they
					// are static, native code can reach them without an instance.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// _callbackBase and _callbackBasePtr are set here and reused by every later
					// native call. The same _callbackId goes both into the base object and into
					// SteamAPI_RegisterCallback.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackId, out _callbackBase, out _callbackBasePtr);
				}
			}

			#region MonoPInvokeCallback
			/// <summary>
			/// MonoPInvokeCallback marks a static method that native code calls through a function
			/// pointer; ahead-of-time compiled runtimes require this for such entry points.
			/// </summary>
			[AOT.MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				try
				{
					// PtrToStructure copies the native payload into a managed struct, so after
					// this line the handlers no longer depend on the native memory.
					var o = Marshal.PtrToStructure<Steamworks.SteamAppInstalled_t>(pvParam);
					// Invokes every subscriber in the order they were added. If one subscriber
					// throws, the ones after it are not called. With no subscribers the null
					// delegate throws NullReferenceException, which the catch passes on like any
					// other handler exception.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					// Exceptions are not allowed to leave a method that native code calls; they go
					// to the shared handler instead.
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.SteamAppInstalled_t, bool> callResultAction;
					// Only handles registered through RegisterCallResult are dispatched. Others,
					// including a second delivery of a handle already handled, fall through
					// silently. bFailed is passed to the handler unchanged.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var o = Marshal.PtrToStructure<Steamworks.SteamAppInstalled_t>(pvParam);
						callResultAction(o, bFailed);
						// Removal happens after the handler returns, so each handle is delivered
						// at most once. If the handler throws, control jumps to the catch and the
						// entry stays in the dictionary. If the handler calls UnregisterCallResult
						// for its own handle, this Remove finds nothing.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// The native side asks for the payload size through this entry, and it gets the cached
			/// value.
			/// </summary>
			[AOT.MonoPInvokeCallback]
			private static System.Int32 OnGetCallbackSizeBytes()
			{
				return _size;
			}
			#endregion

			/// <summary>
			/// Marshal.SizeOf gives the unmanaged size of the struct. It is computed once during
			/// static initialization rather than on every native query.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.SteamAppInstalled_t));
			/// <summary>
			/// Multicast delegate of broadcast subscribers. It is null when there are none, which
			/// CallbackCount reads as 0.
			/// </summary>
			private static System.Action<Steamworks.SteamAppInstalled_t> _callbackAction;
			/// <summary>
			/// Pending call-result handlers, keyed by the raw handle value m_SteamAPICall. Each
			/// entry lives from RegisterCallResult until it is delivered or passed to
			/// UnregisterCallResult.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.SteamAppInstalled_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.SteamAppInstalled_t, bool>>();

			/// <summary>
			/// Stays IntPtr.Zero until BuildCallbackData runs. Nothing in this class resets it, so
			/// the build happens at most once.
			/// </summary>
			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Its AddrOfPinnedObject address is how native code knows this class. Every register
			/// and unregister call must pass that same address.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			/// <summary>
			/// Message id read by both BuildCCallbackBase and SteamAPI_RegisterCallback, so
			/// changing it changes both at once.
			/// </summary>
			private const int _callbackId = 3901;
		}

		/// <summary>
		/// Same structure as SteamAppInstalled_t above, for the Steamworks.SteamAppUninstalled_t
		/// payload and its own id. Its static state is separate, so registrations here never touch
		/// the other class.
		/// </summary>
		public static class SteamAppUninstalled_t
        {
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			/// <summary>
			/// Worked sequence: RegisterCallback(a) with a count of 0 registers natively and leaves
			/// the count at 1. RegisterCallback(b) then only combines delegates, giving a count of
			/// 2.
			/// </summary>
			public static void RegisterCallback(System.Action<Steamworks.SteamAppUninstalled_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackId);
				}

				_callbackAction += action;
			}

			/// <summary>
			/// Continuing: UnregisterCallback(a) drops the count to 1 and keeps the native
			/// registration. UnregisterCallback(b) drops it to 0, checks the registered flag and
			/// unregisters natively. A further call then throws "callback is already unregistered".
			/// </summary>
			public static void UnregisterCallback(System.Action<Steamworks.SteamAppUninstalled_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.SteamAppUninstalled_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				// The handle is registered with the same base object address used for broadcast
				// registration, so one native object serves both kinds of delivery.
				// OnRunCallResult tells them apart by handle.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData()
			{
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackId, out _callbackBase, out _callbackBasePtr);
				}
			}

			#region MonoPInvokeCallback
			[AOT.MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				try
				{
					var o = Marshal.PtrToStructure<Steamworks.SteamAppUninstalled_t>(pvParam);
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.SteamAppUninstalled_t, bool> callResultAction;
					// Example: after RegisterCallResult for handle 7, a delivery carrying 7 runs
					// the handler once and removes it. A later delivery carrying 7, or any value
					// never registered, does nothing.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var o = Marshal.PtrToStructure<Steamworks.SteamAppUninstalled_t>(pvParam);
						callResultAction(o, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static System.Int32 OnGetCallbackSizeBytes()
			{
				return _size;
			}
			#endregion

			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.SteamAppUninstalled_t));
			private static System.Action<Steamworks.SteamAppUninstalled_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.SteamAppUninstalled_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.SteamAppUninstalled_t, bool>>();

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			/// <summary>
			/// Both the base object and the native registration read this constant, so they cannot
			/// drift apart.
			/// </summary>
			private const int _callbackId = 3902;
		}

		/// <summary>
		/// Bridge for the Steamworks.DlcInstalled_t payload. Apart from the type and the id 1005,
		/// it follows the same flow as the classes above.
		/// </summary>
		public static class DlcInstalled_t
        {
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.DlcInstalled_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackId);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.DlcInstalled_t> action)
			{
				// Calling this while CallbackCount is 0 throws before _callbackBase is read. That
				// includes calls made before any RegisterCallback, when the native structures were
				// never built.
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.DlcInstalled_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// If nothing was ever registered, the dictionary is empty and this returns without
				// reading _callbackBasePtr, so it works even before BuildCallbackData has run.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData()
			{
				// Example: the first RegisterCallback or RegisterCallResult finds _vtablePtr at
				// zero and builds. Every later call sees a nonzero pointer and skips straight to
				// registration.
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackId, out _callbackBase, out _callbackBasePtr);
				}
			}

			#region MonoPInvokeCallback
			[AOT.MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				try
				{
					var o = Marshal.PtrToStructure<Steamworks.DlcInstalled_t>(pvParam);
					// If a handler unregisters itself during this call, _callbackAction changes,
					// but the invocation already under way finishes with the delegate it started
					// with, because delegates are immutable.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.DlcInstalled_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var o = Marshal.PtrToStructure<Steamworks.DlcInstalled_t>(pvParam);
						callResultAction(o, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static System.Int32 OnGetCallbackSizeBytes()
			{
				return _size;
			}
			#endregion

			/// <summary>
			/// This is the struct's size under its marshaling layout, which is what the native side
			/// copies, not its managed size.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.DlcInstalled_t));
			private static System.Action<Steamworks.DlcInstalled_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.DlcInstalled_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.DlcInstalled_t, bool>>();

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private const int _callbackId = 1005;
		}

		/// <summary>
		/// Bridge for Steamworks.RegisterActivationCodeResponse_t. It offers both broadcast
		/// subscription and per-handle call results through the same native object.
		/// </summary>
		public static class RegisterActivationCodeResponse_t
        {
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.RegisterActivationCodeResponse_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackId);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.RegisterActivationCodeResponse_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// A handle can be registered while broadcast subscribers exist. OnRunCallback and
			/// OnRunCallResult are separate vtable entries, and each reads only its own field, so
			/// each kind of delivery reaches only its own handlers.
			/// </summary>
			public static void RegisterCallResult(System.Action<Steamworks.RegisterActivationCodeResponse_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData()
			{
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					// Reached from both RegisterCallback and RegisterCallResult; whichever of the
					// two runs first builds the structures.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackId, out _callbackBase, out _callbackBasePtr);
				}
			}

			#region MonoPInvokeCallback
			[AOT.MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				try
				{
					var o = Marshal.PtrToStructure<Steamworks.RegisterActivationCodeResponse_t>(pvParam);
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.RegisterActivationCodeResponse_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var o = Marshal.PtrToStructure<Steamworks.RegisterActivationCodeResponse_t>(pvParam);
						// The struct is marshaled and handed over even when bFailed is true, so
						// the handler gets the payload together with the flag and decides for
						// itself.
						callResultAction(o, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static System.Int32 OnGetCallbackSizeBytes()
			{
				return _size;
			}
			#endregion

			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.RegisterActivationCodeResponse_t));
			private static System.Action<Steamworks.RegisterActivationCodeResponse_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.RegisterActivationCodeResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.RegisterActivationCodeResponse_t, bool>>();

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private const int _callbackId = 1008;
		}

		/// <summary>
		/// Bridge for Steamworks.NewLaunchQueryParameters_t, with its own static state and id.
		/// </summary>
		public static class NewLaunchQueryParameters_t
        {
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.NewLaunchQueryParameters_t> action)
			{
				BuildCallbackData();

				// The decision rests on CallbackCount rather than a separate flag, which ties
				// native registration to the delegate. The first subscriber after the count falls
				// back to 0 registers natively again and reuses the base object built earlier.
				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackId);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.NewLaunchQueryParameters_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					// k_ECallbackFlagsRegistered is tested as a bit mask, so other bits set in
					// m_nCallbackFlags do not affect the check.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.NewLaunchQueryParameters_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData()
			{
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackId, out _callbackBase, out _callbackBasePtr);
				}
			}

			#region MonoPInvokeCallback
			[AOT.MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				try
				{
					var o = Marshal.PtrToStructure<Steamworks.NewLaunchQueryParameters_t>(pvParam);
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.NewLaunchQueryParameters_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var o = Marshal.PtrToStructure<Steamworks.NewLaunchQueryParameters_t>(pvParam);
						callResultAction(o, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static System.Int32 OnGetCallbackSizeBytes()
			{
				return _size;
			}
			#endregion

			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.NewLaunchQueryParameters_t));
			private static System.Action<Steamworks.NewLaunchQueryParameters_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.NewLaunchQueryParameters_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.NewLaunchQueryParameters_t, bool>>();

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private const int _callbackId = 1014;
		}

		/// <summary>
		/// Bridge for Steamworks.AppProofOfPurchaseKeyResponse_t, following the same flow with its
		/// own id.
		/// </summary>
		public static class AppProofOfPurchaseKeyResponse_t
        {
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.AppProofOfPurchaseKeyResponse_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackId);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.AppProofOfPurchaseKeyResponse_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.AppProofOfPurchaseKeyResponse_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Dictionary.Remove returns true only when the handle was pending, and that result
				// decides whether the native unregister call is made.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData()
			{
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackId, out _callbackBase, out _callbackBasePtr);
				}
			}

			#region MonoPInvokeCallback
			[AOT.MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				try
				{
					var o = Marshal.PtrToStructure<Steamworks.AppProofOfPurchaseKeyResponse_t>(pvParam);
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.AppProofOfPurchaseKeyResponse_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var o = Marshal.PtrToStructure<Steamworks.AppProofOfPurchaseKeyResponse_t>(pvParam);
						// Subscribers and call-result handlers receive separate struct copies,
						// since each dispatch path runs its own PtrToStructure.
						callResultAction(o, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static System.Int32 OnGetCallbackSizeBytes()
			{
				return _size;
			}
			#endregion

			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.AppProofOfPurchaseKeyResponse_t));
			private static System.Action<Steamworks.AppProofOfPurchaseKeyResponse_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.AppProofOfPurchaseKeyResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.AppProofOfPurchaseKeyResponse_t, bool>>();

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private const int _callbackId = 1021;
		}

		public static partial class FileDetailsResult_t
        {
			/// <summary>
			/// Bridge for Steamworks.FileDetailsResult_t. Unlike the classes above, it writes its
			/// id as the literal 1023 in two places instead of a named constant.
			/// </summary>
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.FileDetailsResult_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					// This literal must equal the one passed to BuildCCallbackBase in
					// BuildCallbackData, so the two have to be changed together.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1023);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.FileDetailsResult_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.FileDetailsResult_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData()
			{
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Same literal as in RegisterCallback; the base object and the native
					// registration must carry the same id.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1023, out _callbackBase, out _callbackBasePtr);
				}
			}

			#region MonoPInvokeCallback
			[AOT.MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				try
				{
					var o = Marshal.PtrToStructure<Steamworks.FileDetailsResult_t>(pvParam);
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.FileDetailsResult_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var o = Marshal.PtrToStructure<Steamworks.FileDetailsResult_t>(pvParam);
						callResultAction(o, bFailed);
						// As in the other classes, the entry is removed only after a normal
						// return, so a handle whose handler throws stays in the dictionary.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback]
			private static System.Int32 OnGetCallbackSizeBytes()
			{
				return _size;
			}
			#endregion

			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.FileDetailsResult_t));
			/// <summary>
			/// The fields here are declared in a different order from the other classes. Static
			/// initializers run in textual order, but none of these initializers reads another
			/// field, so the order has no effect.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FileDetailsResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FileDetailsResult_t, bool>>();

			private static System.Action<Steamworks.FileDetailsResult_t> _callbackAction;

			private static IntPtr _vtablePtr = IntPtr.Zero;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
		}
	}
}
