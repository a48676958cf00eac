/*
 * Connects native Steam callback dispatch to managed delegates, with one nested static class per
 * callback struct and each class holding its own static state. On first use, a class builds a
 * native vtable from its three static entry points and a pinned callback object tagged with its
 * callback number. It registers that object with the native side only when its first broadcast
 * handler arrives, and unregisters it when the last one leaves. Broadcast callbacks marshal the
 * native data into the struct and pass it to every subscribed delegate. Call results are one-shot
 * handlers looked up by API call handle and dropped after delivery, and exceptions from handlers
 * are caught at the native boundary and sent to CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Runtime.InteropServices;
using AOT;

// ReSharper disable InconsistentNaming

namespace Steamworks
{
    public static partial class SteamCallbacks
    {
        public static partial class ClanOfficerListResponse_t
        {
            /// <summary>
            /// Marshalled byte size of the struct, measured once. OnGetCallbackSizeBytes reports it
            /// to native code, and because it comes from the same type that PtrToStructure reads
            /// below, the reported size and the copied layout agree.
            /// </summary>
            static readonly int _size = Marshal.SizeOf(typeof(global::Steamworks.ClanOfficerListResponse_t));
            /// <summary>
            /// Pending call-result handlers keyed by the raw 64-bit call handle. An entry exists
            /// from RegisterCallResult until its result is delivered or UnregisterCallResult
            /// removes it, and because keys are unique there is at most one handler per handle.
            /// </summary>
            static readonly System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.ClanOfficerListResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.ClanOfficerListResponse_t, bool>>();

            /// <summary>
            /// Multicast delegate holding every broadcast handler. It is null whenever the list is
            /// empty, which CallbackCount reports as zero.
            /// </summary>
            static System.Action<global::Steamworks.ClanOfficerListResponse_t> _callbackAction;
            /// <summary>
            /// Stays IntPtr.Zero until BuildCallbackData runs; the zero value is what tells
            /// BuildCallbackData that the native data still has to be built.
            /// </summary>
            static System.IntPtr _vtablePtr;
            /// <summary>
            /// Callback object produced together with the vtable; UnregisterCallback tests its
            /// m_nCallbackFlags for the registered bit.
            /// </summary>
            static CCallbackBase _callbackBase;
            /// <summary>
            /// Handle to the pinned callback object. AddrOfPinnedObject on it yields the address
            /// passed to every native register and unregister call, so it has to exist before any
            /// of those calls.
            /// </summary>
            static GCHandle _callbackBasePtr;

            /// <summary>
            /// Counts entries in the invocation list, so a handler added twice counts twice: after
            /// adding A, B and A again the count is 3, and removing A once leaves 2.
            /// </summary>
            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            /// <summary>
            /// Adds a broadcast handler. Native registration happens only on the step from zero
            /// handlers to one, so the count is checked before the delegate is appended; with the
            /// order reversed, the first handler would never trigger native registration.
            /// </summary>
            public static void RegisterCallback(System.Action<global::Steamworks.ClanOfficerListResponse_t> action)
            {
                // Building first guarantees that _callbackBasePtr is pinned before its address is
                // taken below.
                BuildCallbackData();

                // Example: the first call sees 0 and registers with the native side under 335; a
                // second call sees 1 and only joins the multicast list.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 335);

                _callbackAction += action;
            }

            /// <summary>
            /// Removes a broadcast handler and, when the list becomes empty, unregisters the
            /// callback object from native code. Calling with nothing registered throws, and
            /// removing a delegate that was never added leaves a nonzero count unchanged, so no
            /// native call follows.
            /// </summary>
            public static void UnregisterCallback(System.Action<global::Steamworks.ClanOfficerListResponse_t> action)
            {
                if (CallbackCount == 0)
                    throw new Exception("callback is already unregistered");

                // Delegate removal drops the last matching entry in the invocation list, or
                // nothing if there is no match.
                _callbackAction -= action;

                if (CallbackCount == 0)
                {
                    // The registered bit is masked out of m_nCallbackFlags and compared. If it is
                    // not set this throws, and by then the handler list is already empty.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                        throw new Exception("callback is not registered");

                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary>
            /// Attaches a one-shot handler to a single asynchronous call handle. It reuses the
            /// pinned callback object of the broadcast path, so both kinds of delivery go through
            /// one vtable.
            /// </summary>
            public static void RegisterCallResult(System.Action<global::Steamworks.ClanOfficerListResponse_t, bool>
                action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();

                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);

                // A second registration for the same handle throws ArgumentException here, after
                // the native registration call above has already run.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            /// <summary>
            /// Native unregistration happens only when a pending entry was actually removed. An
            /// unknown handle, or one whose result was already delivered, is a silent no-op.
            /// </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
            }

            /// <summary>
            /// Builds the vtable and callback object lazily, on the first RegisterCallback or
            /// RegisterCallResult for this struct; later calls return at the zero check.
            /// </summary>
            static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Through RegisterCallback this state cannot arise, because it builds before
                    // appending; the check refuses to build while handlers are already attached.
                    if (CallbackCount > 0)
                        throw new Exception("trying to build callback while callbacks are registered");

                    // The three static methods become the vtable entries, so the native side calls
                    // back into OnRunCallback, OnRunCallResult and OnGetCallbackSizeBytes through
                    // this table.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

                    // Creates the callback object for callback number 335, the same number
                    // RegisterCallback passes to the native side, and fills _callbackBase and
                    // _callbackBasePtr through the out parameters.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 335, out _callbackBase, out _callbackBasePtr);
                }
            }

            /// <summary>
            /// MonoPInvokeCallback marks this static method as an entry point that native code may
            /// call under ahead-of-time compilation, where native callbacks must target static
            /// methods.
            /// </summary>
            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // Marshals the native bytes at pvParam into a struct value of this type before
                    // any handler runs.
                    var data = (global::Steamworks.ClanOfficerListResponse_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.ClanOfficerListResponse_t));

                    // Every handler in the multicast list receives the same struct value, in the
                    // order the handlers were added; an exception in one handler stops the
                    // handlers after it.
                    _callbackAction.Invoke(data);
                }
                catch (Exception e)
                {
                    // Catching here keeps the exception from propagating out into the native
                    // caller; the dispatcher's handler decides what happens to it.
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Delivers a call result. A handle with no pending entry is ignored without reading
            /// pvParam, and bFailed is passed to the handler unchanged.
            /// </summary>
            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    if (_callResultActions.TryGetValue(hSteamAPICall, out var action))
                    {
                        var data = (global::Steamworks.ClanOfficerListResponse_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.ClanOfficerListResponse_t));

                        action.Invoke(data, bFailed);
                        // Removing the entry after the invoke makes the handler one-shot. If the
                        // handler throws, control jumps to the catch and the entry stays in the
                        // dictionary.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Answers the native size query with the cached _size, the number of bytes the
            /// callback data is reported to occupy.
            /// </summary>
            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() => _size;
        }

        /// <summary>
        /// Follows the same lifecycle as the class above, for FriendRichPresenceUpdate_t under
        /// callback number 336, with its own separate static state.
        /// </summary>
        public static class FriendRichPresenceUpdate_t
        {
            static System.Action<global::Steamworks.FriendRichPresenceUpdate_t> _callbackAction;
            static System.IntPtr _vtablePtr;
            static CCallbackBase _callbackBase;
            static GCHandle _callbackBasePtr;

            /// <summary>
            /// Measured once from the struct layout, so every native size query gets the same
            /// value.
            /// </summary>
            static readonly int _size = Marshal.SizeOf(typeof(global::Steamworks.FriendRichPresenceUpdate_t));
            /// <summary>
            /// A result delivered to this class finds only handlers registered through this class,
            /// never those held by the other nested classes.
            /// </summary>
            static readonly System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.FriendRichPresenceUpdate_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.FriendRichPresenceUpdate_t, bool>>();

            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            public static void RegisterCallback(System.Action<global::Steamworks.FriendRichPresenceUpdate_t> action)
            {
                BuildCallbackData();

                // Native registration uses 336, matching the number given to BuildCCallbackBase
                // below.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 336);

                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<global::Steamworks.FriendRichPresenceUpdate_t> action)
            {
                if (CallbackCount == 0)
                    throw new Exception("callback is already unregistered");

                // The count after this removal decides what follows. Two handlers minus one leaves
                // 1 and nothing else happens; one minus one leaves 0 and triggers the flag check
                // and native unregistration.
                _callbackAction -= action;

                if (CallbackCount == 0)
                {
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                        throw new Exception("callback is not registered");

                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<global::Steamworks.FriendRichPresenceUpdate_t, bool>
                action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();

                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);

                // Stored only after the native call returns, so the dictionary never holds a
                // handle whose SteamAPI_RegisterCallResult call threw.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Remove returns false for unknown handles, which skips the native call entirely.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
            }

            static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    if (CallbackCount > 0)
                        throw new Exception("trying to build callback while callbacks are registered");

                    // Runs only while _vtablePtr is zero; later register calls reuse this table.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 336, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // Marshals the data at pvParam into a FriendRichPresenceUpdate_t before any
                    // handler sees it.
                    var data = (global::Steamworks.FriendRichPresenceUpdate_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.FriendRichPresenceUpdate_t));

                    _callbackAction.Invoke(data);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    // The handle the native side passes in is matched against the m_SteamAPICall
                    // values stored by RegisterCallResult.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out var action))
                    {
                        var data = (global::Steamworks.FriendRichPresenceUpdate_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.FriendRichPresenceUpdate_t));

                        action.Invoke(data, bFailed);
                        // The entry is dropped only after the handler returns normally.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// The native size query is answered from the cached _size.
            /// </summary>
            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() => _size;
        }

        /// <summary>
        /// Same pattern for GameRichPresenceJoinRequested_t with callback number 337; none of its
        /// static state is shared with the other nested classes.
        /// </summary>
        public static class GameRichPresenceJoinRequested_t
        {
            static System.Action<global::Steamworks.GameRichPresenceJoinRequested_t> _callbackAction;
            static System.IntPtr _vtablePtr;
            static CCallbackBase _callbackBase;
            static GCHandle _callbackBasePtr;

            static readonly int _size = Marshal.SizeOf(typeof(global::Steamworks.GameRichPresenceJoinRequested_t));
            static readonly System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameRichPresenceJoinRequested_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameRichPresenceJoinRequested_t, bool>>();

            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            public static void RegisterCallback(System.Action<global::Steamworks.GameRichPresenceJoinRequested_t> action)
            {
                BuildCallbackData();

                // Example: subscribe A, then B, then unsubscribe both, and the native side sees
                // exactly one register under 337 and one unregister.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 337);

                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<global::Steamworks.GameRichPresenceJoinRequested_t> action)
            {
                // Throws whenever the list is already empty, including a call made before any
                // RegisterCallback on this class.
                if (CallbackCount == 0)
                    throw new Exception("callback is already unregistered");

                _callbackAction -= action;

                if (CallbackCount == 0)
                {
                    // Only the registered bit takes part in the comparison; other bits in
                    // m_nCallbackFlags do not affect the result.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                        throw new Exception("callback is not registered");

                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<global::Steamworks.GameRichPresenceJoinRequested_t, bool>
                action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();

                // The native call receives the pinned object's address together with the raw
                // handle value.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);

                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
            }

            static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    if (CallbackCount > 0)
                        throw new Exception("trying to build callback while callbacks are registered");

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

                    // Callback number 337 is set on the object here and matches the one used in
                    // RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 337, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var data = (global::Steamworks.GameRichPresenceJoinRequested_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameRichPresenceJoinRequested_t));

                    _callbackAction.Invoke(data);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    // A handle with no pending handler falls through without marshalling anything.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out var action))
                    {
                        var data = (global::Steamworks.GameRichPresenceJoinRequested_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameRichPresenceJoinRequested_t));

                        action.Invoke(data, bFailed);
                        // The entry is removed only after a successful invoke, so each handle is
                        // delivered at most once through this path.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() => _size;
        }

        /// <summary>
        /// Repeats the classes above for GameConnectedClanChatMsg_t, bound to callback number 338.
        /// </summary>
        public static class GameConnectedClanChatMsg_t
        {
            static System.Action<global::Steamworks.GameConnectedClanChatMsg_t> _callbackAction;
            static System.IntPtr _vtablePtr;
            static CCallbackBase _callbackBase;
            static GCHandle _callbackBasePtr;

            static readonly int _size = Marshal.SizeOf(typeof(global::Steamworks.GameConnectedClanChatMsg_t));
            static readonly System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameConnectedClanChatMsg_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameConnectedClanChatMsg_t, bool>>();

            /// <summary>
            /// An empty list is null, and the ?? fallback turns that into 0 instead of an
            /// exception.
            /// </summary>
            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            public static void RegisterCallback(System.Action<global::Steamworks.GameConnectedClanChatMsg_t> action)
            {
                BuildCallbackData();

                // Only the first handler causes native registration under 338.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 338);

                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<global::Steamworks.GameConnectedClanChatMsg_t> action)
            {
                if (CallbackCount == 0)
                    throw new Exception("callback is already unregistered");

                _callbackAction -= action;

                // Native unregistration follows only when the last handler has been removed.
                if (CallbackCount == 0)
                {
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                        throw new Exception("callback is not registered");

                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<global::Steamworks.GameConnectedClanChatMsg_t, bool>
                action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();

                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);

                // Duplicate handles make Add throw ArgumentException.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
            }

            static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // The check refuses to build while handlers are already attached.
                    if (CallbackCount > 0)
                        throw new Exception("trying to build callback while callbacks are registered");

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 338, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // Marshals the chat-message struct from pvParam.
                    var data = (global::Steamworks.GameConnectedClanChatMsg_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameConnectedClanChatMsg_t));

                    _callbackAction.Invoke(data);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    if (_callResultActions.TryGetValue(hSteamAPICall, out var action))
                    {
                        var data = (global::Steamworks.GameConnectedClanChatMsg_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameConnectedClanChatMsg_t));

                        action.Invoke(data, bFailed);
                        // Removal after the invoke keeps each call result to a single delivery.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() => _size;
        }

        /// <summary>
        /// Repeats the pattern for GameConnectedChatJoin_t, bound to callback number 339.
        /// </summary>
        public static class GameConnectedChatJoin_t
        {
            static System.Action<global::Steamworks.GameConnectedChatJoin_t> _callbackAction;
            static System.IntPtr _vtablePtr;
            static CCallbackBase _callbackBase;
            static GCHandle _callbackBasePtr;

            static readonly int _size = Marshal.SizeOf(typeof(global::Steamworks.GameConnectedChatJoin_t));
            static readonly System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameConnectedChatJoin_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameConnectedChatJoin_t, bool>>();

            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            public static void RegisterCallback(System.Action<global::Steamworks.GameConnectedChatJoin_t> action)
            {
                BuildCallbackData();

                // Native registration under 339 happens only when the list is empty.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 339);

                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<global::Steamworks.GameConnectedChatJoin_t> action)
            {
                if (CallbackCount == 0)
                    throw new Exception("callback is already unregistered");

                _callbackAction -= action;

                if (CallbackCount == 0)
                {
                    // Throws if the object's flags lack the registered bit at the moment the last
                    // handler leaves.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                        throw new Exception("callback is not registered");

                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<global::Steamworks.GameConnectedChatJoin_t, bool>
                action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();

                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);

                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Unknown handles are skipped without a native call.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
            }

            static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Guards against building while handlers are attached.
                    if (CallbackCount > 0)
                        throw new Exception("trying to build callback while callbacks are registered");

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 339, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // Marshals the join struct from pvParam.
                    var data = (global::Steamworks.GameConnectedChatJoin_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameConnectedChatJoin_t));

                    _callbackAction.Invoke(data);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    if (_callResultActions.TryGetValue(hSteamAPICall, out var action))
                    {
                        var data = (global::Steamworks.GameConnectedChatJoin_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameConnectedChatJoin_t));

                        action.Invoke(data, bFailed);
                        // The handler is removed once it completes.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() => _size;
        }

        /// <summary>
        /// Repeats the pattern for GameConnectedChatLeave_t, bound to callback number 340.
        /// </summary>
        public static class GameConnectedChatLeave_t
        {
            static System.Action<global::Steamworks.GameConnectedChatLeave_t> _callbackAction;
            static System.IntPtr _vtablePtr;
            static CCallbackBase _callbackBase;
            static GCHandle _callbackBasePtr;

            static readonly int _size = Marshal.SizeOf(typeof(global::Steamworks.GameConnectedChatLeave_t));
            static readonly System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameConnectedChatLeave_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.GameConnectedChatLeave_t, bool>>();

            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            public static void RegisterCallback(System.Action<global::Steamworks.GameConnectedChatLeave_t> action)
            {
                BuildCallbackData();

                // Native registration under 340 happens on the first handler only.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 340);

                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<global::Steamworks.GameConnectedChatLeave_t> action)
            {
                if (CallbackCount == 0)
                    throw new Exception("callback is already unregistered");

                _callbackAction -= action;

                if (CallbackCount == 0)
                {
                    // The registered-bit test gates the native unregister call.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                        throw new Exception("callback is not registered");

                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<global::Steamworks.GameConnectedChatLeave_t, bool>
                action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();

                // The native registration uses the pinned address and the raw handle.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);

                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
            }

            static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    if (CallbackCount > 0)
                        throw new Exception("trying to build callback while callbacks are registered");

                    // The vtable is built once from this class's three static entry points.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 340, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var data = (global::Steamworks.GameConnectedChatLeave_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameConnectedChatLeave_t));

                    // Each subscribed handler receives the marshalled leave struct.
                    _callbackAction.Invoke(data);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    if (_callResultActions.TryGetValue(hSteamAPICall, out var action))
                    {
                        var data = (global::Steamworks.GameConnectedChatLeave_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.GameConnectedChatLeave_t));

                        action.Invoke(data, bFailed);
                        // The entry is removed after a normal return from the handler.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() => _size;
        }

        /// <summary>
        /// Repeats the pattern for DownloadClanActivityCountsResult_t, bound to callback number
        /// 341.
        /// </summary>
        public static class DownloadClanActivityCountsResult_t
        {
            static System.Action<global::Steamworks.DownloadClanActivityCountsResult_t> _callbackAction;
            static System.IntPtr _vtablePtr;
            static CCallbackBase _callbackBase;
            static GCHandle _callbackBasePtr;

            static readonly int _size = Marshal.SizeOf(typeof(global::Steamworks.DownloadClanActivityCountsResult_t));
            static readonly System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.DownloadClanActivityCountsResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<global::Steamworks.DownloadClanActivityCountsResult_t, bool>>();

            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            public static void RegisterCallback(System.Action<global::Steamworks.DownloadClanActivityCountsResult_t> action)
            {
                BuildCallbackData();

                // Only the transition from zero handlers to one registers natively under 341.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 341);

                _callbackAction += action;
            }

            public static void UnregisterCallback(System.Action<global::Steamworks.DownloadClanActivityCountsResult_t> action)
            {
                if (CallbackCount == 0)
                    throw new Exception("callback is already unregistered");

                _callbackAction -= action;

                if (CallbackCount == 0)
                {
                    // The flag check runs only after the list has become empty.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                        throw new Exception("callback is not registered");

                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(System.Action<global::Steamworks.DownloadClanActivityCountsResult_t, bool>
                action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();

                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);

                // Add throws ArgumentException when the handle already has a handler.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
            }

            static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    if (CallbackCount > 0)
                        throw new Exception("trying to build callback while callbacks are registered");

                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

                    // The callback object is tagged with 341 and pinned through the out parameter.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 341, out _callbackBase, out _callbackBasePtr);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var data = (global::Steamworks.DownloadClanActivityCountsResult_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.DownloadClanActivityCountsResult_t));

                    _callbackAction.Invoke(data);
                }
                catch (Exception e)
                {
                    // Handler exceptions are routed to CallbackDispatcher.ExceptionHandler.
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    if (_callResultActions.TryGetValue(hSteamAPICall, out var action))
                    {
                        var data = (global::Steamworks.DownloadClanActivityCountsResult_t)Marshal.PtrToStructure(pvParam, typeof(global::Steamworks.DownloadClanActivityCountsResult_t));

                        action.Invoke(data, bFailed);
                        // One-shot removal after delivery.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            /// <summary>
            /// Returns the cached _size for the native size query.
            /// </summary>
            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes() => _size;
        }

        public static partial class JoinClanChatRoomCompletionResult_t
        {
            /// <summary>
            /// Broadcast handlers for JoinClanChatRoomCompletionResult_t, in the same role as
            /// _callbackAction in the classes above.
            /// </summary>
            static System.Action<global::Steamworks.JoinClanChatRoomCompletionResult_t> _callbackAction;
            static System.IntPtr _vtablePtr;
            static CCallbackBase _callbackBase;
            static GCHandle _callbackBasePtr;

            /// <summary>
            /// Counts invocation-list entries, with a null list counting as 0.
            /// </summary>
            static int CallbackCount => _callbackAction?.GetInvocationList().Length ?? 0;

            /// <summary>
            /// Adds a broadcast handler under callback number 342, registering with the native side
            /// only when the list was empty.
            /// </summary>
            public static void RegisterCallback(System.Action<global::Steamworks.JoinClanChatRoomCompletionResult_t> action)
            {
                // Has to run before AddrOfPinnedObject is called on the next line.
                BuildCallbackData();

                // Example: with no handlers yet the count is 0, so native registration under 342
                // follows; with one handler present, registration is skipped.
                if (CallbackCount == 0)
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 342);

                // The handler is appended only after the count check, so the first subscriber is
                // the one that triggers registration.
                _callbackAction += action;
            }
        }
    }
}
