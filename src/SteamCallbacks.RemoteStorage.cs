/*
 * Connects native Steamworks callbacks and call results for several remote-storage result structs
 * to managed delegates, with one nested static class per struct. The classes keep their own static
 * state: a multicast delegate for broadcast callbacks, a dictionary of one-shot actions keyed by
 * API call handle, and a lazily built vtable plus a CCallbackBase whose pinned address is what
 * native code sees. BuildCallbackData must run before that address goes to
 * SteamAPI_RegisterCallback or SteamAPI_RegisterCallResult. Native code then calls through the
 * vtable into OnRunCallback, OnRunCallResult and OnGetCallbackSizeBytes. These copy the native
 * buffer into the struct, invoke the stored delegates and send any exception to
 * CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;


namespace Steamworks {

    public static partial class SteamCallbacks {

        public static partial class RemoteStorageAppSyncStatusCheck_t {
            /// <summary>
            /// Byte size of the struct's marshaled layout, computed once per class.
            /// OnGetCallbackSizeBytes reports it to native code so the native side knows how large
            /// a result buffer to expect.
            /// </summary>
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageAppSyncStatusCheck_t));
            /// <summary>
            /// Pending call results keyed by the raw ulong inside SteamAPICall_t. An entry lives
            /// from RegisterCallResult until OnRunCallResult delivers it or UnregisterCallResult
            /// drops it. Dictionary.Add throws on a duplicate key, so one handle can hold at most
            /// one action.
            /// </summary>
            private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageAppSyncStatusCheck_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageAppSyncStatusCheck_t, bool>>();
            /// <summary>
            /// Multicast delegate for the broadcast callback, and null when nothing is attached.
            /// CallbackCount reads its invocation list, so this field alone decides when native
            /// registration is made or dropped.
            /// </summary>
            private static Action<Steamworks.RemoteStorageAppSyncStatusCheck_t> _callbackAction = null;
            /// <summary>
            /// Serves as the built flag. It is IntPtr.Zero until BuildCallbackData runs and is
            /// never reset in this code, so the vtable and CCallbackBase are built at most once per
            /// class.
            /// </summary>
            private static IntPtr _vtablePtr = IntPtr.Zero;
            /// <summary>
            /// Managed copy of the native callback object. UnregisterCallback tests its
            /// m_nCallbackFlags for the registered bit before asking native code to unregister.
            /// </summary>
            private static CCallbackBase _callbackBase;
            /// <summary>
            /// Handle whose AddrOfPinnedObject is the address passed to every native register and
            /// unregister call. AddrOfPinnedObject requires a pinned handle, so the object keeps a
            /// fixed address while native code holds it.
            /// </summary>
            private static GCHandle _callbackBasePtr;

            /// <summary>
            /// Lazily wires this class into the native callback system. Once _vtablePtr is nonzero,
            /// later calls return at once. The CallbackCount guard rejects a first build while
            /// delegates are already attached, because those delegates would have no native object
            /// behind them.
            /// </summary>
            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero) {
                    if (CallbackCount > 0) {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }

                    // The vtable binds the three static handlers below, so native dispatch always
                    // lands in this class whichever delegates are attached.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // Pairs the vtable with 1305 and fills both the managed object and its handle.
                    // This 1305 must match the value RegisterCallback passes to
                    // SteamAPI_RegisterCallback, since both refer to the same native object.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1305, out _callbackBase, out _callbackBasePtr);
                }
            }

            /// <summary>
            /// Entered from native code through the vtable when the broadcast event fires. The
            /// attribute marks the method so Mono AOT builds can call it from native code. The
            /// try/catch keeps managed exceptions from unwinding into native frames.
            /// </summary>
            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try {

                    // Copies the struct out of the native buffer at pvParam. The result is a
                    // managed value, so subscribers can keep it after the callback returns.
                    Steamworks.RemoteStorageAppSyncStatusCheck_t val = (Steamworks.RemoteStorageAppSyncStatusCheck_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageAppSyncStatusCheck_t));

                    // Invokes the subscribers in the order they were added. If one throws, the
                    // rest of the invocation list is skipped and the exception goes to the
                    // handler.
                    _callbackAction(val);
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Entered from native code when an async call registered through RegisterCallResult
            /// completes. bFailed is marshaled as a one-byte bool to match the native bool width.
            /// hSteamAPICall selects the pending action that receives the result.
            /// </summary>
            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
            {
                try {

                    Action<Steamworks.RemoteStorageAppSyncStatusCheck_t, bool> action;
                    // A handle with no entry is ignored and its buffer is never read, for example
                    // one already dropped by UnregisterCallResult.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {

                        Steamworks.RemoteStorageAppSyncStatusCheck_t val = (Steamworks.RemoteStorageAppSyncStatusCheck_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageAppSyncStatusCheck_t));

                        // The action runs before its entry is removed. If the action throws, the
                        // catch block runs and Remove is skipped, so the entry stays in the
                        // dictionary.
                        action(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Reports _size to native code through the vtable, whatever the registration state.
            /// </summary>
            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                return _size;
            }

            /// <summary>
            /// Counts attached delegates by invocation list length, so an action added twice counts
            /// twice. For example, adding A, A and B gives 3, and removing A once leaves 2.
            /// </summary>
            private static int CallbackCount
            {
                get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
            }

            /// <summary> register when RemoteStorageAppSyncStatusCheck_t occurs via priming the action, do not unregister inside the action. You can unregister outside the action. </summary>
            public static void RegisterCallback(Action<Steamworks.RemoteStorageAppSyncStatusCheck_t> action)
            {
                // Building first guarantees _callbackBasePtr is set before its address is taken
                // below.
                BuildCallbackData();
                // Native registration happens only when the count goes from zero to one. With two
                // subscribers already attached, a third add changes only the managed delegate.
                if (CallbackCount == 0) {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1305);
                }
                // The delegate is extended after the native call. If SteamAPI_RegisterCallback
                // throws, CallbackCount stays unchanged.
                _callbackAction += action;
            }

            /// <summary> the normal way to unregister. Do not unregister inside a callback. </summary>
            public static void UnregisterCallback(Action<Steamworks.RemoteStorageAppSyncStatusCheck_t> action)
            {
                // Removing from an empty list is treated as a caller error, not a no-op.
                if (CallbackCount == 0) {
                    throw new Exception("callback is already unregistered");
                }
                // Delegate removal drops the last matching occurrence. Removing an action that is
                // not attached changes nothing, so native registration stays in place. For
                // example, with A and B attached, removing C leaves the count at 2.
                _callbackAction -= action;

                // Native unregistration mirrors RegisterCallback: it happens only when the last
                // subscriber leaves.
                if (CallbackCount == 0) {
                    // A bitmask test, so other bits in m_nCallbackFlags do not affect it. When the
                    // registered bit is clear, an exception is thrown before any native call, and
                    // the delegate has already been emptied by the line above.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary> register a call result. When the SteamAPICall_t is returned from a function you can set a callback function to be called when the data is returned.</summary>
            public static void RegisterCallResult(Action<Steamworks.RemoteStorageAppSyncStatusCheck_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Building on first use lets a call result be registered for a struct that has no
                // broadcast subscribers.
                BuildCallbackData();
                // Native registration comes before the dictionary insert. If Add then throws on a
                // handle that is already pending, this method does not undo the native
                // registration.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Keyed by the raw ulong so OnRunCallResult can find the action from the handle
                // native code passes back.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary> unregister a call result. If you know the SteamAPICall_t is returned but not yet filled it can be unregistered. </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Native code is called only when a managed entry existed. An unknown or already
                // delivered handle is a no-op.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }
        }


        /// <summary>
        /// Same registration and dispatch scheme as the class above, bound to 1307 and the
        /// RemoteStorageFileShareResult_t layout. Members are declared in a different order but run
        /// in the same call order.
        /// </summary>
        public static class RemoteStorageFileShareResult_t {
            /// <summary>
            /// Marshaled struct size, returned to native code by OnGetCallbackSizeBytes further
            /// down.
            /// </summary>
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageFileShareResult_t));
            /// <summary>
            /// One-shot actions per handle. An entry is removed on delivery or by
            /// UnregisterCallResult.
            /// </summary>
            private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageFileShareResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageFileShareResult_t, bool>>();
            private static Action<Steamworks.RemoteStorageFileShareResult_t> _callbackAction = null;
            /// <summary>
            /// Zero until BuildCallbackData runs; a nonzero value means the native object exists.
            /// </summary>
            private static IntPtr _vtablePtr = IntPtr.Zero;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;

            private static int CallbackCount
            {
                // For example, attaching one action twice and then a second action gives 3 here.
                get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
            }

            /// <summary> register when RemoteStorageFileShareResult_t occurs via priming the action, do not unregister inside the action. You can unregister outside the action. </summary>
            public static void RegisterCallback(Action<Steamworks.RemoteStorageFileShareResult_t> action)
            {
                // BuildCallbackData is declared further down but must still run before the pinned
                // address below is read.
                BuildCallbackData();
                if (CallbackCount == 0) {
                    // The value 1307 here and in BuildCallbackData must agree, because the same
                    // native object is registered under it.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1307);
                }
                _callbackAction += action;
            }

            /// <summary> the normal way to unregister. Do not unregister inside a callback. </summary>
            public static void UnregisterCallback(Action<Steamworks.RemoteStorageFileShareResult_t> action)
            {
                if (CallbackCount == 0) {
                    throw new Exception("callback is already unregistered");
                }
                // Removing an unattached action leaves the count above zero, so the native
                // registration made earlier stays active.
                _callbackAction -= action;

                if (CallbackCount == 0) {
                    // Throws when the registered flag bit is clear. By then the managed delegate
                    // is already empty.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary> register a call result. When the SteamAPICall_t is returned from a function you can set a callback function to be called when the data is returned.</summary>
            public static void RegisterCallResult(Action<Steamworks.RemoteStorageFileShareResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // The native call comes first. A duplicate handle makes the Add below throw after
                // native registration has already happened.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary> unregister a call result. If you know the SteamAPICall_t is returned but not yet filled it can be unregistered. </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Remove returns false for unknown handles, and in that case native unregistration
                // is skipped.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                // Guard that keeps the vtable and handle built at most once for this class.
                if (_vtablePtr == IntPtr.Zero) {
                    // Delegates attached without a built native object would mean inconsistent
                    // state, so building is refused.
                    if (CallbackCount > 0) {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // Binds this class's vtable to 1307. It must match the value used in
                    // RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1307, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try {

                    Steamworks.RemoteStorageFileShareResult_t val = (Steamworks.RemoteStorageFileShareResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageFileShareResult_t));

                    // Delivers the copied struct to each subscriber in order. An exception stops
                    // the remaining subscribers and reaches the catch below.
                    _callbackAction(val);
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
            {
                try {

                    Action<Steamworks.RemoteStorageFileShareResult_t, bool> action;
                    // Only handles registered through RegisterCallResult and still pending are
                    // delivered; any other handle is skipped.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {

                        Steamworks.RemoteStorageFileShareResult_t val = (Steamworks.RemoteStorageFileShareResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageFileShareResult_t));

                        // The action sees the struct plus the native failure flag. Its entry is
                        // removed only after it returns normally.
                        action(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                // The size returned here comes from the struct layout and does not change at run
                // time.
                return _size;
            }
        }
        /// <summary>
        /// Same scheme again, bound to 1309 and the RemoteStoragePublishFileResult_t layout.
        /// </summary>
        public static class RemoteStoragePublishFileResult_t {
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStoragePublishFileResult_t));
            private static readonly Dictionary<ulong, Action<Steamworks.RemoteStoragePublishFileResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStoragePublishFileResult_t, bool>>();
            private static Action<Steamworks.RemoteStoragePublishFileResult_t> _callbackAction = null;
            private static IntPtr _vtablePtr = IntPtr.Zero;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;

            private static int CallbackCount
            {
                // The length of the invocation list is the subscriber count. Null counts as zero.
                get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
            }

            /// <summary> register when RemoteStoragePublishFileResult_t occurs via priming the action, do not unregister inside the action. You can unregister outside the action. </summary>
            public static void RegisterCallback(Action<Steamworks.RemoteStoragePublishFileResult_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0) {
                    // Only the first subscriber triggers native registration under 1309.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1309);
                }
                _callbackAction += action;
            }

            /// <summary> the normal way to unregister. Do not unregister inside a callback. </summary>
            public static void UnregisterCallback(Action<Steamworks.RemoteStoragePublishFileResult_t> action)
            {
                if (CallbackCount == 0) {
                    throw new Exception("callback is already unregistered");
                }
                // Removes the last occurrence of the action, if it is attached.
                _callbackAction -= action;

                if (CallbackCount == 0) {
                    // Before native unregistration, the registered bit must be set, or an
                    // exception is thrown.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary> register a call result. When the SteamAPICall_t is returned from a function you can set a callback function to be called when the data is returned.</summary>
            public static void RegisterCallResult(Action<Steamworks.RemoteStoragePublishFileResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // The handle's ulong is passed both to native code and, on the next line, to the
                // dictionary, so delivery can match them.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary> unregister a call result. If you know the SteamAPICall_t is returned but not yet filled it can be unregistered. </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // An unknown handle skips the native call entirely.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero) {
                    // Refuses a first build while delegates are attached, so no subscriber exists
                    // without a native object.
                    if (CallbackCount > 0) {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // Binds this class's vtable to 1309, the value RegisterCallback also passes.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1309, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try {

                    // Reads the native buffer into a managed RemoteStoragePublishFileResult_t
                    // copy.
                    Steamworks.RemoteStoragePublishFileResult_t val = (Steamworks.RemoteStoragePublishFileResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStoragePublishFileResult_t));

                    _callbackAction(val);
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
            {
                try {

                    Action<Steamworks.RemoteStoragePublishFileResult_t, bool> action;
                    // Without a matching pending entry, the result is dropped.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {

                        Steamworks.RemoteStoragePublishFileResult_t val = (Steamworks.RemoteStoragePublishFileResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStoragePublishFileResult_t));

                        // Runs before removal, so a throwing action leaves its entry behind.
                        action(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e) {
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
        /// Same scheme, bound to 1311 and the RemoteStorageDeletePublishedFileResult_t layout.
        /// </summary>
        public static class RemoteStorageDeletePublishedFileResult_t {
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageDeletePublishedFileResult_t));
            private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageDeletePublishedFileResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageDeletePublishedFileResult_t, bool>>();
            private static Action<Steamworks.RemoteStorageDeletePublishedFileResult_t> _callbackAction = null;
            private static IntPtr _vtablePtr = IntPtr.Zero;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;

            private static int CallbackCount
            {
                get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
            }

            /// <summary> register when RemoteStorageDeletePublishedFileResult_t occurs via priming the action, do not unregister inside the action. You can unregister outside the action. </summary>
            public static void RegisterCallback(Action<Steamworks.RemoteStorageDeletePublishedFileResult_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0) {
                    // The native registration is made under 1311 only on the move from zero to one
                    // subscriber.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1311);
                }
                _callbackAction += action;
            }

            /// <summary> the normal way to unregister. Do not unregister inside a callback. </summary>
            public static void UnregisterCallback(Action<Steamworks.RemoteStorageDeletePublishedFileResult_t> action)
            {
                if (CallbackCount == 0) {
                    throw new Exception("callback is already unregistered");
                }
                // If the action was attached twice, one removal leaves one copy, and the native
                // registration stays.
                _callbackAction -= action;

                if (CallbackCount == 0) {
                    // Bitmask check on the registered flag before native unregistration.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary> register a call result. When the SteamAPICall_t is returned from a function you can set a callback function to be called when the data is returned.</summary>
            public static void RegisterCallResult(Action<Steamworks.RemoteStorageDeletePublishedFileResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // Registers the native object for this single handle. Delivery then goes to
                // OnRunCallResult, not OnRunCallback.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary> unregister a call result. If you know the SteamAPICall_t is returned but not yet filled it can be unregistered. </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // A handle that was never registered or was already delivered is a no-op.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero) {
                    if (CallbackCount > 0) {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // This 1311 must match the one in RegisterCallback for the same native object.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1311, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try {

                    Steamworks.RemoteStorageDeletePublishedFileResult_t val = (Steamworks.RemoteStorageDeletePublishedFileResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageDeletePublishedFileResult_t));

                    _callbackAction(val);
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
            {
                try {

                    Action<Steamworks.RemoteStorageDeletePublishedFileResult_t, bool> action;
                    // Looks up the pending action by the handle native code passes back.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {

                        Steamworks.RemoteStorageDeletePublishedFileResult_t val = (Steamworks.RemoteStorageDeletePublishedFileResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageDeletePublishedFileResult_t));

                        action(val, bFailed);
                        // Clears the delivered handle so the dictionary holds only pending calls.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e) {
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
        /// Same scheme, bound to 1312 and the RemoteStorageEnumerateUserPublishedFilesResult_t
        /// layout.
        /// </summary>
        public static class RemoteStorageEnumerateUserPublishedFilesResult_t {
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t));
            private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t, bool>>();
            private static Action<Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t> _callbackAction = null;
            private static IntPtr _vtablePtr = IntPtr.Zero;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;

            private static int CallbackCount
            {
                get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
            }

            /// <summary> register when RemoteStorageEnumerateUserPublishedFilesResult_t occurs via priming the action, do not unregister inside the action. You can unregister outside the action. </summary>
            public static void RegisterCallback(Action<Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0) {
                    // Native registration under 1312 happens only for the first subscriber.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1312);
                }
                _callbackAction += action;
            }

            /// <summary> the normal way to unregister. Do not unregister inside a callback. </summary>
            public static void UnregisterCallback(Action<Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t> action)
            {
                if (CallbackCount == 0) {
                    throw new Exception("callback is already unregistered");
                }
                _callbackAction -= action;

                if (CallbackCount == 0) {
                    // The registered flag must be set before native unregistration, or an
                    // exception is thrown.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary> register a call result. When the SteamAPICall_t is returned from a function you can set a callback function to be called when the data is returned.</summary>
            public static void RegisterCallResult(Action<Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // A second Add with the same pending handle throws, so at most one action waits
                // per handle.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary> unregister a call result. If you know the SteamAPICall_t is returned but not yet filled it can be unregistered. </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero) {
                    if (CallbackCount > 0) {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // Builds this class's native object under 1312, matching RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1312, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try {

                    Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t val = (Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t));

                    // Invokes all attached subscribers with the copied struct.
                    _callbackAction(val);
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
            {
                try {

                    Action<Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t, bool> action;
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {

                        Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t val = (Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageEnumerateUserPublishedFilesResult_t));

                        // The action receives the native failure flag as its second argument.
                        action(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e) {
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
        /// Same scheme, bound to 1313 and the RemoteStorageSubscribePublishedFileResult_t layout.
        /// </summary>
        public static class RemoteStorageSubscribePublishedFileResult_t {
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageSubscribePublishedFileResult_t));
            private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageSubscribePublishedFileResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageSubscribePublishedFileResult_t, bool>>();
            private static Action<Steamworks.RemoteStorageSubscribePublishedFileResult_t> _callbackAction = null;
            private static IntPtr _vtablePtr = IntPtr.Zero;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;

            private static int CallbackCount
            {
                get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
            }

            /// <summary> register when RemoteStorageSubscribePublishedFileResult_t occurs via priming the action, do not unregister inside the action. You can unregister outside the action. </summary>
            public static void RegisterCallback(Action<Steamworks.RemoteStorageSubscribePublishedFileResult_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0) {
                    // Registration under 1313 is skipped when subscribers are already attached.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1313);
                }
                _callbackAction += action;
            }

            /// <summary> the normal way to unregister. Do not unregister inside a callback. </summary>
            public static void UnregisterCallback(Action<Steamworks.RemoteStorageSubscribePublishedFileResult_t> action)
            {
                if (CallbackCount == 0) {
                    throw new Exception("callback is already unregistered");
                }
                // The count changes only when this exact delegate is attached.
                _callbackAction -= action;

                if (CallbackCount == 0) {
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary> register a call result. When the SteamAPICall_t is returned from a function you can set a callback function to be called when the data is returned.</summary>
            public static void RegisterCallResult(Action<Steamworks.RemoteStorageSubscribePublishedFileResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // The action waits in the dictionary until OnRunCallResult or UnregisterCallResult
                // removes it.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary> unregister a call result. If you know the SteamAPICall_t is returned but not yet filled it can be unregistered. </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero) {
                    if (CallbackCount > 0) {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // This 1313 matches the RegisterCallback value, since both refer to the same
                    // native object.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1313, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try {

                    Steamworks.RemoteStorageSubscribePublishedFileResult_t val = (Steamworks.RemoteStorageSubscribePublishedFileResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageSubscribePublishedFileResult_t));

                    _callbackAction(val);
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
            {
                try {

                    Action<Steamworks.RemoteStorageSubscribePublishedFileResult_t, bool> action;
                    // Unmatched handles are ignored without reading pvParam.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action)) {

                        Steamworks.RemoteStorageSubscribePublishedFileResult_t val = (Steamworks.RemoteStorageSubscribePublishedFileResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageSubscribePublishedFileResult_t));

                        action(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e) {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                // Gives native code the marshaled size of
                // RemoteStorageSubscribePublishedFileResult_t.
                return _size;
            }
        }
        public static partial class RemoteStorageEnumerateUserSubscribedFilesResult_t {
            /// <summary>
            /// Broadcast subscribers for RemoteStorageEnumerateUserSubscribedFilesResult_t. A null
            /// value means CallbackCount is zero.
            /// </summary>
            private static Action<Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t> _callbackAction = null;
            /// <summary>
            /// Stays zero until BuildCallbackData below builds the vtable and native object.
            /// </summary>
            private static IntPtr _vtablePtr = IntPtr.Zero;
            private static CCallbackBase _callbackBase;
            /// <summary>
            /// Its pinned address is passed to the native register and unregister calls in this
            /// class.
            /// </summary>
            private static GCHandle _callbackBasePtr;

            private static int CallbackCount
            {
                get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
            }

            /// <summary> register when RemoteStorageEnumerateUserSubscribedFilesResult_t occurs via priming the action, do not unregister inside the action. You can unregister outside the action. </summary>
            public static void RegisterCallback(Action<Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t> action)
            {
                // Must run before the pinned address below is read.
                BuildCallbackData();
                if (CallbackCount == 0) {
                    // Registers under 1314 only when the first subscriber arrives.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1314);
                }
                _callbackAction += action;
            }

            /// <summary> the normal way to unregister. Do not unregister inside a callback. </summary>
            public static void UnregisterCallback(Action<Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t> action)
            {
                if (CallbackCount == 0) {
                    throw new Exception("callback is already unregistered");
                }
                // Removes the last matching occurrence. An unattached action leaves the count
                // unchanged.
                _callbackAction -= action;

                if (CallbackCount == 0) {
                    // Checks the registered bit before native unregistration and throws if it is
                    // clear.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary> register a call result. When the SteamAPICall_t is returned from a function you can set a callback function to be called when the data is returned.</summary>
            public static void RegisterCallResult(Action<Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // Native registration for this handle comes before the dictionary insert on the
                // next line.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary> unregister a call result. If you know the SteamAPICall_t is returned but not yet filled it can be unregistered. </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Native unregistration runs only when the handle had a pending managed entry.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall)) {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                // The nonzero _vtablePtr check makes later calls return without rebuilding.
                if (_vtablePtr == IntPtr.Zero) {
                    // Rejects a first build while subscribers are attached.
                    if (CallbackCount > 0) {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // Binds the vtable to 1314, which must match the value in RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1314, out _callbackBase, out _callbackBasePtr);
                }
            }
        }
    }
}
