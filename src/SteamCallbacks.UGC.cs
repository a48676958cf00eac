/*
 * Connects the native callback ids 3405 through 3411 to managed delegates, with one nested static
 * class per result struct and no state shared between classes. On first use, each class builds a
 * vtable from its three static handlers and a pinned callback object, and passes that object's
 * address to every native register and unregister call. Persistent callbacks feed a multicast
 * delegate. Native registration happens only when the subscriber count rises from zero to one, and
 * unregistration only when it falls back to zero. One-shot call results wait in a dictionary keyed
 * by the call handle and are removed once they fire, while native code enters through handlers
 * that copy the incoming struct with Marshal.PtrToStructure and send any exception to
 * CallbackDispatcher.ExceptionHandler.
 */
using System;

namespace Steamworks
{
    public static partial class SteamCallbacks
    {
        /// <summary>
        /// Wraps native callback id 3405 for the Steamworks.ItemInstalled_t struct. Inside this
        /// class the bare name ItemInstalled_t resolves to the class itself, so every use of the
        /// struct is written fully qualified.
        /// </summary>
        public static class ItemInstalled_t
        {
            /// <summary>
            /// Multicast delegate holding every persistent subscriber in subscription order. A null
            /// value means there are no subscribers, which CallbackCount reports as zero.
            /// </summary>
            private static Action<Steamworks.ItemInstalled_t> _callbackAction;
            /// <summary>
            /// Stays IntPtr.Zero until BuildCallbackData runs, so it also serves as the built-once
            /// flag. Nothing in this class resets it afterwards.
            /// </summary>
            private static IntPtr _vtablePtr;
            /// <summary>
            /// Callback object produced from the vtable and the id. UnregisterCallback reads its
            /// m_nCallbackFlags before letting native code drop the registration.
            /// </summary>
            private static CCallbackBase _callbackBase;
            /// <summary>
            /// Its AddrOfPinnedObject is the single address passed to every native register and
            /// unregister call in this class, so all of those calls refer to the same object.
            /// BuildCCallbackBase fills it once.
            /// </summary>
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
            /// <summary>
            /// Computed once from the marshaled layout of the struct and reported to native code
            /// through OnGetCallbackSizeBytes.
            /// </summary>
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.ItemInstalled_t));
            /// <summary>
            /// Pending call results keyed by the raw ulong handle. An entry lives from
            /// RegisterCallResult until it fires or is removed by UnregisterCallResult.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<ulong, Action<Steamworks.ItemInstalled_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, Action<Steamworks.ItemInstalled_t, bool>>();
            /// <summary>
            /// Counts entries in the invocation list. Two += of handlers give 2, a later -= of one
            /// of them gives 1, and a null field gives 0.
            /// </summary>
            private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }
            /// <summary>
            /// Adds a persistent subscriber. A delegate added twice counts twice and runs twice for
            /// each event.
            /// </summary>
            public static void RegisterCallback(Action<Steamworks.ItemInstalled_t> action)
            {
                // Runs first so that _callbackBasePtr holds a pinned object before its address is
                // taken below.
                BuildCallbackData();
                // The count is read before the += below, so only the change from 0 to 1 triggers
                // native registration. Later subscribers just join the delegate.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 3405);
                }
                _callbackAction += action;
            }
            /// <summary>
            /// Removes one subscriber and drops the native registration when the last one leaves.
            /// </summary>
            public static void UnregisterCallback(Action<Steamworks.ItemInstalled_t> action)
            {
                // Calling this when there are no subscribers throws instead of being ignored.
                if (CallbackCount == 0) { throw new Exception("callback is already unregistered"); }
                // Delegate removal takes out the last matching occurrence. A delegate that was
                // never added leaves the list and the count unchanged, so nothing is unregistered
                // natively.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // Native unregistration goes ahead only while the registered bit is set in
                    // m_nCallbackFlags. If that mask bit is clear, this throws instead.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }
            /// <summary>
            /// Registers a one-shot handler for a single asynchronous call. The action later
            /// receives the struct and the failure flag.
            /// </summary>
            public static void RegisterCallResult(Action<Steamworks.ItemInstalled_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Call results use the same vtable and pinned object as persistent callbacks, so
                // this call may be the first one to build them.
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Dictionary.Add throws ArgumentException if this handle already has a pending
                // action, so a handle can have only one action waiting at a time.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }
            /// <summary>
            /// Cancels a pending call result. A handle that is unknown, has already fired or was
            /// already removed leaves everything as it is.
            /// </summary>
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // The native call depends on a successful Remove, so it runs at most once for each
                // registered handle.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }
            /// <summary>
            /// Creates the vtable and pinned callback object on first use. Once _vtablePtr is
            /// non-zero, later calls do nothing.
            /// </summary>
            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Having subscribers but no vtable would mean delegates are attached without
                    // native wiring, so the build refuses to run in that state.
                    if (CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // The three static handlers become the slots native code calls: run a
                    // callback, run a call result, and report the struct size.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 3405, out _callbackBase, out _callbackBasePtr);
                }
            }
            /// <summary>
            /// Marks the handler as callable from native code under ahead-of-time compilation. The
            /// delegate type named here matches the vtable slot the handler fills.
            /// </summary>
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
            private static void OnRunCallback(IntPtr pvParam)
            {
                // Runs every persistent subscriber for one native event. The try keeps exceptions
                // from travelling back into the native caller.
                try
                {
                    // Copies the native struct at pvParam into a managed value, so subscribers
                    // never hold the native pointer.
                    var callbackResult = (Steamworks.ItemInstalled_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.ItemInstalled_t));
                    // Subscribers run in the order they were added. If one throws, the rest are
                    // skipped for this event and the exception goes to the handler below.
                    _callbackAction(callbackResult);
                }
                catch (Exception e)
                {
                    // Every exception from marshaling or from a subscriber ends here and is
                    // forwarded rather than rethrown.
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            /// <summary>
            /// Handles one finished call: pvParam holds the result, bFailed the failure flag, and
            /// hSteamAPICall selects the pending action.
            /// </summary>
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.ItemInstalled_t, bool> callbackAction;
                    // A handle with no pending action, such as one already cancelled, is skipped
                    // without reading pvParam.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out callbackAction))
                    {
                        Steamworks.ItemInstalled_t callbackResult = (Steamworks.ItemInstalled_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.ItemInstalled_t));
                        callbackAction(callbackResult, bFailed);
                        // Removing the entry after the call makes each registration fire at most
                        // once. Another call needs a new RegisterCallResult.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            /// <summary>
            /// Native code asks for the byte count of pvParam through this slot, and gets the
            /// cached _size without recomputing it.
            /// </summary>
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
            private static int OnGetCallbackSizeBytes()
            {
                return _size;
            }
        }
        /// <summary>
        /// Same structure as the class above, for callback id 3406 and
        /// Steamworks.DownloadItemResult_t. It has its own vtable, pinned object, subscribers and
        /// pending results.
        /// </summary>
        public static class DownloadItemResult_t
        {
            private static Action<Steamworks.DownloadItemResult_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.DownloadItemResult_t));
            private static readonly System.Collections.Generic.Dictionary<ulong, Action<Steamworks.DownloadItemResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, Action<Steamworks.DownloadItemResult_t, bool>>();
            /// <summary>
            /// Reflects the subscribers of this class only. Subscribers of another nested class
            /// never change whether id 3406 is registered natively.
            /// </summary>
            private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }
            public static void RegisterCallback(Action<Steamworks.DownloadItemResult_t> action)
            {
                BuildCallbackData();
                // With two subscribers added in turn, the first sees a count of 0 and registers
                // natively, and the second sees 1 and skips the native call.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 3406);
                }
                _callbackAction += action;
            }
            public static void UnregisterCallback(Action<Steamworks.DownloadItemResult_t> action)
            {
                // A second unregister after the last subscriber has left throws here, before any
                // delegate or native change.
                if (CallbackCount == 0) { throw new Exception("callback is already unregistered"); }
                _callbackAction -= action;
                // Only the step from one subscriber to none reaches the flag check and the native
                // unregister call.
                if (CallbackCount == 0)
                {
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }
            public static void RegisterCallResult(Action<Steamworks.DownloadItemResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Building first ensures the address passed with the handle is the same pinned
                // object that OnRunCallResult's vtable belongs to.
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Remove returns false for a handle that was never registered or has already
                // fired, so no native call is made in that case.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }
            private static void BuildCallbackData()
            {
                // The vtable and pinned object are built at most once per class and kept from then
                // on. Nothing here frees them.
                if (_vtablePtr == IntPtr.Zero)
                {
                    if (CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // Passing the static methods here ties native dispatch for this class to its
                    // own _callbackAction and _callResultActions.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 3406, out _callbackBase, out _callbackBasePtr);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // PtrToStructure reads _size bytes' worth of layout from pvParam into a new
                    // managed struct value.
                    var callbackResult = (Steamworks.DownloadItemResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.DownloadItemResult_t));
                    _callbackAction(callbackResult);
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.DownloadItemResult_t, bool> callbackAction;
                    // The lookup uses the raw ulong from native code, which is the same key that
                    // RegisterCallResult took from m_SteamAPICall.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out callbackAction))
                    {
                        Steamworks.DownloadItemResult_t callbackResult = (Steamworks.DownloadItemResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.DownloadItemResult_t));
                        callbackAction(callbackResult, bFailed);
                        // The entry is taken out only after the action returns.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
            private static int OnGetCallbackSizeBytes()
            {
                // Same cached size as computed at class initialization, for
                // Steamworks.DownloadItemResult_t.
                return _size;
            }
        }
        /// <summary>
        /// Handles callback id 3407 for Steamworks.UserFavoriteItemsListChanged_t. For example,
        /// registering A and then B registers natively once; unregistering A leaves the native
        /// registration in place, and unregistering B removes it.
        /// </summary>
        public static class UserFavoriteItemsListChanged_t
        {
            private static Action<Steamworks.UserFavoriteItemsListChanged_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.UserFavoriteItemsListChanged_t));
            private static readonly System.Collections.Generic.Dictionary<ulong, Action<Steamworks.UserFavoriteItemsListChanged_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, Action<Steamworks.UserFavoriteItemsListChanged_t, bool>>();
            /// <summary>
            /// The invocation list length, not the number of distinct delegates: adding the same
            /// handler twice gives 2.
            /// </summary>
            private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }
            public static void RegisterCallback(Action<Steamworks.UserFavoriteItemsListChanged_t> action)
            {
                // A first call builds the vtable and pinned object, then finds a count of 0 and
                // registers id 3407 natively.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 3407);
                }
                // The delegate is appended only after any native registration, so a first
                // subscriber is never on the list while the id is still unregistered.
                _callbackAction += action;
            }
            public static void UnregisterCallback(Action<Steamworks.UserFavoriteItemsListChanged_t> action)
            {
                // In the trace above, a third unregister after A and B have gone throws here.
                if (CallbackCount == 0) { throw new Exception("callback is already unregistered"); }
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // Reached only when the count has just dropped to zero. The bit test needs the
                    // registered flag set in the callback object's m_nCallbackFlags.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }
            public static void RegisterCallResult(Action<Steamworks.UserFavoriteItemsListChanged_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // The handle's m_SteamAPICall value is both the native registration key and the
                // dictionary key, so the two stay matched.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Native unregistration is skipped when the handle is not pending, which keeps
                // native and managed bookkeeping in step.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }
            private static void BuildCallbackData()
            {
                // The zero check is the only guard, so the first register call of either kind pays
                // the build cost.
                if (_vtablePtr == IntPtr.Zero)
                {
                    if (CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // These three methods are static, so the vtable built from them serves the
                    // whole class rather than any instance.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 3407, out _callbackBase, out _callbackBasePtr);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // The struct is marshaled once and the same value is passed to every
                    // subscriber in the multicast delegate.
                    var callbackResult = (Steamworks.UserFavoriteItemsListChanged_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.UserFavoriteItemsListChanged_t));
                    _callbackAction(callbackResult);
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.UserFavoriteItemsListChanged_t, bool> callbackAction;
                    // Results for handles registered under other nested classes never reach this
                    // dictionary, because each class has its own pinned object.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out callbackAction))
                    {
                        Steamworks.UserFavoriteItemsListChanged_t callbackResult = (Steamworks.UserFavoriteItemsListChanged_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.UserFavoriteItemsListChanged_t));
                        // The failure flag is passed through unchanged. The struct is still
                        // marshaled and delivered when bFailed is true.
                        callbackAction(callbackResult, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
            private static int OnGetCallbackSizeBytes()
            {
                // Returns the size of Steamworks.UserFavoriteItemsListChanged_t as measured by
                // Marshal.SizeOf.
                return _size;
            }
        }
        /// <summary>
        /// Handles callback id 3408 for Steamworks.SetUserItemVoteResult_t. For a handle h,
        /// RegisterCallResult stores h, OnRunCallResult for h runs the action and drops h, and a
        /// later UnregisterCallResult(h) finds nothing.
        /// </summary>
        public static class SetUserItemVoteResult_t
        {
            private static Action<Steamworks.SetUserItemVoteResult_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.SetUserItemVoteResult_t));
            private static readonly System.Collections.Generic.Dictionary<ulong, Action<Steamworks.SetUserItemVoteResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, Action<Steamworks.SetUserItemVoteResult_t, bool>>();
            /// <summary>
            /// Counts only persistent subscribers. Pending call results in _callResultActions are
            /// not included.
            /// </summary>
            private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }
            public static void RegisterCallback(Action<Steamworks.SetUserItemVoteResult_t> action)
            {
                // Even a subscriber that is removed again right away leaves the built vtable and
                // pinned object in place.
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // The id 3408 given here matches the one passed to BuildCCallbackBase below.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 3408);
                }
                _callbackAction += action;
            }
            public static void UnregisterCallback(Action<Steamworks.SetUserItemVoteResult_t> action)
            {
                // Guards against removal when the delegate field is null.
                if (CallbackCount == 0) { throw new Exception("callback is already unregistered"); }
                // Removing a delegate that is not subscribed while others remain does nothing
                // here, and the native registration stays.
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
            public static void RegisterCallResult(Action<Steamworks.SetUserItemVoteResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Call results can be registered without any persistent subscriber, since building
                // does not depend on the count.
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Adding a second action for the same handle h before it fires throws here.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // In the trace above, this is where the already-fired h is not found and no native
                // call follows.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }
            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Becomes true only if the delegate field was populated while _vtablePtr was
                    // still zero.
                    if (CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // The vtable must exist before BuildCCallbackBase, which takes _vtablePtr as
                    // input.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 3408, out _callbackBase, out _callbackBasePtr);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // The cast unboxes the object returned by PtrToStructure into the struct type.
                    var callbackResult = (Steamworks.SetUserItemVoteResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.SetUserItemVoteResult_t));
                    _callbackAction(callbackResult);
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.SetUserItemVoteResult_t, bool> callbackAction;
                    // TryGetValue avoids a throw for unknown handles, so stray native results are
                    // ignored quietly.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out callbackAction))
                    {
                        Steamworks.SetUserItemVoteResult_t callbackResult = (Steamworks.SetUserItemVoteResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.SetUserItemVoteResult_t));
                        callbackAction(callbackResult, bFailed);
                        // After this removal, h is no longer pending.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
            private static int OnGetCallbackSizeBytes()
            {
                // Native side learns here how many bytes a Steamworks.SetUserItemVoteResult_t
                // occupies.
                return _size;
            }
        }
        /// <summary>
        /// Handles callback id 3409 for Steamworks.GetUserItemVoteResult_t, with the same register,
        /// unregister and dispatch rules as the classes above.
        /// </summary>
        public static class GetUserItemVoteResult_t
        {
            private static Action<Steamworks.GetUserItemVoteResult_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.GetUserItemVoteResult_t));
            private static readonly System.Collections.Generic.Dictionary<ulong, Action<Steamworks.GetUserItemVoteResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, Action<Steamworks.GetUserItemVoteResult_t, bool>>();
            /// <summary>
            /// Null yields 0 without calling GetInvocationList.
            /// </summary>
            private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }
            public static void RegisterCallback(Action<Steamworks.GetUserItemVoteResult_t> action)
            {
                BuildCallbackData();
                // If another subscriber is already present, the count is above zero and native
                // registration is skipped.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 3409);
                }
                _callbackAction += action;
            }
            public static void UnregisterCallback(Action<Steamworks.GetUserItemVoteResult_t> action)
            {
                if (CallbackCount == 0) { throw new Exception("callback is already unregistered"); }
                // If several copies of the same delegate are subscribed, one call removes only one
                // copy.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // The flag is read from the callback object built by BuildCCallbackBase, not
                    // from any value passed by the caller.
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }
            public static void RegisterCallResult(Action<Steamworks.GetUserItemVoteResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Builds with id 3409 when nothing in this class has been used yet.
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Unregistering the same handle twice makes one native call at most, because the
                // second Remove returns false.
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
                    // Fixes which handlers native code reaches for id 3409 until the process ends.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 3409, out _callbackBase, out _callbackBasePtr);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // The copy is taken inside the try, so marshaling errors are also routed to
                    // the exception handler.
                    var callbackResult = (Steamworks.GetUserItemVoteResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GetUserItemVoteResult_t));
                    _callbackAction(callbackResult);
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GetUserItemVoteResult_t, bool> callbackAction;
                    // Only handles registered through RegisterCallResult of this class are found
                    // here.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out callbackAction))
                    {
                        Steamworks.GetUserItemVoteResult_t callbackResult = (Steamworks.GetUserItemVoteResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GetUserItemVoteResult_t));
                        // The action runs before removal, so its handle is still in the dictionary
                        // while the action runs.
                        callbackAction(callbackResult, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
            private static int OnGetCallbackSizeBytes()
            {
                // Returns the cached size for Steamworks.GetUserItemVoteResult_t.
                return _size;
            }
        }
        /// <summary>
        /// Handles callback id 3410 for Steamworks.StartPlaytimeTrackingResult_t, with its own
        /// independent state.
        /// </summary>
        public static class StartPlaytimeTrackingResult_t
        {
            private static Action<Steamworks.StartPlaytimeTrackingResult_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.StartPlaytimeTrackingResult_t));
            private static readonly System.Collections.Generic.Dictionary<ulong, Action<Steamworks.StartPlaytimeTrackingResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, Action<Steamworks.StartPlaytimeTrackingResult_t, bool>>();
            /// <summary>
            /// Drives the 0 to 1 and 1 to 0 transitions that decide when native registration and
            /// unregistration happen.
            /// </summary>
            private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }
            public static void RegisterCallback(Action<Steamworks.StartPlaytimeTrackingResult_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Registers the pinned object's address together with id 3410, the same id
                    // used to build it.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 3410);
                }
                _callbackAction += action;
            }
            public static void UnregisterCallback(Action<Steamworks.StartPlaytimeTrackingResult_t> action)
            {
                if (CallbackCount == 0) { throw new Exception("callback is already unregistered"); }
                // The count is read again after removal to see whether this subscriber was the
                // last one.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                    {
                        // Throws instead of calling native unregister when the registered bit is
                        // missing.
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }
            public static void RegisterCallResult(Action<Steamworks.StartPlaytimeTrackingResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Stores the action under the raw handle value so OnRunCallResult can find it from
                // the native ulong.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    // Passes both the pinned address and the handle, matching the pair given at
                    // registration.
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }
            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Checked only on the first build, while _vtablePtr is still zero.
                    if (CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // The out parameters set both _callbackBase and the pinned handle in one step.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 3410, out _callbackBase, out _callbackBasePtr);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var callbackResult = (Steamworks.StartPlaytimeTrackingResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.StartPlaytimeTrackingResult_t));
                    // Invokes every subscriber with the same copied struct.
                    _callbackAction(callbackResult);
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.StartPlaytimeTrackingResult_t, bool> callbackAction;
                    // A missing entry means no action and no marshaling for this handle.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out callbackAction))
                    {
                        Steamworks.StartPlaytimeTrackingResult_t callbackResult = (Steamworks.StartPlaytimeTrackingResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.StartPlaytimeTrackingResult_t));
                        callbackAction(callbackResult, bFailed);
                        // Drops the handle so a repeated native result for it is ignored.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
            private static int OnGetCallbackSizeBytes()
            {
                // Returns the cached size for Steamworks.StartPlaytimeTrackingResult_t.
                return _size;
            }
        }
        public static partial class StopPlaytimeTrackingResult_t
        {
            /// <summary>
            /// Holds the persistent subscribers for callback id 3411 and
            /// Steamworks.StopPlaytimeTrackingResult_t. Like each class above, it follows the same
            /// lifecycle.
            /// </summary>
            private static Action<Steamworks.StopPlaytimeTrackingResult_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
            private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.StopPlaytimeTrackingResult_t));
            private static readonly System.Collections.Generic.Dictionary<ulong, Action<Steamworks.StopPlaytimeTrackingResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, Action<Steamworks.StopPlaytimeTrackingResult_t, bool>>();
            /// <summary>
            /// Zero both before any subscriber is added and after the last one is removed.
            /// </summary>
            private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }
            public static void RegisterCallback(Action<Steamworks.StopPlaytimeTrackingResult_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Native registration for id 3411 happens only on the first subscriber.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 3411);
                }
                _callbackAction += action;
            }
            public static void UnregisterCallback(Action<Steamworks.StopPlaytimeTrackingResult_t> action)
            {
                if (CallbackCount == 0) { throw new Exception("callback is already unregistered"); }
                _callbackAction -= action;
                // At zero, this class checks the flag and releases the native registration.
                if (CallbackCount == 0)
                {
                    if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }
            public static void RegisterCallResult(Action<Steamworks.StopPlaytimeTrackingResult_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // One pending action per handle, and Add throws on a duplicate.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }
            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Pending call results are cancelled only through this path or by firing.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }
            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Refuses to build once subscribers exist, matching the other classes.
                    if (CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // The id must equal the one used in RegisterCallback (3411).
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 3411, out _callbackBase, out _callbackBasePtr);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCBDel))]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var callbackResult = (Steamworks.StopPlaytimeTrackingResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.StopPlaytimeTrackingResult_t));
                    // Exceptions from subscribers are caught below and not passed back to native
                    // code.
                    _callbackAction(callbackResult);
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.RunCRDel))]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.StopPlaytimeTrackingResult_t, bool> callbackAction;
                    if (_callResultActions.TryGetValue(hSteamAPICall, out callbackAction))
                    {
                        Steamworks.StopPlaytimeTrackingResult_t callbackResult = (Steamworks.StopPlaytimeTrackingResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.StopPlaytimeTrackingResult_t));
                        callbackAction(callbackResult, bFailed);
                        // Each handle fires its action at most once before its entry is removed.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    Steamworks.CallbackDispatcher.ExceptionHandler(e);
                }
            }
            [AOT.MonoPInvokeCallback(typeof(CCallbackBaseVTable.GetCallbackSizeBytesDel))]
            private static int OnGetCallbackSizeBytes()
            {
                // Returns the cached size for Steamworks.StopPlaytimeTrackingResult_t.
                return _size;
            }
        }
    }
}
