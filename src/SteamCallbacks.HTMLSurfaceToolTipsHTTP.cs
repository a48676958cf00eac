/*
 * Bridges native Steamworks callbacks and call results for several HTML surface and HTTP event
 * structs to managed delegates, with one nested static class per struct. BuildCallbackData creates
 * a vtable from the class's three static handlers, plus a pinned callback base tagged with the
 * struct's numeric id, once and lazily. Broadcast callbacks are registered with the native API
 * when the first subscriber arrives and unregistered when the last leaves, while call results are
 * registered natively per API call handle and kept in a handle-keyed dictionary until dispatched.
 * Native code then calls the handlers, which marshal the payload into the managed struct and route
 * any exception to CallbackDispatcher.ExceptionHandler.
 */
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static partial class HTML_StatusText_t
		{
			/// <summary>
			/// Marshalled byte size of the struct, computed once per class and handed back to
			/// native code by OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_StatusText_t));
			/// <summary>
			/// Pending call-result handlers keyed by the raw API call handle value; an entry lives
			/// from RegisterCallResult until its result is dispatched or UnregisterCallResult
			/// removes it.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_StatusText_t, bool>> _callResultActions = new();

			/// <summary>
			/// Counts entries in the multicast invocation list, so a null delegate counts as zero
			/// and the same delegate added twice counts as two.
			/// </summary>
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			/// <summary>
			/// BuildCallbackData runs first so the pinned base exists before its address is taken.
			/// Only the first subscriber triggers native registration: registering A when the count
			/// is 0 calls native and sets the action to A, while registering B sees a count of 1
			/// and only joins the multicast, leaving the count at 2.
			/// </summary>
			public static void RegisterCallback(System.Action<Steamworks.HTML_StatusText_t> action)
			{
				BuildCallbackData();
				if (CallbackCount == 0)
				{
					// Registers the pinned callback base under the same id that BuildCallbackData
					// gave the callback base.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4523);
				}

				// Added after the count check so that check sees the count from before this
				// subscriber.
				_callbackAction += action;
			}

			/// <summary>
			/// Throws when nothing is subscribed; otherwise removes the delegate and unregisters
			/// natively only when the count reaches zero. With A and B subscribed, removing A
			/// leaves a count of 1 and keeps the native registration, and removing B then
			/// unregisters it. Removing a delegate that was never added leaves the count unchanged.
			/// </summary>
			public static void UnregisterCallback(System.Action<Steamworks.HTML_StatusText_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new System.Exception("callback is already unregistered");
				}

				_callbackAction -= action;
				if (CallbackCount == 0)
				{
					// Reads the registered bit from the callback base flags and throws instead of
					// calling native unregister when that bit is clear.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Unlike RegisterCallback there is no count check, so every call result registers
			/// natively for its own handle. Dictionary.Add throws ArgumentException when the handle
			/// is already pending.
			/// </summary>
			public static void RegisterCallResult(System.Action<Steamworks.HTML_StatusText_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Calls native unregister only when the handle was still pending here. Unknown
			/// handles, and handles whose result OnRunCallResult already dispatched and removed,
			/// are a no-op.
			/// </summary>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			/// <summary>
			/// Idempotent. A zero _vtablePtr marks "not built yet", and once it is set later calls
			/// do nothing. Finding subscribers with no vtable throws rather than replacing the
			/// callback base they rely on.
			/// </summary>
			private static void BuildCallbackData()
			{
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					// The vtable is built first because BuildCCallbackBase takes its pointer
					// together with the callback id.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4523, out _callbackBase, out _callbackBasePtr);
				}
			}

			/// <summary>
			/// MonoPInvokeCallback marks the method as a native entry point under ahead-of-time
			/// compilation.
			/// </summary>
			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					var obj = (Steamworks.HTML_StatusText_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_StatusText_t));
					_callbackAction.Invoke(obj);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					if (_callResultActions.TryGetValue(hSteamAPICall, out var value))
					{
						var obj = (Steamworks.HTML_StatusText_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_StatusText_t));
						value(obj, bFailed);
						// The entry is removed only after the handler returns, so it is dispatched
						// once. If the handler throws, this line is skipped and the entry stays in
						// the dictionary.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
		}
		/// <summary>
		/// Same lifecycle as HTML_StatusText_t for HTML_ShowToolTip_t payloads, using callback id
		/// 4524. Here the per-class state is declared explicitly, and no state is shared between
		/// sibling classes.
		/// </summary>
		public static class HTML_ShowToolTip_t
		{
			/// <summary>
			/// Cached marshalled size of HTML_ShowToolTip_t, returned unchanged on every native
			/// size query.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_ShowToolTip_t));
			/// <summary>
			/// Multicast of broadcast subscribers; null when none are registered, which
			/// CallbackCount treats as zero.
			/// </summary>
			private static System.Action<Steamworks.HTML_ShowToolTip_t> _callbackAction;
			/// <summary>
			/// Stays zero until BuildCallbackData runs, and serves as that method's "already built"
			/// test.
			/// </summary>
			private static System.IntPtr _vtablePtr;
			/// <summary>
			/// Callback base built with the vtable and id 4524; UnregisterCallback reads its flags
			/// before native unregistration.
			/// </summary>
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Handle whose AddrOfPinnedObject supplies the native address passed to every register
			/// and unregister call in this class.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;
			/// <summary>
			/// Pending tooltip-show call results keyed by raw handle value.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_ShowToolTip_t, bool>> _callResultActions = new();

			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.HTML_ShowToolTip_t> action)
			{
				BuildCallbackData();
				if (CallbackCount == 0)
				{
					// The native registration id, 4524, matches the one passed to
					// BuildCCallbackBase.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4524);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.HTML_ShowToolTip_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new System.Exception("callback is already unregistered");
				}

				_callbackAction -= action;
				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.HTML_ShowToolTip_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// A second registration with a pending handle throws from Add.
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
				if (_vtablePtr == System.IntPtr.Zero)
				{
					// Guards against rebuilding the base while subscribers are attached to the
					// existing one.
					if (CallbackCount > 0)
					{
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4524, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					var obj = (Steamworks.HTML_ShowToolTip_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_ShowToolTip_t));
					_callbackAction.Invoke(obj);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					// A result for a handle with no entry is dropped without reading pvParam.
					if (_callResultActions.TryGetValue(hSteamAPICall, out var value))
					{
						var obj = (Steamworks.HTML_ShowToolTip_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_ShowToolTip_t));
						value(obj, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
		}
		/// <summary>
		/// Same lifecycle for HTML_UpdateToolTip_t payloads under callback id 4525.
		/// </summary>
		public static class HTML_UpdateToolTip_t
		{
			/// <summary>
			/// Cached marshalled size of HTML_UpdateToolTip_t.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_UpdateToolTip_t));
			private static System.Action<Steamworks.HTML_UpdateToolTip_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;
			/// <summary>
			/// Pending call results for this struct, kept separate from every other class's
			/// dictionary.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_UpdateToolTip_t, bool>> _callResultActions = new();

			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.HTML_UpdateToolTip_t> action)
			{
				BuildCallbackData();
				if (CallbackCount == 0)
				{
					// Only the first subscriber reaches here; the native registration uses id
					// 4525.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4525);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.HTML_UpdateToolTip_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new System.Exception("callback is already unregistered");
				}

				// Removing the last subscriber sets the delegate to null, which drives
				// CallbackCount to zero and triggers the native unregister below.
				_callbackAction -= action;
				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Each call result gets its own native registration against the shared pinned base.
			/// </summary>
			public static void RegisterCallResult(System.Action<Steamworks.HTML_UpdateToolTip_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// A false result from Remove means nothing is pending, so native unregister is
				// skipped.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData()
			{
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Builds the base under id 4525, the same id RegisterCallback passes to
					// native.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4525, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					var obj = (Steamworks.HTML_UpdateToolTip_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_UpdateToolTip_t));
					_callbackAction.Invoke(obj);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					if (_callResultActions.TryGetValue(hSteamAPICall, out var value))
					{
						var obj = (Steamworks.HTML_UpdateToolTip_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_UpdateToolTip_t));
						value(obj, bFailed);
						// Removal follows a successful handler call, so a later
						// UnregisterCallResult for this handle does nothing.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
		}
		/// <summary>
		/// Same lifecycle for HTML_HideToolTip_t payloads under callback id 4526.
		/// </summary>
		public static class HTML_HideToolTip_t
		{
			/// <summary>
			/// Cached marshalled size of HTML_HideToolTip_t.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_HideToolTip_t));
			private static System.Action<Steamworks.HTML_HideToolTip_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;
			/// <summary>
			/// Pending call results for HTML_HideToolTip_t keyed by handle value.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_HideToolTip_t, bool>> _callResultActions = new();

			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.HTML_HideToolTip_t> action)
			{
				BuildCallbackData();
				if (CallbackCount == 0)
				{
					// Native registration happens only for the first subscriber, using id 4526.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4526);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.HTML_HideToolTip_t> action)
			{
				if (CallbackCount == 0)
				{
					// Calling unregister with no subscribers throws, even for a delegate that was
					// never added.
					throw new System.Exception("callback is already unregistered");
				}

				_callbackAction -= action;
				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.HTML_HideToolTip_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Stored after the native registration, keyed by the handle's ulong value.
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
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Uses id 4526, matching the native registration in RegisterCallback.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4526, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					// Copies the native payload into a fresh managed struct for the subscribers.
					var obj = (Steamworks.HTML_HideToolTip_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_HideToolTip_t));
					_callbackAction.Invoke(obj);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					if (_callResultActions.TryGetValue(hSteamAPICall, out var value))
					{
						var obj = (Steamworks.HTML_HideToolTip_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_HideToolTip_t));
						// The failure flag from native code reaches the handler unchanged.
						value(obj, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
		}
		/// <summary>
		/// Same lifecycle for HTTPRequestCompleted_t under callback id 2101; the same pinned base
		/// serves both broadcast subscribers and per-request call results.
		/// </summary>
		public static class HTTPRequestCompleted_t
		{
			/// <summary>
			/// Cached marshalled size of HTTPRequestCompleted_t.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTTPRequestCompleted_t));
			private static System.Action<Steamworks.HTTPRequestCompleted_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;
			/// <summary>
			/// Pending completion handlers keyed by the handle value of each asynchronous call.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTTPRequestCompleted_t, bool>> _callResultActions = new();

			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.HTTPRequestCompleted_t> action)
			{
				BuildCallbackData();
				if (CallbackCount == 0)
				{
					// First subscriber registers id 2101 natively; later ones only extend the
					// multicast.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 2101);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.HTTPRequestCompleted_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new System.Exception("callback is already unregistered");
				}

				_callbackAction -= action;
				if (CallbackCount == 0)
				{
					// Throws when the registered bit is clear, after the delegate has already been
					// removed.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.HTTPRequestCompleted_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Add throws when the same request handle is registered twice while still pending.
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
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Builds the base with id 2101, the same id used for native registration.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 2101, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					var obj = (Steamworks.HTTPRequestCompleted_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTTPRequestCompleted_t));
					_callbackAction.Invoke(obj);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					// Dispatches only to the handler stored for this exact handle.
					if (_callResultActions.TryGetValue(hSteamAPICall, out var value))
					{
						var obj = (Steamworks.HTTPRequestCompleted_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTTPRequestCompleted_t));
						value(obj, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
		}
		/// <summary>
		/// Same lifecycle for HTTPRequestHeadersReceived_t under callback id 2102.
		/// </summary>
		public static class HTTPRequestHeadersReceived_t
		{
			/// <summary>
			/// Cached marshalled size of HTTPRequestHeadersReceived_t.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTTPRequestHeadersReceived_t));
			private static System.Action<Steamworks.HTTPRequestHeadersReceived_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;
			/// <summary>
			/// Pending header-received call results keyed by handle value.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTTPRequestHeadersReceived_t, bool>> _callResultActions = new();

			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			public static void RegisterCallback(System.Action<Steamworks.HTTPRequestHeadersReceived_t> action)
			{
				BuildCallbackData();
				if (CallbackCount == 0)
				{
					// Native registration with id 2102 happens only when the count was zero before
					// this subscriber.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 2102);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.HTTPRequestHeadersReceived_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new System.Exception("callback is already unregistered");
				}

				_callbackAction -= action;
				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new System.Exception("callback is not registered");
					}
					// Native unregister of the pinned base once the last subscriber has gone.
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			public static void RegisterCallResult(System.Action<Steamworks.HTTPRequestHeadersReceived_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Tracks the handler so OnRunCallResult can find it by handle.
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
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Builds the base with id 2102.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 2102, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					var obj = (Steamworks.HTTPRequestHeadersReceived_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTTPRequestHeadersReceived_t));
					_callbackAction.Invoke(obj);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					if (_callResultActions.TryGetValue(hSteamAPICall, out var value))
					{
						var obj = (Steamworks.HTTPRequestHeadersReceived_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTTPRequestHeadersReceived_t));
						value(obj, bFailed);
						// Each handle is dispatched once, and its entry is removed after the
						// handler returns.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
		}
		public static partial class HTTPRequestDataReceived_t
		{
			/// <summary>
			/// Subscriber multicast for HTTPRequestDataReceived_t, managed with the same
			/// count-based native registration as the classes above.
			/// </summary>
			private static System.Action<Steamworks.HTTPRequestDataReceived_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;

			/// <summary>
			/// Same invocation-list count, which decides when the native registration is made and
			/// removed.
			/// </summary>
			private static int CallbackCount => _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;

			/// <summary>
			/// Lazily builds the callback data, then registers id 2103 natively on the first
			/// subscriber only.
			/// </summary>
			public static void RegisterCallback(System.Action<Steamworks.HTTPRequestDataReceived_t> action)
			{
				BuildCallbackData();
				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 2103);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(System.Action<Steamworks.HTTPRequestDataReceived_t> action)
			{
				// Throws when there are no subscribers to remove.
				if (CallbackCount == 0)
				{
					throw new System.Exception("callback is already unregistered");
				}

				_callbackAction -= action;
				if (CallbackCount == 0)
				{
					// Checks the registered bit before native unregistration once the count
					// reaches zero.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the shared pinned base natively for this handle and records the handler,
			/// with duplicate pending handles rejected by Add.
			/// </summary>
			public static void RegisterCallResult(System.Action<Steamworks.HTTPRequestDataReceived_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Native unregister runs only when a pending entry for the handle was removed
				// here.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
		}
	}
}
