/*
 * Connects native Steam callbacks to managed delegates, with one nested static class per callback
 * struct type, each keeping its own static state. On first use, BuildCallbackData builds a vtable
 * from the class's three static handlers and a pinned callback-base object tagged with the type's
 * id. Every later native register or unregister call receives that object's pinned address.
 * RegisterCallback keeps a multicast delegate and registers natively only when it gains its first
 * subscriber; UnregisterCallback unregisters natively when the last one leaves. RegisterCallResult
 * instead keys a one-shot action by API call handle, which OnRunCallResult looks up, invokes and
 * drops. Both dispatch paths copy the native payload at pvParam into the managed struct and send
 * any exception to CallbackDispatcher.ExceptionHandler.
 */
using AOT;

namespace Steamworks
{
    public static partial class SteamCallbacks
    {
        public static partial class GSStatsStored_t
        {
            /// <summary>
            /// Call-result entry point placed in the vtable by BuildCallbackData. hSteamAPICall is
            /// the same ulong that RegisterCallResult used as the dictionary key, so the lookup
            /// matches on that raw value.
            /// </summary>
            [MonoPInvokeCallback]
            private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                // Exceptions from marshaling or from the user's action are caught and handed to
                // CallbackDispatcher.ExceptionHandler, so none travels back into the native
                // caller.
                try
                {
                    System.Action<Steamworks.GSStatsStored_t, bool> action;
                    // Results for handles with no entry are ignored.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        // The payload is marshaled only once a matching action exists.
                        // Marshal.PtrToStructure reads the unmanaged layout of GSStatsStored_t at
                        // pvParam into a new managed value.
                        Steamworks.GSStatsStored_t itm = (Steamworks.GSStatsStored_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSStatsStored_t));
                        action(itm, bFailed);
                        // Removing the entry after the action runs makes each registered action
                        // fire at most once per handle. A later result with the same handle finds
                        // no entry and is ignored.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Returns the cached _size, the marshaled byte size of GSStatsStored_t. It is the
            /// third handler BuildVTable receives.
            /// </summary>
            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            /// <summary>
            /// Counts subscribed delegates, or zero when _callbackAction is null. Each += adds one
            /// entry even for an action already present. Registering the same action twice gives a
            /// count of 2 and needs two unregistrations before the native side is unregistered.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            /// <summary>
            /// The subscriber joins the broadcast path. Every callback of this type is delivered to
            /// every subscribed action until it unregisters.
            /// </summary>
            public static void RegisterCallback(System.Action<Steamworks.GSStatsStored_t> action)
            {
                // This must run before the count test, because the pinned callback base whose
                // address is passed below exists only after the first build.
                BuildCallbackData();
                // Only the step from zero to one subscriber registers natively. With a subscriber
                // already present, the new action just joins the multicast delegate.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1801);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.GSStatsStored_t> action)
            {
                // Throws when nothing is subscribed. This also keeps the method from reading
                // _callbackBase before any RegisterCallback has built it.
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                // Removing an action that is not subscribed leaves the delegate and the count
                // unchanged, so the native registration stays in place.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // The flag test masks m_nCallbackFlags with k_ECallbackFlagsRegistered and
                    // throws unless every bit of that constant is set.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary>
            /// Ties one action to one API call handle. Dictionary.Add throws ArgumentException if a
            /// pending action already exists for the same handle value.
            /// </summary>
            public static void RegisterCallResult(System.Action<Steamworks.GSStatsStored_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Builds the shared callback base on first use, the same one RegisterCallback
                // uses, so callbacks and call results of this type share one vtable.
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary>
            /// No BuildCallbackData call is needed here. An entry can exist only after
            /// RegisterCallResult, which has already built and pinned the callback base.
            /// </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Unknown or already completed handles make Remove return false, and the native
                // call is skipped.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            /// <summary>
            /// Its body runs once per class. After the first build _vtablePtr is non-zero, so later
            /// calls return at once and all registrations share one vtable and one pinned callback
            /// base.
            /// </summary>
            private static void BuildCallbackData()
            {
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    // A zero _vtablePtr is expected only while no subscribers are held. In any
                    // other state the method throws rather than rebuilding.
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // The id 1801 tags the callback base and is the same value RegisterCallback
                    // passes to SteamAPI_RegisterCallback. Both places must change together.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1801, out _callbackBase, out _callbackBasePtr);
                }
            }

            /// <summary>
            /// Broadcast entry point. Each call marshals a fresh GSStatsStored_t and invokes the
            /// subscribed actions in subscription order. An exception in one skips the rest and
            /// goes to the handler.
            /// </summary>
            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                try
                {
                    Steamworks.GSStatsStored_t itm = (Steamworks.GSStatsStored_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSStatsStored_t));
                    _callbackAction(itm);
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Computed once when the class initializes, from the marshaled layout rather than the
            /// managed size.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.GSStatsStored_t));

            /// <summary>
            /// Holds pending call-result actions keyed by the raw ulong of SteamAPICall_t. An entry
            /// lives from RegisterCallResult until its result arrives or UnregisterCallResult
            /// removes it.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GSStatsStored_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GSStatsStored_t, bool>>();

            /// <summary>
            /// Multicast delegate of broadcast subscribers. Null means none, which CallbackCount
            /// reports as zero.
            /// </summary>
            private static System.Action<Steamworks.GSStatsStored_t> _callbackAction;
            /// <summary>
            /// Stays zero until BuildCallbackData runs, and its value serves as the built-once
            /// flag. Nothing shown resets it.
            /// </summary>
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            /// <summary>
            /// Pinned handle to the callback base. AddrOfPinnedObject on it gives the address every
            /// native register and unregister call receives.
            /// </summary>
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
        }

        /// <summary>
        /// Handles GSStatsUnloaded_t payloads under id 1108 with the same register, build and
        /// dispatch flow as the class above. Its handler delegates are also held in static fields.
        /// </summary>
        public static class GSStatsUnloaded_t
        {
            /// <summary>
            /// Counts invocation-list entries. Null, the state before any subscriber and after the
            /// last leaves, counts as zero.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            public static void RegisterCallback(System.Action<Steamworks.GSStatsUnloaded_t> action)
            {
                // Build first, because the pinned address used below comes from the build.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Runs only for the first subscriber. The id 1108 matches the one
                    // BuildCallbackData tags the callback base with.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1108);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.GSStatsUnloaded_t> action)
            {
                // Guards against unregistering with no subscribers, including before any build,
                // when the callback base has not been created.
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                _callbackAction -= action;
                // Native unregistration happens only when the count falls to zero. With other
                // subscribers left, only the delegate list shrinks.
                if (CallbackCount == 0)
                {
                    // Unregistering natively requires the registered bit in the callback base's
                    // flags, checked by masking with k_ECallbackFlagsRegistered.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<Steamworks.GSStatsUnloaded_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // The native side is told to deliver the result for this handle to the shared
                // callback base. Results then arrive through OnRunCallResult.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Add throws if the handle value already has a pending action.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Removing the managed entry first means the native unregistration is attempted
                // only for handles that were still pending.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                // A non-zero vtable pointer means the class is already built. Unsubscribing
                // everyone does not clear it, so a later RegisterCallback reuses the same callback
                // base.
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    // The assignments in the argument list store each handler delegate in a static
                    // field and pass the same instance on. The delegates BuildVTable received
                    // therefore stay reachable while the class is loaded.
                    _vtablePtr = SteamCallbackBase.BuildVTable(_runCallbackDel = OnRunCallback, _runCallResultDel = OnRunCallResult, _getCallbackSizeBytesDel = OnGetCallbackSizeBytes);
                    // The id 1108 here must equal the one RegisterCallback passes to the native
                    // register call.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1108, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                // Any exception from marshaling or a subscriber is caught and passed to
                // CallbackDispatcher.ExceptionHandler instead of reaching the native caller.
                try
                {
                    // Each callback marshals a new managed copy from pvParam. Subscribers receive
                    // that value, not the native memory.
                    Steamworks.GSStatsUnloaded_t itm = (Steamworks.GSStatsUnloaded_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSStatsUnloaded_t));
                    _callbackAction(itm);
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
                    System.Action<Steamworks.GSStatsUnloaded_t, bool> action;
                    // The lookup key is the raw handle ulong. Results whose handle has no pending
                    // entry are dropped without being marshaled.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        Steamworks.GSStatsUnloaded_t itm = (Steamworks.GSStatsUnloaded_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSStatsUnloaded_t));
                        // bFailed is passed through unchanged. The action receives both the
                        // marshaled struct and the failure flag.
                        action(itm, bFailed);
                        // The entry is removed after the action, so each registered call result is
                        // delivered at most once.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Returns the marshaled size of GSStatsUnloaded_t held in _size.
            /// </summary>
            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            private static System.Action<Steamworks.GSStatsUnloaded_t> _callbackAction;

            /// <summary>
            /// Marshal.SizeOf gives the unmanaged byte size of the struct's layout, evaluated once
            /// at class initialization.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.GSStatsUnloaded_t));

            /// <summary>
            /// Pending call-result actions keyed by handle value. Each entry is added by
            /// RegisterCallResult and removed on delivery or by UnregisterCallResult.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GSStatsUnloaded_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GSStatsUnloaded_t, bool>>();
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

            /// <summary>
            /// These fields hold the exact delegate instances given to BuildVTable. They are
            /// written only inside BuildCallbackData.
            /// </summary>
            private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
            private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
            private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
        }

        /// <summary>
        /// Handles HTML_BrowserReady_t payloads under id 4501, keeping the same static state and
        /// call order as the classes above.
        /// </summary>
        public static class HTML_BrowserReady_t
        {
            /// <summary>
            /// Each duplicate subscription counts separately. For example, after registering A and
            /// then A again, the count is 2.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            public static void RegisterCallback(System.Action<Steamworks.HTML_BrowserReady_t> action)
            {
                // The build must come before the count check, since the native registration below
                // needs the pinned callback base.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Registers with the native side under id 4501 only when the first subscriber
                    // arrives.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4501);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.HTML_BrowserReady_t> action)
            {
                // With no subscribers there is nothing to remove, and throwing here keeps the flag
                // check below from running on an unbuilt callback base.
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                // Delegate removal takes the last matching occurrence. With A subscribed twice,
                // one removal leaves the count at 1 and the native registration in place.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // The registered bit must be set in m_nCallbackFlags before native
                    // unregistration, or the method throws.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<Steamworks.HTML_BrowserReady_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // The same pinned callback base serves every call result of this type. Handles are
                // told apart only by the ulong value in _callResultActions.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Remove returns false for handles never registered or already delivered, so those
                // skip native unregistration.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                // A zero pointer means not yet built. Otherwise the existing vtable and callback
                // base are kept.
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    // The handlers are stored in static fields as they are passed in, so the
                    // vtable's delegates stay referenced for the class's lifetime.
                    _vtablePtr = SteamCallbackBase.BuildVTable(_runCallbackDel = OnRunCallback, _runCallResultDel = OnRunCallResult, _getCallbackSizeBytesDel = OnGetCallbackSizeBytes);
                    // Tags the callback base with 4501, the same id used in RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4501, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                try
                {
                    // Marshals the payload at pvParam into a new HTML_BrowserReady_t and invokes
                    // the multicast delegate. Subscribers run in the order they were added.
                    Steamworks.HTML_BrowserReady_t itm = (Steamworks.HTML_BrowserReady_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_BrowserReady_t));
                    _callbackAction(itm);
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
                    System.Action<Steamworks.HTML_BrowserReady_t, bool> action;
                    // Only handles registered through RegisterCallResult have entries. Any other
                    // result is ignored.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        Steamworks.HTML_BrowserReady_t itm = (Steamworks.HTML_BrowserReady_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_BrowserReady_t));
                        action(itm, bFailed);
                        // Removing the entry after the action ends that handle's registration on
                        // the managed side.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Reports the cached marshaled size of HTML_BrowserReady_t to the native side through
            /// the vtable.
            /// </summary>
            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            private static System.Action<Steamworks.HTML_BrowserReady_t> _callbackAction;

            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_BrowserReady_t));

            /// <summary>
            /// Pending actions keyed by handle value. Each handle can have one pending entry at a
            /// time.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_BrowserReady_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_BrowserReady_t, bool>>();
            /// <summary>
            /// Set once by BuildCallbackData and never cleared in this class.
            /// </summary>
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

            private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
            private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
            private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
        }

        /// <summary>
        /// Handles HTML_NeedsPaint_t payloads under id 4502. Subscriptions and call results follow
        /// the pattern shared by every class in this file.
        /// </summary>
        public static class HTML_NeedsPaint_t
        {
            /// <summary>
            /// For example, after RegisterCallback(A) then RegisterCallback(B), the count is 2.
            /// Unregistering A leaves 1, and unregistering B reaches 0, which triggers native
            /// unregistration.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            public static void RegisterCallback(System.Action<Steamworks.HTML_NeedsPaint_t> action)
            {
                // On the first ever call this builds the vtable and callback base. Later calls
                // return immediately.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Native registration under id 4502 happens only on the zero-to-one step of
                    // CallbackCount.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4502);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.HTML_NeedsPaint_t> action)
            {
                // A further UnregisterCallback after the count has reached zero throws here.
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    // Native unregistration uses the same pinned address that was registered. The
                    // managed callback base and vtable stay built for reuse.
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<Steamworks.HTML_NeedsPaint_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Builds the callback base if this is the first use of the class, whether through
                // a callback or a call result.
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Add throws ArgumentException for a handle value that is already pending.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Remove returns true only for a pending handle, and only then is the native
                // unregistration called.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    // Throws if subscribers exist while nothing is built, instead of building a
                    // second callback base.
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    // Each handler delegate is stored in its field and passed to BuildVTable in
                    // the same expression.
                    _vtablePtr = SteamCallbackBase.BuildVTable(_runCallbackDel = OnRunCallback, _runCallResultDel = OnRunCallResult, _getCallbackSizeBytesDel = OnGetCallbackSizeBytes);
                    // The id 4502 here must stay equal to the one in RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4502, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                try
                {
                    // Marshals the payload into a fresh HTML_NeedsPaint_t. Subscribers receive
                    // that copy, and an exception from one stops the remaining ones.
                    Steamworks.HTML_NeedsPaint_t itm = (Steamworks.HTML_NeedsPaint_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_NeedsPaint_t));
                    _callbackAction(itm);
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
                    System.Action<Steamworks.HTML_NeedsPaint_t, bool> action;
                    // Looks up the pending action by the raw handle ulong delivered with the
                    // result.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        // Marshaling happens only after a match, so unmatched results cost no
                        // copy.
                        Steamworks.HTML_NeedsPaint_t itm = (Steamworks.HTML_NeedsPaint_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_NeedsPaint_t));
                        action(itm, bFailed);
                        // Clears the handle so the same action is not invoked twice.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            private static System.Action<Steamworks.HTML_NeedsPaint_t> _callbackAction;

            /// <summary>
            /// Byte size of the marshaled layout, computed once when the class initializes.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_NeedsPaint_t));

            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_NeedsPaint_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_NeedsPaint_t, bool>>();
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

            /// <summary>
            /// Delegate fields keep the vtable's handlers referenced; they are set only when the
            /// class is built.
            /// </summary>
            private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
            private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
            private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
        }

        /// <summary>
        /// Handles HTML_StartRequest_t payloads under id 4503, using the shared registration and
        /// dispatch flow.
        /// </summary>
        public static class HTML_StartRequest_t
        {
            /// <summary>
            /// Returns zero for a null delegate; otherwise it returns the number of invocation-list
            /// entries.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            public static void RegisterCallback(System.Action<Steamworks.HTML_StartRequest_t> action)
            {
                // Ensures the callback base exists before the native call below reads its pinned
                // address.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Only the first subscriber causes a native registration, under id 4503.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4503);
                }
                // Appends to the multicast delegate, so later callbacks reach every subscriber.
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.HTML_StartRequest_t> action)
            {
                // Throws when no subscriber is held.
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // Checks the registered bit of the callback base's flags before asking the
                    // native side to unregister it.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<Steamworks.HTML_StartRequest_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // For example, RegisterCallResult(f, h) registers natively and stores f under
                // h.m_SteamAPICall. When OnRunCallResult later receives that value, f runs once
                // and the entry is removed.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Calling UnregisterCallResult(h) after f has already run finds no entry and makes
                // no native call.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    // A zero vtable pointer together with subscribers is an unexpected state, and
                    // it throws rather than rebuilding.
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    // The handler delegates are assigned to static fields as they are passed, so
                    // they remain referenced.
                    _vtablePtr = SteamCallbackBase.BuildVTable(_runCallbackDel = OnRunCallback, _runCallResultDel = OnRunCallResult, _getCallbackSizeBytesDel = OnGetCallbackSizeBytes);
                    // The id 4503 must match the value RegisterCallback passes to
                    // SteamAPI_RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4503, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                try
                {
                    // Reads the payload at pvParam into a new HTML_StartRequest_t and calls every
                    // subscriber.
                    Steamworks.HTML_StartRequest_t itm = (Steamworks.HTML_StartRequest_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_StartRequest_t));
                    _callbackAction(itm);
                }
                catch (System.Exception e)
                {
                    // Exceptions are passed to the shared handler, so the native dispatch loop
                    // sees a normal return.
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    System.Action<Steamworks.HTML_StartRequest_t, bool> action;
                    // Handles without an entry are dropped silently.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        Steamworks.HTML_StartRequest_t itm = (Steamworks.HTML_StartRequest_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_StartRequest_t));
                        // The action gets the marshaled struct and the native failure flag.
                        action(itm, bFailed);
                        // Removal after delivery keeps each call-result action one-shot.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            private static System.Action<Steamworks.HTML_StartRequest_t> _callbackAction;

            /// <summary>
            /// Unmanaged size of HTML_StartRequest_t, cached for OnGetCallbackSizeBytes.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_StartRequest_t));

            /// <summary>
            /// Maps each pending handle value to its action until delivery or cancellation.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_StartRequest_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_StartRequest_t, bool>>();
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

            private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
            private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
            private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
        }

        /// <summary>
        /// Handles HTML_CloseBrowser_t payloads under id 4504, with one shared callback base for
        /// both subscriptions and call results.
        /// </summary>
        public static class HTML_CloseBrowser_t
        {
            /// <summary>
            /// The count drives both native transitions: registering on the step from 0 to 1 and
            /// unregistering on the step from 1 to 0.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            public static void RegisterCallback(System.Action<Steamworks.HTML_CloseBrowser_t> action)
            {
                // Builds before anything native is called, so the pinned address is valid.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Registers the shared callback base natively under id 4504 for the first
                    // subscriber.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4504);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.HTML_CloseBrowser_t> action)
            {
                // Unregistering with no subscribers throws.
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                _callbackAction -= action;
                // When the count stays above zero, the native registration is left in place.
                if (CallbackCount == 0)
                {
                    // Before unregistering natively, the callback base's flags must show the
                    // registered bit.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<Steamworks.HTML_CloseBrowser_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // Native call-result registration for this handle uses the same pinned base as the
                // broadcast subscription.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Only one pending action per handle value is allowed; a duplicate makes Add
                // throw.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Only handles still pending reach native unregistration.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    // Refuses to build while subscribers exist, which keeps every subscriber on
                    // the one callback base.
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    // Stores the three handlers in static fields while handing them to
                    // BuildVTable.
                    _vtablePtr = SteamCallbackBase.BuildVTable(_runCallbackDel = OnRunCallback, _runCallResultDel = OnRunCallResult, _getCallbackSizeBytesDel = OnGetCallbackSizeBytes);
                    // Tags the callback base with 4504, the same id used for native registration.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4504, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                try
                {
                    // Each broadcast is marshaled into its own managed HTML_CloseBrowser_t before
                    // the subscribers run.
                    Steamworks.HTML_CloseBrowser_t itm = (Steamworks.HTML_CloseBrowser_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_CloseBrowser_t));
                    _callbackAction(itm);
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
                    System.Action<Steamworks.HTML_CloseBrowser_t, bool> action;
                    // Matches the delivered handle against pending registrations by raw ulong
                    // value.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        Steamworks.HTML_CloseBrowser_t itm = (Steamworks.HTML_CloseBrowser_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_CloseBrowser_t));
                        action(itm, bFailed);
                        // Dropped after the action so the handle cannot fire again on the managed
                        // side.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            private static System.Action<Steamworks.HTML_CloseBrowser_t> _callbackAction;

            /// <summary>
            /// Marshaled size, evaluated once at class initialization.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_CloseBrowser_t));

            /// <summary>
            /// Entries are added only by RegisterCallResult and removed on delivery or by
            /// UnregisterCallResult.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_CloseBrowser_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_CloseBrowser_t, bool>>();
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

            private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
            private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
            private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
        }

        /// <summary>
        /// Handles HTML_URLChanged_t payloads under id 4505, with state that is independent of the
        /// other nested classes.
        /// </summary>
        public static class HTML_URLChanged_t
        {
            /// <summary>
            /// Reports invocation-list length, so duplicate subscriptions count separately.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            public static void RegisterCallback(System.Action<Steamworks.HTML_URLChanged_t> action)
            {
                // Build comes first, because the native registration below needs the pinned
                // callback base.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Native registration under id 4505 happens only when CallbackCount is zero.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4505);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.HTML_URLChanged_t> action)
            {
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                // Removing an unknown action changes nothing, so the count and the native
                // registration stay as they were.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // Masks the flags with k_ECallbackFlagsRegistered and throws unless that bit
                    // is set.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<Steamworks.HTML_URLChanged_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // Asks the native side to route this handle's result to the shared callback base.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Cancelling a handle that is not pending does nothing.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    // The handler delegates are kept in static fields alongside the vtable built
                    // from them.
                    _vtablePtr = SteamCallbackBase.BuildVTable(_runCallbackDel = OnRunCallback, _runCallResultDel = OnRunCallResult, _getCallbackSizeBytesDel = OnGetCallbackSizeBytes);
                    // The id 4505 must match the one in RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4505, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                try
                {
                    // Marshals a fresh HTML_URLChanged_t from pvParam for the multicast delegate.
                    Steamworks.HTML_URLChanged_t itm = (Steamworks.HTML_URLChanged_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_URLChanged_t));
                    _callbackAction(itm);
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
                    System.Action<Steamworks.HTML_URLChanged_t, bool> action;
                    // A result whose handle has no entry is ignored before any marshaling.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        Steamworks.HTML_URLChanged_t itm = (Steamworks.HTML_URLChanged_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_URLChanged_t));
                        action(itm, bFailed);
                        // Removal after the action makes delivery one-shot per handle.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            private static System.Action<Steamworks.HTML_URLChanged_t> _callbackAction;

            /// <summary>
            /// Marshaled byte size of HTML_URLChanged_t.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_URLChanged_t));

            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_URLChanged_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_URLChanged_t, bool>>();
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

            private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
            private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
            private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
        }

        public static partial class HTML_FinishedRequest_t
        {
            /// <summary>
            /// Counts subscribers of the HTML_FinishedRequest_t broadcast, which uses id 4506. Null
            /// counts as zero.
            /// </summary>
            private static int CallbackCount { get { return (_callbackAction) != null ? _callbackAction.GetInvocationList().Length : 0; } }

            public static void RegisterCallback(System.Action<Steamworks.HTML_FinishedRequest_t> action)
            {
                // Ensures the vtable and pinned callback base exist before any native call.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // The first subscriber triggers native registration under id 4506.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4506);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<Steamworks.HTML_FinishedRequest_t> action)
            {
                // Unregistering with zero subscribers throws.
                if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // The registered flag must be set before native unregistration proceeds.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered) { throw new System.Exception("callback is not registered"); }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<Steamworks.HTML_FinishedRequest_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Add throws if the handle value already has a pending action.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Native unregistration runs only when a pending entry was actually removed.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == System.IntPtr.Zero)
                {
                    // Throws if subscribers exist while the class is unbuilt.
                    if (CallbackCount > 0) { throw new System.Exception("trying to build callback while callbacks are registered"); }
                    // The three handlers are kept in static fields as they are passed to
                    // BuildVTable.
                    _vtablePtr = SteamCallbackBase.BuildVTable(_runCallbackDel = OnRunCallback, _runCallResultDel = OnRunCallResult, _getCallbackSizeBytesDel = OnGetCallbackSizeBytes);
                    // The id 4506 must equal the one used in RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4506, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(System.IntPtr pvParam)
            {
                try
                {
                    // Each callback marshals a new HTML_FinishedRequest_t and invokes every
                    // subscriber in order.
                    Steamworks.HTML_FinishedRequest_t itm = (Steamworks.HTML_FinishedRequest_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_FinishedRequest_t));
                    _callbackAction(itm);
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
                    System.Action<Steamworks.HTML_FinishedRequest_t, bool> action;
                    // Looks up the pending action by the raw handle delivered with the result.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out action))
                    {
                        Steamworks.HTML_FinishedRequest_t itm = (Steamworks.HTML_FinishedRequest_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTML_FinishedRequest_t));
                        action(itm, bFailed);
                        // Clears the entry after delivery so the action runs at most once.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (System.Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() { return _size; }

            private static System.Action<Steamworks.HTML_FinishedRequest_t> _callbackAction;
            /// <summary>
            /// Zero until the first build. After that its value marks the class as built.
            /// </summary>
            private static System.IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

            /// <summary>
            /// Marshaled size of HTML_FinishedRequest_t, returned by OnGetCallbackSizeBytes.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.HTML_FinishedRequest_t));

            /// <summary>
            /// Pending call-result actions keyed by handle value.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_FinishedRequest_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.HTML_FinishedRequest_t, bool>>();

            /// <summary>
            /// Hold the handler delegates given to BuildVTable. They are set only in
            /// BuildCallbackData.
            /// </summary>
            private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
            private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
            private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;
        }
    }
}
