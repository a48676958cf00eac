/*
 * Connects native Steam API callbacks and call results to managed delegates, with one nested
 * static class per result struct, each tied to a fixed callback id. On first use, each class
 * builds a native vtable that points at its three static handlers, plus a pinned callback base.
 * The broadcast callback path and the per-call result path share that one base. Callback
 * subscribers are folded into a single multicast delegate: the class registers with native code
 * when the first one arrives and unregisters when the last one leaves. Call results sit in a map
 * from API call handle to action, and each entry is dropped once its result is delivered or it is
 * unregistered. Native code calls back into OnRunCallback or OnRunCallResult, which copy the
 * payload into the managed struct and send any exception to the dispatcher's handler rather than
 * letting it reach native code.
 */
namespace Steamworks {
	public static partial class SteamCallbacks {
		public static partial class LicensesUpdated_t {
			/// <summary>
			/// Byte size of the marshalled struct, computed once when this class is first used and
			/// reported to native code by OnGetCallbackSizeBytes. The Steamworks prefix is needed
			/// on every struct reference, because inside this nested class the bare name would
			/// resolve to the class itself, not the struct.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.LicensesUpdated_t));

			/// <summary>
			/// Pending call results keyed by the raw API call handle. An entry lives from
			/// RegisterCallResult until OnRunCallResult delivers it or UnregisterCallResult removes
			/// it.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.LicensesUpdated_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.LicensesUpdated_t, bool>>();

			/// <summary>
			/// Multicast delegate holding every callback subscriber. Null means there are none,
			/// which CallbackCount reports as zero.
			/// </summary>
			private static System.Action<Steamworks.LicensesUpdated_t> _callbackAction;
			/// <summary>
			/// Address of the native vtable. It stays IntPtr.Zero until BuildCallbackData runs and
			/// is the only built-once flag this class checks.
			/// </summary>
			private static System.IntPtr _vtablePtr;
			/// <summary>
			/// Managed callback base produced by BuildCallbackData. UnregisterCallback reads its
			/// flags to test the registered bit.
			/// </summary>
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Handle whose AddrOfPinnedObject supplies the address given to every native register
			/// and unregister call. AddrOfPinnedObject works only on a pinned handle, so this
			/// handle must come from BuildCallbackData before any of those calls.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			/// <summary>
			/// Id passed to SteamAPI_RegisterCallback and written into the base, so only this kind
			/// of result is routed here.
			/// </summary>
			private const int k_iCallback = 125;

			private static int CallbackCount {
				get {
					// Counts the entries in the invocation list. For example, after
					// RegisterCallback(A) and RegisterCallback(B) it is 2; the same action added
					// twice also counts twice.
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.LicensesUpdated_t> action) {
				// Building comes first because the native call below needs the pinned base
				// address.
				BuildCallbackData();
				// Native registration happens only for the first subscriber. Later ones just join
				// the multicast delegate, so native code holds one registration however many
				// actions are attached.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				// The action is added after the count check. If these steps were swapped, the
				// count would already be nonzero at the check and the native registration would
				// never be made.
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.LicensesUpdated_t> action) {
				// Throws only when there are no subscribers at all. Removing an action that was
				// never added, while others remain, does not throw and leaves the count unchanged.
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				// Delegate removal takes out the last matching occurrence of the action. If
				// nothing matches, the list stays as it was.
				_callbackAction -= action;
				// Only removing the last subscriber releases the native registration, mirroring
				// the first-subscriber rule in RegisterCallback. With A and B attached, removing A
				// leaves a count of 1 and makes no native call; removing B then reaches 0.
				if (CallbackCount == 0) {
					// Tests the registered bit on the callback base before asking native code to
					// unregister. If the bit is clear, an exception is thrown and the native call
					// is skipped, but the delegate has already been removed by then.
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					// The vtable and pinned base stay in place afterwards, so a later
					// RegisterCallback skips the build and registers the same address again.
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.LicensesUpdated_t, bool> action, SteamAPICall_t hApiCall) {
				// Call results use the same vtable and pinned base as callbacks, so this also
				// builds them on first use.
				BuildCallbackData();
				// Ties the pinned base to this API call handle, which native code later passes
				// back to OnRunCallResult as hSteamAPICall.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Dictionary.Add throws ArgumentException for a handle that already has a pending
				// action, so each handle holds one action at a time.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// The native unregister call is made only if the handle was pending here. An
				// unknown or already delivered handle is a no-op.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			/// <summary>
			/// Lazily creates the native-facing state shared by both registration paths. Every
			/// public register method calls it before touching _callbackBasePtr.
			/// </summary>
			private static void BuildCallbackData() {
				// A zero vtable pointer marks the not-yet-built state. Once it is set, later calls
				// return at once and reuse the same base.
				if (_vtablePtr == System.IntPtr.Zero) {
					// Refuses to build while subscribers exist. In normal use RegisterCallback
					// builds before adding any action, so the count is zero here.
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					// The three static handlers are turned into delegates for the native vtable,
					// in the order: run callback, run call result, report size.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Fills _callbackBase and the pinned _callbackBasePtr using this class's id.
					// Both outputs feed every later native call in this class.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			/// <summary>
			/// Marks the handler for ahead-of-time runtimes so native code can call this static
			/// method through the named delegate type.
			/// </summary>
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				// The whole body is wrapped so that no exception, whether from marshalling or from
				// a subscriber, unwinds into the native caller.
				try {
					// Copies the native payload into a new managed struct. Each subscriber
					// receives this copy by value.
					var data = (Steamworks.LicensesUpdated_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.LicensesUpdated_t));
					// Runs subscribers in the order they were added. If one throws, the remaining
					// ones are not run and the exception goes to the handler below.
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					// Passes the exception to the shared dispatcher handler instead of rethrowing
					// it.
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// Same ahead-of-time marking, here for the call-result delegate type with its failure
			/// flag and handle.
			/// </summary>
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.LicensesUpdated_t, bool> action;
					// Results for handles not in the map are ignored without reading the payload,
					// such as a handle already removed by UnregisterCallResult.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						var data = (Steamworks.LicensesUpdated_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.LicensesUpdated_t));
						// The failure flag from native code is passed through unchanged as the
						// action's second argument.
						action.Invoke(data, bFailed);
						// Makes call results one-shot. For example, RegisterCallResult(a, h) adds
						// h; OnRunCallResult(p, false, h) runs a with the struct and false, then
						// removes h; a later UnregisterCallResult(h) finds nothing and makes no
						// native call.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// Native code asks for the payload size through this entry. It returns the value
			/// cached at type initialization rather than measuring the struct each time.
			/// </summary>
			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				return _size;
			}
		}
		// callback ValidateAuthTicketResponse_t = 143
		public static class ValidateAuthTicketResponse_t {
			/// <summary>
			/// Subscribers for this struct. The fields have the same roles as in LicensesUpdated_t,
			/// only declared in a different order.
			/// </summary>
			private static System.Action<Steamworks.ValidateAuthTicketResponse_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			/// <summary>
			/// Id registered natively by RegisterCallback and stored in the base by
			/// BuildCallbackData.
			/// </summary>
			private const int k_iCallback = 143;
			
			/// <summary>
			/// Static readonly initializers run in declaration order, but none of these reads
			/// another, so the changed order does not affect their values.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.ValidateAuthTicketResponse_t));

			/// <summary>
			/// Each nested class has its own map and base, so a handle registered here never
			/// reaches another class's handlers.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.ValidateAuthTicketResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.ValidateAuthTicketResponse_t, bool>>();

			private static int CallbackCount {
				get {
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.ValidateAuthTicketResponse_t> action) {
				BuildCallbackData();
				// Only the first subscriber triggers the native registration; later ones only
				// extend the delegate.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.ValidateAuthTicketResponse_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				// When removal empties the list, the delegate becomes null, which CallbackCount
				// reads as zero.
				_callbackAction -= action;
				if (CallbackCount == 0) {
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						// Thrown after the delegate is already gone, so the subscriber list stays
						// empty even though the native registration is left alone.
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.ValidateAuthTicketResponse_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// Uses the base built above; the native side links it to this handle until
				// delivery or unregistration.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// A second registration for the same pending handle throws here.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// Remove reports whether the handle was pending, and that result alone decides
				// whether native code is told.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					// Built once per class; the delegates wrap this class's own static handlers,
					// not those of any other class.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					var data = (Steamworks.ValidateAuthTicketResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.ValidateAuthTicketResponse_t));
					// Invokes the combined delegate with the struct copied just above.
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.ValidateAuthTicketResponse_t, bool> action;
					// Only handles registered through RegisterCallResult in this class are found
					// here.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						var data = (Steamworks.ValidateAuthTicketResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.ValidateAuthTicketResponse_t));
						action.Invoke(data, bFailed);
						// Dropping the handle after delivery means a repeat delivery for it falls
						// through the lookup and does nothing.
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// Returns the size computed once from the struct layout.
				return _size;
			}
		}
		// callback MicroTxnAuthorizationResponse_t = 152
		public static class MicroTxnAuthorizationResponse_t {
			/// <summary>
			/// Multicast subscribers; null when none are attached.
			/// </summary>
			private static System.Action<Steamworks.MicroTxnAuthorizationResponse_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private const int k_iCallback = 152;
			
			/// <summary>
			/// Cached marshalled size of the struct, reported to native code on request.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.MicroTxnAuthorizationResponse_t));

			/// <summary>
			/// Map from raw API call handle to its pending one-shot action.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.MicroTxnAuthorizationResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.MicroTxnAuthorizationResponse_t, bool>>();

			private static int CallbackCount {
				get {
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.MicroTxnAuthorizationResponse_t> action) {
				BuildCallbackData();
				// Native registration happens once for the first subscriber, using the id in
				// k_iCallback.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.MicroTxnAuthorizationResponse_t> action) {
				if (CallbackCount == 0) {
					// Unregistering with no subscribers is treated as an error rather than
					// ignored.
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				if (CallbackCount == 0) {
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					// Releases the native registration but keeps the vtable and pinned base for
					// reuse.
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.MicroTxnAuthorizationResponse_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// Registers the pinned base for this specific handle before the action is stored
				// in the map.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// Unknown handles are skipped silently, with no native call.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					// Three handlers go into the vtable: broadcast callback, call result, and
					// payload size.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					var data = (Steamworks.MicroTxnAuthorizationResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.MicroTxnAuthorizationResponse_t));
					// Every attached subscriber receives the same copied struct.
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.MicroTxnAuthorizationResponse_t, bool> action;
					// Handles missing from the map are ignored, and their payload is never read.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						var data = (Steamworks.MicroTxnAuthorizationResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.MicroTxnAuthorizationResponse_t));
						action.Invoke(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// Returns the cached size.
				return _size;
			}
		}
		// callback EncryptedAppTicketResponse_t = 154
		public static class EncryptedAppTicketResponse_t {
			/// <summary>
			/// Subscribers for this struct, combined into one delegate.
			/// </summary>
			private static System.Action<Steamworks.EncryptedAppTicketResponse_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private const int k_iCallback = 154;
			
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.EncryptedAppTicketResponse_t));

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.EncryptedAppTicketResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.EncryptedAppTicketResponse_t, bool>>();

			private static int CallbackCount {
				get {
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.EncryptedAppTicketResponse_t> action) {
				// The build runs before the count check so the pinned address exists for the
				// native call.
				BuildCallbackData();
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.EncryptedAppTicketResponse_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				// Removes one occurrence of the action; native unregistration follows only if none
				// remain.
				_callbackAction -= action;
				if (CallbackCount == 0) {
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.EncryptedAppTicketResponse_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// Native registration for this handle comes first, then the map entry below.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				// The map decides whether native code is contacted; a handle removed twice makes
				// only one native call.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				// The build happens at most once, since it sets _vtablePtr to a nonzero address.
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					// Marshals from the native pointer into a fresh managed struct.
					var data = (Steamworks.EncryptedAppTicketResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.EncryptedAppTicketResponse_t));
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.EncryptedAppTicketResponse_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						// The struct is copied only for a known handle, so stray results cost no
						// marshalling.
						var data = (Steamworks.EncryptedAppTicketResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.EncryptedAppTicketResponse_t));
						action.Invoke(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// The cached size is shared by both handler paths.
				return _size;
			}
		}
		// callback GetAuthSessionTicketResponse_t = 163
		public static class GetAuthSessionTicketResponse_t {
			/// <summary>
			/// Subscribers for this struct, held in one multicast delegate.
			/// </summary>
			private static System.Action<Steamworks.GetAuthSessionTicketResponse_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private const int k_iCallback = 163;
			
			/// <summary>
			/// The size is measured once from the struct layout when the class initializes.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.GetAuthSessionTicketResponse_t));

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GetAuthSessionTicketResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GetAuthSessionTicketResponse_t, bool>>();

			private static int CallbackCount {
				get {
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.GetAuthSessionTicketResponse_t> action) {
				BuildCallbackData();
				// Later subscribers skip the native call because the count is already nonzero.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.GetAuthSessionTicketResponse_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				// If the action is not in the list, the count is unchanged and no native call
				// follows.
				_callbackAction -= action;
				if (CallbackCount == 0) {
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.GetAuthSessionTicketResponse_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// Shares the lazily built base with the callback path.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				// A nonzero pointer means the base is already built and pinned.
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					// Any marshalling or subscriber exception is caught below and passed to the
					// dispatcher.
					var data = (Steamworks.GetAuthSessionTicketResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GetAuthSessionTicketResponse_t));
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.GetAuthSessionTicketResponse_t, bool> action;
					// The lookup by handle selects which single action receives this result.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						var data = (Steamworks.GetAuthSessionTicketResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GetAuthSessionTicketResponse_t));
						action.Invoke(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// The size is reported to native code from the cached field.
				return _size;
			}

		}
		// callback GameWebCallback_t = 164
		public static class GameWebCallback_t {

			/// <summary>
			/// Multicast subscribers for this struct; the count is zero while this is null.
			/// </summary>
			private static System.Action<Steamworks.GameWebCallback_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private const int k_iCallback = 164;
			
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.GameWebCallback_t));

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GameWebCallback_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GameWebCallback_t, bool>>();

			private static int CallbackCount {
				get {
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.GameWebCallback_t> action) {
				BuildCallbackData();
				// Registers the pinned base with native code only when no subscriber exists yet.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.GameWebCallback_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				// Removal precedes the count check, so the check sees the list after this action
				// is gone.
				_callbackAction -= action;
				if (CallbackCount == 0) {
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.GameWebCallback_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// Links the handle to the shared pinned base in native code.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				// The vtable and base are created together on the first registration of either
				// kind.
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					// A copy of the native payload is taken before any subscriber runs.
					var data = (Steamworks.GameWebCallback_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GameWebCallback_t));
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.GameWebCallback_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						// Only pending handles get a copied payload and an invoked action.
						var data = (Steamworks.GameWebCallback_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GameWebCallback_t));
						action.Invoke(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// Returns the size cached at type initialization.
				return _size;
			}
		}
		// callback StoreAuthURLResponse_t = 165
		public static class StoreAuthURLResponse_t {
			/// <summary>
			/// Subscribers for this struct, combined into one delegate.
			/// </summary>
			private static System.Action<Steamworks.StoreAuthURLResponse_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			private const int k_iCallback = 165;
			
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.StoreAuthURLResponse_t));

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.StoreAuthURLResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.StoreAuthURLResponse_t, bool>>();

			private static int CallbackCount {
				get {
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.StoreAuthURLResponse_t> action) {
				BuildCallbackData();
				// The first subscriber alone causes the native registration for this id.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.StoreAuthURLResponse_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				// Reaching zero subscribers triggers the registered-bit check and the native
				// unregister.
				if (CallbackCount == 0) {
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.StoreAuthURLResponse_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// Stores the handle's native registration against the shared pinned base.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				// Builds lazily, so an unused class never creates a vtable or pins a base.
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					var data = (Steamworks.StoreAuthURLResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.StoreAuthURLResponse_t));
					// The copied struct is passed to each subscriber in the order they were added.
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.StoreAuthURLResponse_t, bool> action;
					// The lookup keeps results for unregistered handles from reaching any action.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						var data = (Steamworks.StoreAuthURLResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.StoreAuthURLResponse_t));
						action.Invoke(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// Returns the marshalled struct size to native code.
				return _size;
			}
		}
		// callback UserStatsReceived_t = 1101
		public static partial class UserStatsReceived_t {
			/// <summary>
			/// Multicast subscribers for this struct; the same rules apply as in the classes above.
			/// </summary>
			private static System.Action<Steamworks.UserStatsReceived_t> _callbackAction;
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.UserStatsReceived_t));

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.UserStatsReceived_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.UserStatsReceived_t, bool>>();
			/// <summary>
			/// Declared after the other fields, but as a constant it is fixed at compile time and
			/// independent of their initialization.
			/// </summary>
			private const int k_iCallback = 1101;

			private static int CallbackCount {
				get {
					return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length;
				}
			}

			/// <summary>
			/// Registers the callback.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void RegisterCallback(System.Action<Steamworks.UserStatsReceived_t> action) {
				BuildCallbackData();
				// Native registration is made only when the first subscriber attaches.
				if (CallbackCount == 0) {
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), k_iCallback);
				}
				_callbackAction += action;
			}

			/// <summary>
			/// Unregisters the callback. Note that this does not remove the vtable, 
			/// so it would still discover this callback afterwards. It is recommended that you avoid
			/// registering and unregistering your callbacks often.
			/// </summary>
			/// <param name="action">Action.</param>
			public static void UnregisterCallback(System.Action<Steamworks.UserStatsReceived_t> action) {
				if (CallbackCount == 0) {
					throw new System.Exception("callback is already unregistered");
				}
				_callbackAction -= action;
				// The native registration is released only after the last subscriber is removed.
				if (CallbackCount == 0) {
					if((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
						throw new System.Exception("callback is not registered");
					}
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			/// <summary>
			/// Registers the call result.
			/// </summary>
			/// <param name="action">Action.</param>
			/// <param name="hApiCall">H API call.</param>
			public static void RegisterCallResult(System.Action<Steamworks.UserStatsReceived_t, bool> action, SteamAPICall_t hApiCall) {
				BuildCallbackData();
				// Native code is tied to this handle, and the result is later routed back by it.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			/// <summary>
			/// Unregisters the call result.
			/// </summary>
			/// <param name="hApiCall">H API call.</param>
			public static void UnregisterCallResult(SteamAPICall_t hApiCall) {
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}

			private static void BuildCallbackData() {
				// Building is skipped once _vtablePtr has been set.
				if (_vtablePtr == System.IntPtr.Zero) {
					if (CallbackCount > 0) {
						throw new System.Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, k_iCallback, out _callbackBase, out _callbackBasePtr);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
			private static void OnRunCallback(System.IntPtr pvParam) {
				try {
					var data = (Steamworks.UserStatsReceived_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.UserStatsReceived_t));
					// Exceptions thrown by subscribers are caught and passed to the dispatcher
					// handler.
					_callbackAction.Invoke(data);
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall) {
				try {
					System.Action<Steamworks.UserStatsReceived_t, bool> action;
					// The action runs only for a known handle, and its entry is removed
					// afterwards.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {
						var data = (Steamworks.UserStatsReceived_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.UserStatsReceived_t));
						action.Invoke(data, bFailed);
						_callResultActions.Remove(hSteamAPICall);
					}
				} catch (System.Exception e) {
					Steamworks.CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
			private static int OnGetCallbackSizeBytes() {
				// Returns the cached size used by native code to read the payload.
				return _size;
			}
		}
	}
}
