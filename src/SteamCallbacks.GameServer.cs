/*
 * Connects native event notifications and one-shot asynchronous call results to managed delegates,
 * with one nested static class per payload struct. Each class builds, on first use, a vtable from
 * its three static entry points and a native callback object for a fixed number, held behind a
 * pinned GCHandle whose address every native register and unregister call receives. Event
 * subscribers are combined into one multicast delegate. The native registration is made when the
 * first subscriber joins and withdrawn when the last one leaves. Call results wait in a dictionary
 * keyed by the 64-bit call handle, run once with a failure flag and are then dropped, while every
 * entry point copies the payload out of native memory and routes exceptions to
 * CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
    public static partial class SteamCallbacks
    {
        public static partial class GCMessageAvailable_t
        {
            /// <summary>
            /// Pending call-result handlers keyed by the native call handle; OnRunCallResult looks
            /// an entry up and deletes it once its handler has run.
            /// </summary>
            private static readonly Dictionary<UInt64,Action<Steamworks.GCMessageAvailable_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GCMessageAvailable_t, bool>>();

            /// <summary>
            /// Unmanaged (marshaled) size of the struct, which can differ from its managed size;
            /// computed once during static initialization and returned by OnGetCallbackSizeBytes.
            /// </summary>
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GCMessageAvailable_t));

            /// <summary>
            /// The attribute marks this static method as callable from native code through a
            /// function pointer under ahead-of-time compilation; pvParam points at the native
            /// payload.
            /// </summary>
            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    // PtrToStructure copies the native bytes into a new managed struct, so
                    // subscribers get a value that does not depend on pvParam's memory staying
                    // alive.
                    var val = (Steamworks.GCMessageAvailable_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GCMessageAvailable_t));
                    // Invoke runs every subscribed delegate in subscription order; if one throws,
                    // the later ones are skipped for this event and the exception goes to the
                    // catch below.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    // Catching here keeps any managed exception from unwinding back into the
                    // native frame that called this method.
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GCMessageAvailable_t, bool> call;
                    // A handle with no entry, such as one already delivered or unregistered, is
                    // ignored and its payload is never marshaled.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        var val = (Steamworks.GCMessageAvailable_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GCMessageAvailable_t));
                        // bFailed is passed through unchanged; the struct is still marshaled and
                        // handed over when it is true, so the handler must check the flag before
                        // trusting the fields.
                        call(val, bFailed);
                        // Removal comes after the handler returns, which makes each result
                        // one-shot; if the handler throws, control jumps to the catch and the
                        // entry stays in the dictionary.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                // Native code gets the payload size through this entry point; it returns the value
                // cached at class initialization rather than measuring again.
                return _size;
            }

        }
        /// <summary>
        /// Managed side of the native callback object built and registered with the number 1702:
        /// subscribers, pending call results and the one pinned native object they share, all
        /// static so the whole program has one set.
        /// </summary>
        public static class GCMessageFailed_t
        {
            /// <summary>
            /// Multicast delegate of all current subscribers; it is null when there are none, which
            /// CallbackCount reports as zero.
            /// </summary>
            private static Action<Steamworks.GCMessageFailed_t> _callbackAction;
            /// <summary>
            /// Stays zero until BuildCallbackData runs; a non-zero value marks the native object as
            /// built, so it is built at most once.
            /// </summary>
            private static IntPtr _vtablePtr;
            /// <summary>
            /// Filled by BuildCCallbackBase; UnregisterCallback reads its m_nCallbackFlags to check
            /// that the native registration exists before withdrawing it.
            /// </summary>
            private static CCallbackBase _callbackBase;
            /// <summary>
            /// AddrOfPinnedObject requires a pinned handle and yields an address the garbage
            /// collector will not move, which native code keeps between register and unregister
            /// calls.
            /// </summary>
            private static GCHandle _callbackBasePtr;
            /// <summary>
            /// Counts entries in the invocation list, so an action added twice counts twice.
            /// </summary>
            private static int CallbackCount => _callbackAction is null ? 0 : _callbackAction.GetInvocationList().Length;
            public static void RegisterCallback(Action<Steamworks.GCMessageFailed_t> action)
            {
                // Building first guarantees _callbackBasePtr holds a pinned object before its
                // address is taken just below.
                BuildCallbackData();
                // Only the move from zero to one subscriber registers natively; later subscribers
                // just join the delegate, so native code holds one registration however many there
                // are.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1702);
                }
                // Example: adding action A twice gives a count of 2 with one native registration,
                // and A runs twice per event.
                _callbackAction += action;
            }

            public static void UnregisterCallback(Action<Steamworks.GCMessageFailed_t> action)
            {
                // With no subscribers there is nothing to remove and no native registration to
                // withdraw, so the call is refused.
                if (CallbackCount == 0)
                {
                    throw new Exception("callback is already unregistered");
                }
                // Delegate removal drops the last occurrence of action; removing an action never
                // added changes nothing, the count stays above zero and no exception follows.
                _callbackAction -= action;
                // Trace with subscribers A, A: the first unregister leaves a count of 1 and keeps
                // the native registration; the second reaches zero and unregisters natively.
                if (CallbackCount == 0)
                {
                    // The delegate is already removed at this point, so if this check throws, the
                    // managed list is empty and no native unregister call is made.
                    if (((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered))
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary>
            /// Several call handles can be pending at once; all of them are registered against the
            /// same pinned native object.
            /// </summary>
            private static readonly Dictionary<UInt64,Action<Steamworks.GCMessageFailed_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GCMessageFailed_t, bool>>();

            public static void RegisterCallResult(Action<Steamworks.GCMessageFailed_t, bool> action, SteamAPICall_t hApiCall)
            {
                // Call results share the native object with events but do not change
                // CallbackCount.
                BuildCallbackData();
                // Native registration happens before the dictionary entry is added; Add throws
                // ArgumentException if the same handle is already pending.
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Native unregistration runs only for a handle that was pending, which also means
                // RegisterCallResult has already built the pinned object whose address is taken.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                // Later calls skip the whole block once the table exists, so repeated
                // registrations reuse one native object.
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Subscribers are only added after this build, so a non-zero count with no
                    // table means the two fields are out of step and building is refused.
                    if(CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // The table holds this class's own entry points, so native events for this
                    // object arrive in OnRunCallback, OnRunCallResult and OnGetCallbackSizeBytes
                    // below.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // Fills both out fields at once; the number passed here must equal the one
                    // given to SteamAPI_RegisterCallback in RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1702, out _callbackBase, out _callbackBasePtr);
                }
            }


            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var val = (Steamworks.GCMessageFailed_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GCMessageFailed_t));
                    // Every subscriber receives the same copied struct value, produced once per
                    // event.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GCMessageFailed_t, bool> call;
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        var val = (Steamworks.GCMessageFailed_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GCMessageFailed_t));
                        // The failure flag from native code is forwarded as the second delegate
                        // argument.
                        call(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                return _size;
            }

            /// <summary>
            /// The static initializer runs before any member of this class is first used, so _size
            /// is ready before native code can ask for it.
            /// </summary>
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GCMessageFailed_t));
        }
        /// <summary>
        /// Static holder for events and call results tied to the number 201, which appears in both
        /// the native registration and the object build.
        /// </summary>
        public static class GSClientApprove_t
        {
            private static Action<Steamworks.GSClientApprove_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;
            /// <summary>
            /// Recomputed on every read; it falls back to zero because removing the last delegate
            /// entry sets the field back to null.
            /// </summary>
            private static int CallbackCount => _callbackAction is null ? 0 : _callbackAction.GetInvocationList().Length;
            public static void RegisterCallback(Action<Steamworks.GSClientApprove_t> action)
            {
                BuildCallbackData();
                // A second RegisterCallback with the count already above zero makes no native
                // call.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 201);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(Action<Steamworks.GSClientApprove_t> action)
            {
                if (CallbackCount == 0)
                {
                    throw new Exception("callback is already unregistered");
                }
                // Subscribers must pass the same delegate instance, or an equal one, that they
                // registered, or nothing is removed.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    if (((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered))
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary>
            /// An entry lives from RegisterCallResult until its result arrives or
            /// UnregisterCallResult removes it.
            /// </summary>
            private static readonly Dictionary<UInt64,Action<Steamworks.GSClientApprove_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GSClientApprove_t, bool>>();

            public static void RegisterCallResult(Action<Steamworks.GSClientApprove_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // A handler registered here runs once for its handle and is then discarded.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Dictionary.Remove returns false for an unknown handle, so unregistering twice is
                // harmless and makes no second native call.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    if(CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // Runs only on the first register call of either kind; the event and
                    // call-result paths share the result.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 201, out _callbackBase, out _callbackBasePtr);
                }
            }


            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var val = (Steamworks.GSClientApprove_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientApprove_t));
                    // Subscribers run synchronously on whichever thread native code uses to call
                    // this method.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GSClientApprove_t, bool> call;
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        var val = (Steamworks.GSClientApprove_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientApprove_t));
                        // The handler receives its own copy of the payload together with bFailed.
                        call(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                // Returns the size captured when the class was initialized.
                return _size;
            }

            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GSClientApprove_t));
        }
        /// <summary>
        /// Static holder for events and call results tied to the number 202; its fields are
        /// independent of every other nested class.
        /// </summary>
        public static class GSClientDeny_t
        {
            private static Action<Steamworks.GSClientDeny_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;
            /// <summary>
            /// Zero both before the first subscriber and after the last one leaves.
            /// </summary>
            private static int CallbackCount => _callbackAction is null ? 0 : _callbackAction.GetInvocationList().Length;
            public static void RegisterCallback(Action<Steamworks.GSClientDeny_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // The pinned address, not a managed reference, is what native code stores for
                    // this registration.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 202);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(Action<Steamworks.GSClientDeny_t> action)
            {
                if (CallbackCount == 0)
                {
                    throw new Exception("callback is already unregistered");
                }
                // Removing an action that was never added leaves the count unchanged, so the
                // native registration stays.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // Withdrawing the native registration is allowed only while the native
                    // object's registered flag is set.
                    if (((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered))
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            private static readonly Dictionary<UInt64,Action<Steamworks.GSClientDeny_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GSClientDeny_t, bool>>();

            public static void RegisterCallResult(Action<Steamworks.GSClientDeny_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // The handle's 64-bit value is the key, matching the hSteamAPICall that native
                // code later passes to OnRunCallResult.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    // Uses the same pinned object address that RegisterCallResult passed in.
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    if(CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // The number here must equal the one used in RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 202, out _callbackBase, out _callbackBasePtr);
                }
            }


            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var val = (Steamworks.GSClientDeny_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientDeny_t));
                    // Multicast invoke: all subscribers in order, stopping at the first exception.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GSClientDeny_t, bool> call;
                    // Results for handles registered on other nested classes never match here,
                    // since every class has its own dictionary.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        var val = (Steamworks.GSClientDeny_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientDeny_t));
                        call(val, bFailed);
                        // Deleting after the call means a handler that throws leaves its entry in
                        // place.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                return _size;
            }

            /// <summary>
            /// Initialized before the first access to any member of this class.
            /// </summary>
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GSClientDeny_t));
        }
        /// <summary>
        /// Static holder for events and call results tied to the number 203.
        /// </summary>
        public static class GSClientKick_t
        {
            private static Action<Steamworks.GSClientKick_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;
            /// <summary>
            /// Derived from the delegate rather than stored, so it cannot drift from the real
            /// subscriber list.
            /// </summary>
            private static int CallbackCount => _callbackAction is null ? 0 : _callbackAction.GetInvocationList().Length;
            public static void RegisterCallback(Action<Steamworks.GSClientKick_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Registration uses the pinned address built just above in BuildCallbackData.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 203);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(Action<Steamworks.GSClientKick_t> action)
            {
                if (CallbackCount == 0)
                {
                    throw new Exception("callback is already unregistered");
                }
                // Removes one occurrence; other subscribers keep receiving events.
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    if (((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered))
                    {
                        throw new Exception("callback is not registered");
                    }
                    // Reached only when the count has just dropped to zero and the registered flag
                    // is set.
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            private static readonly Dictionary<UInt64,Action<Steamworks.GSClientKick_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GSClientKick_t, bool>>();

            public static void RegisterCallResult(Action<Steamworks.GSClientKick_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // Registering a second handler for a handle that is still pending makes Add throw.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // A handle that was never registered, or was already delivered, makes no native
                // call.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    if(CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // Built once; every later register call reuses this table and the pinned
                    // object.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 203, out _callbackBase, out _callbackBasePtr);
                }
            }


            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var val = (Steamworks.GSClientKick_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientKick_t));
                    // Exceptions from subscribers are passed to
                    // CallbackDispatcher.ExceptionHandler, never to native code.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GSClientKick_t, bool> call;
                    // A handle with no dictionary entry causes no marshaling and no delegate call.
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        var val = (Steamworks.GSClientKick_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientKick_t));
                        call(val, bFailed);
                        // Deleting here keeps the dictionary from growing with delivered results.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                return _size;
            }

            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GSClientKick_t));
        }
        /// <summary>
        /// Static holder for events and call results tied to the number 206.
        /// </summary>
        public static class GSClientAchievementStatus_t
        {
            private static Action<Steamworks.GSClientAchievementStatus_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;
            private static int CallbackCount => _callbackAction is null ? 0 : _callbackAction.GetInvocationList().Length;
            public static void RegisterCallback(Action<Steamworks.GSClientAchievementStatus_t> action)
            {
                BuildCallbackData();
                // The check runs after BuildCallbackData, so the pinned object exists whenever
                // native registration is attempted.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 206);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(Action<Steamworks.GSClientAchievementStatus_t> action)
            {
                // Unregistering with no subscribers throws instead of withdrawing the native
                // registration again.
                if (CallbackCount == 0)
                {
                    throw new Exception("callback is already unregistered");
                }
                _callbackAction -= action;
                if (CallbackCount == 0)
                {
                    // If the flag is clear, the exception leaves the subscriber list already
                    // empty.
                    if (((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered))
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            /// <summary>
            /// Keyed by the raw 64-bit value inside SteamAPICall_t.
            /// </summary>
            private static readonly Dictionary<UInt64,Action<Steamworks.GSClientAchievementStatus_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GSClientAchievementStatus_t, bool>>();

            public static void RegisterCallResult(Action<Steamworks.GSClientAchievementStatus_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                // The native call result is tied to this class's shared native object and the
                // given handle.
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
                    if(CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // Uses the same number as RegisterCallback, so events and the object agree.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 206, out _callbackBase, out _callbackBasePtr);
                }
            }


            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var val = (Steamworks.GSClientAchievementStatus_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientAchievementStatus_t));
                    // Every subscriber gets the same struct copy for this event.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GSClientAchievementStatus_t, bool> call;
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        var val = (Steamworks.GSClientAchievementStatus_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSClientAchievementStatus_t));
                        // The handler is responsible for checking bFailed before using the struct
                        // fields.
                        call(val, bFailed);
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                // Reported through the vtable entry built in BuildCallbackData.
                return _size;
            }

            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GSClientAchievementStatus_t));
        }
        /// <summary>
        /// Static holder for events and call results tied to the number 115, laid out the same way
        /// as the other nested classes.
        /// </summary>
        public static class GSPolicyResponse_t
        {
            private static Action<Steamworks.GSPolicyResponse_t> _callbackAction;
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            private static GCHandle _callbackBasePtr;
            /// <summary>
            /// A null delegate counts as zero subscribers.
            /// </summary>
            private static int CallbackCount => _callbackAction is null ? 0 : _callbackAction.GetInvocationList().Length;
            public static void RegisterCallback(Action<Steamworks.GSPolicyResponse_t> action)
            {
                BuildCallbackData();
                if (CallbackCount == 0)
                {
                    // Native registration happens once, when the first subscriber arrives.
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 115);
                }
                _callbackAction += action;
            }

            public static void UnregisterCallback(Action<Steamworks.GSPolicyResponse_t> action)
            {
                if (CallbackCount == 0)
                {
                    throw new Exception("callback is already unregistered");
                }
                _callbackAction -= action;
                // Zero here means the last subscriber just left, so the native registration is
                // withdrawn.
                if (CallbackCount == 0)
                {
                    if (((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered))
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            private static readonly Dictionary<UInt64,Action<Steamworks.GSPolicyResponse_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GSPolicyResponse_t, bool>>();

            public static void RegisterCallResult(Action<Steamworks.GSPolicyResponse_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // The entry is added only after the native registration call returns.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    // Native unregistration is skipped for handles this dictionary does not hold.
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // Refuses to build if subscribers exist without a table, a state the register
                    // methods here never produce.
                    if(CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // This number has to match the one passed to SteamAPI_RegisterCallback.
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 115, out _callbackBase, out _callbackBasePtr);
                }
            }


            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var val = (Steamworks.GSPolicyResponse_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSPolicyResponse_t));
                    // Subscribers run in the order they were added.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GSPolicyResponse_t, bool> call;
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        var val = (Steamworks.GSPolicyResponse_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSPolicyResponse_t));
                        call(val, bFailed);
                        // The entry is removed once the handler returns normally.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                return _size;
            }

            /// <summary>
            /// The unmanaged size of the struct, fixed for the life of the program.
            /// </summary>
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GSPolicyResponse_t));
        }
        public static partial class GSGameplayStats_t
        {
            /// <summary>
            /// Its native id, 207, must match in RegisterCallback and BuildCallbackData.
            /// </summary>
            private static Action<Steamworks.GSGameplayStats_t> _callbackAction;
            /// <summary>
            /// Non-zero once BuildCallbackData has run; checked there so the build happens only
            /// once.
            /// </summary>
            private static IntPtr _vtablePtr;
            private static CCallbackBase _callbackBase;
            /// <summary>
            /// Pinned handle to the native object; its address goes to every native register and
            /// unregister call.
            /// </summary>
            private static GCHandle _callbackBasePtr;

            /// <summary>
            /// Pending call results for this struct, keyed by call handle.
            /// </summary>
            private static readonly Dictionary<UInt64,Action<Steamworks.GSGameplayStats_t, bool>> _callResultActions = new Dictionary<UInt64,Action<Steamworks.GSGameplayStats_t, bool>>();

            /// <summary>
            /// Cached unmanaged size of the struct, returned by OnGetCallbackSizeBytes.
            /// </summary>
            private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.GSGameplayStats_t));
            /// <summary>
            /// Reads the invocation-list length, so an action subscribed twice counts as two.
            /// </summary>
            private static int CallbackCount => _callbackAction is null ? 0 : _callbackAction.GetInvocationList().Length;
            public static void RegisterCallback(Action<Steamworks.GSGameplayStats_t> action)
            {
                BuildCallbackData();
                // Only the first subscriber triggers native registration.
                if (CallbackCount == 0)
                {
                    NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 207);
                }
                // Added after the native call, so CallbackCount stays zero if that call throws.
                _callbackAction += action;
            }

            public static void UnregisterCallback(Action<Steamworks.GSGameplayStats_t> action)
            {
                // Refuses to unregister when there are no subscribers.
                if (CallbackCount == 0)
                {
                    throw new Exception("callback is already unregistered");
                }
                _callbackAction -= action;
                // Native unregistration follows only the removal that brings the count to zero.
                if (CallbackCount == 0)
                {
                    // Confirms through the native object's flags that the registration still
                    // exists before withdrawing it.
                    if (((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered))
                    {
                        throw new Exception("callback is not registered");
                    }
                    NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
                }
            }

            public static void RegisterCallResult(Action<Steamworks.GSGameplayStats_t, bool> action, SteamAPICall_t hApiCall)
            {
                BuildCallbackData();
                NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                // A handle that is already pending makes Add throw ArgumentException.
                _callResultActions.Add(hApiCall.m_SteamAPICall, action);
            }

            public static void UnregisterCallResult(SteamAPICall_t hApiCall)
            {
                // Unknown or already delivered handles are ignored without any native call.
                if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
                {
                    NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
                }
            }

            private static void BuildCallbackData()
            {
                if (_vtablePtr == IntPtr.Zero)
                {
                    // A non-zero count without a table means the state is inconsistent, so
                    // building is refused.
                    if(CallbackCount > 0)
                    {
                        throw new Exception("trying to build callback while callbacks are registered");
                    }
                    // The three static entry points below become the native object's table.
                    _vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
                    // The id must match RegisterCallback (207).
                    SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 207, out _callbackBase, out _callbackBasePtr);
                }
            }


            [MonoPInvokeCallback]
            private static void OnRunCallback(IntPtr pvParam)
            {
                try
                {
                    var val = (Steamworks.GSGameplayStats_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSGameplayStats_t));
                    // Any exception from a subscriber is caught below and passed to
                    // CallbackDispatcher.ExceptionHandler.
                    _callbackAction.Invoke(val);
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
            {
                try
                {
                    Action<Steamworks.GSGameplayStats_t, bool> call;
                    if (_callResultActions.TryGetValue(hSteamAPICall, out call))
                    {
                        // The payload is marshaled only when a matching handler exists.
                        var val = (Steamworks.GSGameplayStats_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.GSGameplayStats_t));
                        call(val, bFailed);
                        // One-shot: the entry is dropped after its handler returns.
                        _callResultActions.Remove(hSteamAPICall);
                    }
                }
                catch (Exception e)
                {
                    CallbackDispatcher.ExceptionHandler(e);
                }
            }

            [MonoPInvokeCallback]
            private static int OnGetCallbackSizeBytes()
            {
                // Native code reads the payload size through this entry point.
                return _size;
            }

        }
    }
}
