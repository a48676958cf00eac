/*
 * Connects native callbacks for several HTML-surface structs to managed delegates. Each nested
 * static class handles one struct type and keeps its own static state. On first use, Register
 * builds a vtable of three static handlers and a pinned CCallbackBase stamped with that class's
 * number. The pinned address is what SteamAPI_RegisterCallback, SteamAPI_RegisterCallResult and
 * the matching unregister calls receive. When native code fires, OnRunCallback or OnRunCallResult
 * copies the raw pointer into the struct and passes it to the multicast delegate or to the action
 * stored under the call handle. Exceptions from handlers go to CallbackDispatcher.ExceptionHandler
 * and never unwind into the native caller.
 */
namespace Steamworks {
	public static partial class SteamCallbacks {
		public static partial class HTML_VerticalScroll_t {
			/// <summary>
			/// Computed once, when the class is first touched, and reported to native code by
			/// OnGetCallbackSizeBytes. It is the marshalled size of the struct, not its managed
			/// in-memory size.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_VerticalScroll_t));
			/// <summary>
			/// Pending one-shot call results, keyed by the raw ulong handle. Every call result of
			/// this struct type shares the one pinned CCallbackBase, so the handle is the only
			/// thing that tells them apart. An entry lives from RegisterCallResult until its result
			/// is delivered or UnregisterCallResult removes it.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_VerticalScroll_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_VerticalScroll_t, bool>>();
			/// <summary>
			/// Multicast delegate for broadcast callbacks; null means no subscribers. The length of
			/// its invocation list decides when the native registration is added and when it is
			/// dropped.
			/// </summary>
			private static System.Action<Steamworks.HTML_VerticalScroll_t> _callbackAction;
			/// <summary>
			/// Stays IntPtr.Zero until BuildCallbackData first runs. That zero test is the only
			/// thing that stops the vtable and callback object from being built a second time.
			/// </summary>
			private static System.IntPtr _vtablePtr;
			/// <summary>
			/// Managed value returned by BuildCCallbackBase together with the handle.
			/// UnregisterCallback reads its flag bits before unregistering natively.
			/// </summary>
			private static Steamworks.CCallbackBase _callbackBase;
			/// <summary>
			/// AddrOfPinnedObject only works on a pinned handle, so this handle must come back from
			/// BuildCCallbackBase already pinned. The same address is passed to each register and
			/// unregister call.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			/// <summary>
			/// MonoPInvokeCallback marks this static method as an entry point native code can call
			/// under ahead-of-time compilation. The signature must keep matching RunCBDel.
			/// </summary>
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				// pvParam points at a native buffer laid out as the struct. PtrToStructure copies
				// it into a managed value before any handler runs, so handlers work on that copy.
				try {
					Steamworks.HTML_VerticalScroll_t data = (Steamworks.HTML_VerticalScroll_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_VerticalScroll_t));
					// Calls each subscribed handler in the order it was added. If one throws, the
					// handlers after it in the list are skipped, because the single catch wraps
					// the whole invocation.
					_callbackAction.Invoke(data);
				} catch (System.Exception ex) {
					// Catching here keeps managed exceptions from crossing back into the native
					// caller that invoked this method through the vtable.
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			/// <summary>
			/// Called by native code when a call result arrives. The handle is matched against
			/// pending entries; a handle not in the dictionary, for example one cancelled through
			/// UnregisterCallResult, is dropped without reading pvParam.
			/// </summary>
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.HTML_VerticalScroll_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						// The struct is marshalled whatever bFailed says, and the flag is passed
						// to the action unchanged, so the action sees both.
						Steamworks.HTML_VerticalScroll_t data = (Steamworks.HTML_VerticalScroll_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_VerticalScroll_t));
						action.Invoke(data, bFailed);
						// The entry is removed only after the action returns. An action that
						// throws jumps to the catch first, so its entry stays in the dictionary.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
			/// <summary>
			/// Turns the multicast delegate into a subscriber count. Example: after adding handlers
			/// A and B the count is 2; removing A leaves 1; removing B leaves the delegate null and
			/// the count 0.
			/// </summary>
			private static int CallbackCount {
				get {
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			/// <summary>
			/// BuildCallbackData runs before the count check, so the pinned address exists when the
			/// first subscriber triggers native registration.
			/// </summary>
			public static void RegisterCallback(System.Action<Steamworks.HTML_VerticalScroll_t> action) {
				BuildCallbackData();
				// Only the first subscriber registers natively; later ones just join the multicast
				// delegate. Native code therefore holds one registration, however many handlers
				// there are.
				if (CallbackCount == 0) {
					// 4512 must match the number this class passes to BuildCCallbackBase in
					// BuildCallbackData.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4512);
				}
				// The handler is added after the native call, so if that call throws, the handler
				// is not added and the count stays zero.
				_callbackAction += action;
			}
			/// <summary>
			/// Delegate subtraction removes the last matching occurrence. A handler that was never
			/// added leaves the count unchanged, so nothing is unregistered natively.
			/// </summary>
			public static void UnregisterCallback(System.Action<Steamworks.HTML_VerticalScroll_t> action) {
				// Throws when there are no subscribers at all, rather than doing nothing.
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				// Native unregistration happens only when the last handler leaves, mirroring the
				// first-subscriber registration in RegisterCallback.
				if (CallbackCount == 0) {
					// Checks the Registered bit in the managed _callbackBase. If the bit is clear,
					// the method throws before calling native code, but after the handler has
					// already been removed from the delegate.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			/// <summary>
			/// Each call handle gets its own native registration on the shared pinned object.
			/// Dictionary.Add throws ArgumentException if the handle is already pending, and by
			/// then SteamAPI_RegisterCallResult has already run.
			/// </summary>
			public static void RegisterCallResult(System.Action<Steamworks.HTML_VerticalScroll_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			/// <summary>
			/// Calls native code only when the handle was pending, so unknown or already-delivered
			/// handles do nothing. Because the dictionary is empty until RegisterCallResult runs,
			/// this never reaches native code before BuildCallbackData has built the handle.
			/// </summary>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			/// <summary>
			/// Builds the vtable from the three static handlers, then the callback object from that
			/// vtable. The order matters because BuildCCallbackBase takes the vtable pointer as
			/// input.
			/// </summary>
			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					// Having subscribers while no vtable exists is treated as an inconsistent
					// state, so the build is refused with an exception.
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(new CCallbackBaseVTable.RunCBDel(OnRunCallback), new CCallbackBaseVTable.RunCRDel(OnRunCallResult), new CCallbackBaseVTable.GetCallbackSizeBytesDel(OnGetCallbackSizeBytes));
					// Fills both _callbackBase and _callbackBasePtr, stamped with the same number
					// that RegisterCallback passes to native code.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4512, out _callbackBase, out _callbackBasePtr);
				}
			}
		}
		/// <summary>
		/// Same flow as HTML_VerticalScroll_t, for Steamworks.HTML_LinkAtPosition_t under number
		/// 4513; the members are just declared in a different order.
		/// </summary>
		public static class HTML_LinkAtPosition_t {
			/// <summary>
			/// Marshalled size of HTML_LinkAtPosition_t, reported to native code by
			/// OnGetCallbackSizeBytes in this class.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_LinkAtPosition_t));
			private static System.Action<Steamworks.HTML_LinkAtPosition_t> _callbackAction;
			/// <summary>
			/// Keyed by the raw ulong inside SteamAPICall_t, not by the wrapper struct itself.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_LinkAtPosition_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_LinkAtPosition_t, bool>>();
			private static System.IntPtr _vtablePtr;
			private static Steamworks.CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
			private static int CallbackCount {
				get {
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			public static void RegisterCallback(System.Action<Steamworks.HTML_LinkAtPosition_t> action) {
				BuildCallbackData();
				// The first subscriber triggers native registration; later ones only extend the
				// delegate.
				if (CallbackCount == 0) {
					// 4513 must match the number passed to BuildCCallbackBase a few lines below.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4513);
				}
				_callbackAction += action;
			}
			public static void UnregisterCallback(System.Action<Steamworks.HTML_LinkAtPosition_t> action) {
				// With zero subscribers this throws instead of treating the call as a no-op.
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				// Count 0 here means the last handler was just removed, which is the point where
				// the native registration is released.
				if (CallbackCount == 0) {
					// Throws if the Registered flag is not set in the managed _callbackBase,
					// leaving the native side untouched.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			public static void RegisterCallResult(System.Action<Steamworks.HTML_LinkAtPosition_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// The native registration comes before the dictionary insert, so a duplicate
				// handle fails only after native code has been told about it.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// A false result from Remove means the handle was never pending or was already
				// delivered, and native code is not called.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			private static void BuildCallbackData() {
				// The vtable is built only once per class; every later Register call skips this
				// block.
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(new CCallbackBaseVTable.RunCBDel(OnRunCallback), new CCallbackBaseVTable.RunCRDel(OnRunCallResult), new CCallbackBaseVTable.GetCallbackSizeBytesDel(OnGetCallbackSizeBytes));
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4513, out _callbackBase, out _callbackBasePtr);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					// PtrToStructure returns a boxed copy, which the cast unboxes into a local
					// value.
					Steamworks.HTML_LinkAtPosition_t data = (Steamworks.HTML_LinkAtPosition_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_LinkAtPosition_t));
					// _callbackAction is read at dispatch time, so the handlers present at that
					// moment are the ones that run.
					_callbackAction.Invoke(data);
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.HTML_LinkAtPosition_t, bool> action;
					// Results for handles that are not pending are ignored silently.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						Steamworks.HTML_LinkAtPosition_t data = (Steamworks.HTML_LinkAtPosition_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_LinkAtPosition_t));
						action.Invoke(data, bFailed);
						// Removing the entry makes each result one-shot; a second delivery for the
						// same handle finds nothing and is ignored.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}
		/// <summary>
		/// Same flow for Steamworks.HTML_JSAlert_t under number 4514.
		/// </summary>
		public static class HTML_JSAlert_t {
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_JSAlert_t));
			/// <summary>
			/// Null until the first RegisterCallback call; CallbackCount treats null as zero.
			/// </summary>
			private static System.Action<Steamworks.HTML_JSAlert_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_JSAlert_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_JSAlert_t, bool>>();
			private static System.IntPtr _vtablePtr;
			private static Steamworks.CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
			private static int CallbackCount {
				get {
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			public static void RegisterCallback(System.Action<Steamworks.HTML_JSAlert_t> action) {
				BuildCallbackData();
				if (CallbackCount == 0) {
					// 4514 must match the number passed to BuildCCallbackBase in this class.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4514);
				}
				_callbackAction += action;
			}
			public static void UnregisterCallback(System.Action<Steamworks.HTML_JSAlert_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				// If the same handler was added twice, one subtraction removes only one copy, and
				// native registration stays in place.
				_callbackAction -= action;
				if (CallbackCount == 0) {
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			public static void RegisterCallResult(System.Action<Steamworks.HTML_JSAlert_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// A handle can be pending only once; adding it again throws.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					// A vtable that is still zero while handlers exist stops the build with an
					// exception.
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(new CCallbackBaseVTable.RunCBDel(OnRunCallback), new CCallbackBaseVTable.RunCRDel(OnRunCallResult), new CCallbackBaseVTable.GetCallbackSizeBytesDel(OnGetCallbackSizeBytes));
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4514, out _callbackBase, out _callbackBasePtr);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					Steamworks.HTML_JSAlert_t data = (Steamworks.HTML_JSAlert_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_JSAlert_t));
					// Throws if no handler is subscribed at dispatch time; the catch below then
					// passes the exception to ExceptionHandler.
					_callbackAction.Invoke(data);
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.HTML_JSAlert_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						Steamworks.HTML_JSAlert_t data = (Steamworks.HTML_JSAlert_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_JSAlert_t));
						// bFailed is passed through unchanged next to the marshalled struct.
						action.Invoke(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}
		/// <summary>
		/// Same flow for Steamworks.HTML_JSConfirm_t under number 4515.
		/// </summary>
		public static class HTML_JSConfirm_t {
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_JSConfirm_t));
			private static System.Action<Steamworks.HTML_JSConfirm_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_JSConfirm_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_JSConfirm_t, bool>>();
			private static System.IntPtr _vtablePtr;
			private static Steamworks.CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
			private static int CallbackCount {
				get {
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			public static void RegisterCallback(System.Action<Steamworks.HTML_JSConfirm_t> action) {
				BuildCallbackData();
				if (CallbackCount == 0) {
					// 4515 must match the number passed to BuildCCallbackBase in this class.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4515);
				}
				_callbackAction += action;
			}
			public static void UnregisterCallback(System.Action<Steamworks.HTML_JSConfirm_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				// Native unregistration waits until the delegate is empty.
				if (CallbackCount == 0) {
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			public static void RegisterCallResult(System.Action<Steamworks.HTML_JSConfirm_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// The action is stored under the raw handle that OnRunCallResult later receives as
				// hSteamAPICall.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					// Runs only for a handle that was pending, so it always uses an address that
					// BuildCallbackData has already built.
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(new CCallbackBaseVTable.RunCBDel(OnRunCallback), new CCallbackBaseVTable.RunCRDel(OnRunCallResult), new CCallbackBaseVTable.GetCallbackSizeBytesDel(OnGetCallbackSizeBytes));
					// The number stamped here, 4515, is the same one RegisterCallback registers.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4515, out _callbackBase, out _callbackBasePtr);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					Steamworks.HTML_JSConfirm_t data = (Steamworks.HTML_JSConfirm_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_JSConfirm_t));
					// Handlers receive their own copy of the struct, not the native buffer.
					_callbackAction.Invoke(data);
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.HTML_JSConfirm_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						Steamworks.HTML_JSConfirm_t data = (Steamworks.HTML_JSConfirm_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_JSConfirm_t));
						action.Invoke(data, bFailed);
						// One-shot removal; it is skipped if the action throws.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}
		/// <summary>
		/// Same flow for Steamworks.HTML_FileOpenDialog_t under number 4516.
		/// </summary>
		public static class HTML_FileOpenDialog_t {
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_FileOpenDialog_t));
			private static System.Action<Steamworks.HTML_FileOpenDialog_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_FileOpenDialog_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_FileOpenDialog_t, bool>>();
			private static System.IntPtr _vtablePtr;
			private static Steamworks.CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
			private static int CallbackCount {
				get {
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			public static void RegisterCallback(System.Action<Steamworks.HTML_FileOpenDialog_t> action) {
				BuildCallbackData();
				if (CallbackCount == 0) {
					// 4516 must match the number passed to BuildCCallbackBase in this class.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4516);
				}
				_callbackAction += action;
			}
			public static void UnregisterCallback(System.Action<Steamworks.HTML_FileOpenDialog_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				if (CallbackCount == 0) {
					// Throws if the managed flags lack the Registered bit, before native
					// unregistration.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			public static void RegisterCallResult(System.Action<Steamworks.HTML_FileOpenDialog_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// The dictionary insert comes after the native registration.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					// Refuses to build while handlers are present without a vtable.
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(new CCallbackBaseVTable.RunCBDel(OnRunCallback), new CCallbackBaseVTable.RunCRDel(OnRunCallResult), new CCallbackBaseVTable.GetCallbackSizeBytesDel(OnGetCallbackSizeBytes));
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4516, out _callbackBase, out _callbackBasePtr);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					Steamworks.HTML_FileOpenDialog_t data = (Steamworks.HTML_FileOpenDialog_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_FileOpenDialog_t));
					// An exception from any handler stops the rest of the list and goes to
					// ExceptionHandler.
					_callbackAction.Invoke(data);
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.HTML_FileOpenDialog_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						Steamworks.HTML_FileOpenDialog_t data = (Steamworks.HTML_FileOpenDialog_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_FileOpenDialog_t));
						action.Invoke(data, bFailed);
						// The entry is dropped after delivery, so later results for this handle
						// are ignored.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}
		/// <summary>
		/// Same flow for Steamworks.HTML_NewWindow_t under number 4521.
		/// </summary>
		public static class HTML_NewWindow_t {
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_NewWindow_t));
			private static System.Action<Steamworks.HTML_NewWindow_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_NewWindow_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_NewWindow_t, bool>>();
			private static System.IntPtr _vtablePtr;
			private static Steamworks.CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
			private static int CallbackCount {
				get {
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			public static void RegisterCallback(System.Action<Steamworks.HTML_NewWindow_t> action) {
				BuildCallbackData();
				if (CallbackCount == 0) {
					// 4521 must match the number passed to BuildCCallbackBase in this class.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4521);
				}
				_callbackAction += action;
			}
			public static void UnregisterCallback(System.Action<Steamworks.HTML_NewWindow_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				// Subtracting a handler that was never added leaves the delegate and the count
				// unchanged.
				_callbackAction -= action;
				if (CallbackCount == 0) {
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			public static void RegisterCallResult(System.Action<Steamworks.HTML_NewWindow_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Duplicate pending handles make Add throw after the native registration has been
				// made.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// Unknown handles do nothing.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(new CCallbackBaseVTable.RunCBDel(OnRunCallback), new CCallbackBaseVTable.RunCRDel(OnRunCallResult), new CCallbackBaseVTable.GetCallbackSizeBytesDel(OnGetCallbackSizeBytes));
					// The pinned object built here is the one native code calls back through for
					// this struct.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4521, out _callbackBase, out _callbackBasePtr);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					Steamworks.HTML_NewWindow_t data = (Steamworks.HTML_NewWindow_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_NewWindow_t));
					// Handlers added later than this dispatch are not called for it.
					_callbackAction.Invoke(data);
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.HTML_NewWindow_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						Steamworks.HTML_NewWindow_t data = (Steamworks.HTML_NewWindow_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_NewWindow_t));
						action.Invoke(data, bFailed);
						// Runs only if the action returned normally.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}
		/// <summary>
		/// Same flow for Steamworks.HTML_SetCursor_t under number 4522.
		/// </summary>
		public static class HTML_SetCursor_t {
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_SetCursor_t));
			private static System.Action<Steamworks.HTML_SetCursor_t> _callbackAction;
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_SetCursor_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_SetCursor_t, bool>>();
			private static System.IntPtr _vtablePtr;
			private static Steamworks.CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
			private static int CallbackCount {
				get {
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			public static void RegisterCallback(System.Action<Steamworks.HTML_SetCursor_t> action) {
				BuildCallbackData();
				if (CallbackCount == 0) {
					// 4522 must match the number passed to BuildCCallbackBase in this class.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4522);
				}
				_callbackAction += action;
			}
			public static void UnregisterCallback(System.Action<Steamworks.HTML_SetCursor_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				// The last handler leaving releases the native registration.
				if (CallbackCount == 0) {
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}
			public static void RegisterCallResult(System.Action<Steamworks.HTML_SetCursor_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// The stored action runs at most once, from OnRunCallResult.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					// Native unregistration happens only for handles still pending in the
					// dictionary.
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(new CCallbackBaseVTable.RunCBDel(OnRunCallback), new CCallbackBaseVTable.RunCRDel(OnRunCallResult), new CCallbackBaseVTable.GetCallbackSizeBytesDel(OnGetCallbackSizeBytes));
					// Built once per class, guarded by the _vtablePtr zero test above.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4522, out _callbackBase, out _callbackBasePtr);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					Steamworks.HTML_SetCursor_t data = (Steamworks.HTML_SetCursor_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_SetCursor_t));
					// Invokes every subscriber with the same marshalled copy.
					_callbackAction.Invoke(data);
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.HTML_SetCursor_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						Steamworks.HTML_SetCursor_t data = (Steamworks.HTML_SetCursor_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_SetCursor_t));
						action.Invoke(data, bFailed);
						// Removes the delivered handle so the dictionary holds only pending
						// results.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception ex) {
					CallbackDispatcher.ExceptionHandler(ex);
				}
			}
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// Marshalled size of HTML_SetCursor_t, computed once at type initialisation.
				return _size;
			}
		}
		public static partial class HTML_StatusText_t {
			/// <summary>
			/// Same kind of state as the other nested classes, but with no size field and no
			/// call-result dictionary declared alongside it.
			/// </summary>
			private static System.Action<Steamworks.HTML_StatusText_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static Steamworks.CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
		}
	}
}
