/*
 * Connects native Steam callbacks and call results for several remote-storage and workshop result
 * structs to managed delegates, with one nested static class per struct. On first registration,
 * each class builds a native vtable and a pinned callback object. That object is registered with
 * the native API under a fixed constant while at least one managed handler is attached, and
 * unregistered when the last handler leaves. Native code calls back through OnRunCallback,
 * OnRunCallResult and OnGetCallbackSizeBytes; the first two copy the native struct into a managed
 * value and forward it to the stored delegates. Call-result handlers are kept per API-call handle
 * in a dictionary and dropped once delivered, and handler exceptions go to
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
		public static partial class RemoteStorageEnumerateUserSubscribedFilesResult_t
		{
			/// <summary>
			/// Unmanaged byte size of the result struct, measured once by the marshaller when the
			/// class initialises; OnGetCallbackSizeBytes hands this value to native code.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t));
			/// <summary>
			/// Pending call-result handlers keyed by the raw ulong API-call handle; an entry is
			/// removed after its handler has run.
			/// </summary>
			private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t, bool>>();

			/// <summary>
			/// Entry point native code calls for a broadcast callback: pvParam points at the native
			/// struct, which PtrToStructure copies into a managed value before the stored handlers
			/// run.
			/// </summary>
			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// Exceptions from marshalling or from a handler are caught here and passed to
				// CallbackDispatcher.ExceptionHandler, so they do not unwind into the native
				// caller.
				try
				{
					var result = (Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t));
					_callbackAction(result);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// Entry point native code calls when an asynchronous call completes; hSteamAPICall
			/// selects the handler, and bFailed is passed through unchanged as the handler's second
			/// argument.
			/// </summary>
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					Action<Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t, bool> action;
					// A handle with no entry, because it was never registered, was already
					// delivered or was unregistered, is ignored without reading pvParam.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						var result = (Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageEnumerateUserSubscribedFilesResult_t));
						action(result, bFailed);
						// Removing the entry only after the handler returns means a later
						// UnregisterCallResult for the same handle finds nothing and makes no
						// native call.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			/// <summary>
			/// Size query from native code; it returns the value fixed in _size, so the answer does
			/// not change during the process.
			/// </summary>
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
		}
		
		/// <summary>
		/// Wraps the broadcast callback and the call result for
		/// RemoteStorageUnsubscribePublishedFileResult_t; the constant 1315 appears both in the
		/// native register call and in BuildCCallbackBase.
		/// </summary>
		public static class RemoteStorageUnsubscribePublishedFileResult_t
        {
        	private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageUnsubscribePublishedFileResult_t));
        	private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageUnsubscribePublishedFileResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageUnsubscribePublishedFileResult_t, bool>>();
        
        	/// <summary>
        	/// Multicast delegate holding every attached broadcast handler; it is null when none
        	/// are attached, which CallbackCount maps to 0.
        	/// </summary>
        	private static Action<Steamworks.RemoteStorageUnsubscribePublishedFileResult_t> _callbackAction;
        	/// <summary>
        	/// Native vtable built by BuildCallbackData; IntPtr.Zero marks that nothing has been
        	/// built yet, and nothing in this class resets it once it is set.
        	/// </summary>
        	private static IntPtr _vtablePtr;
        	/// <summary>
        	/// Callback base produced by BuildCCallbackBase; UnregisterCallback reads its
        	/// m_nCallbackFlags to test the registered bit.
        	/// </summary>
        	private static CCallbackBase _callbackBase;
        	/// <summary>
        	/// Handle whose AddrOfPinnedObject is the address passed to each native register and
        	/// unregister call in this class; AddrOfPinnedObject works only on a pinned handle.
        	/// </summary>
        	private static GCHandle _callbackBasePtr;
        
        	/// <summary>
        	/// Counts entries in the invocation list, so the same delegate added twice counts as 2
        	/// and needs two UnregisterCallback calls before native unregistration happens.
        	/// </summary>
        	private static int CallbackCount
        	{
        		get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
        	}
        
        	/// <summary>
        	/// Native registration happens only on the transition from 0 to 1 handlers. Example:
        	/// adding A then B registers natively once, because the count is 0 for A and 1 for B,
        	/// and leaves the count at 2.
        	/// </summary>
        	public static void RegisterCallback(Action<Steamworks.RemoteStorageUnsubscribePublishedFileResult_t> action)
        	{
        		// Must run before the native call below, because it creates _callbackBasePtr,
        		// whose pinned address is what gets registered.
        		BuildCallbackData();
        
        		if (CallbackCount == 0)
        		{
        			NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1315);
        		}
        
        		_callbackAction += action;
        	}
        
        	/// <summary>
        	/// Mirrors RegisterCallback: native unregistration happens only on the transition from
        	/// 1 to 0. Continuing the A, B example, removing A leaves the count at 1 and makes no
        	/// native call. Removing B brings the count to 0 and unregisters. A third call throws
        	/// before changing anything.
        	/// </summary>
        	public static void UnregisterCallback(Action<Steamworks.RemoteStorageUnsubscribePublishedFileResult_t> action)
        	{
        		if (CallbackCount == 0)
        		{
        			throw new Exception("callback is already unregistered");
        		}
        
        		// Delegate subtraction removes the last matching occurrence; subtracting a
        		// delegate that was never added leaves the list and the count unchanged, so no
        		// native unregister follows.
        		_callbackAction -= action;
        
        		if (CallbackCount == 0)
        		{
        			// Before asking native code to unregister, the registered bit in the callback
        			// flags must be set; if it is clear, this method throws instead of calling
        			// SteamAPI_UnregisterCallback.
        			if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
        			{
        				throw new Exception("callback is not registered");
        			}
        
        			NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
        		}
        	}
        
        	/// <summary>
        	/// Binds one handler to one API-call handle. Unlike RegisterCallback it keeps no count,
        	/// and every call registers the pinned object natively for its own handle.
        	/// </summary>
        	public static void RegisterCallResult(Action<Steamworks.RemoteStorageUnsubscribePublishedFileResult_t, bool> action, SteamAPICall_t hApiCall)
        	{
        		BuildCallbackData();
        
        		NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
        		// Dictionary.Add throws ArgumentException if the same handle is already pending;
        		// OnRunCallResult later looks the handler up under this key.
        		_callResultActions.Add(hApiCall.m_SteamAPICall, action);
        	}
        
        	/// <summary>
        	/// Only a handle still pending in the dictionary is unregistered natively; an unknown
        	/// or already-delivered handle makes this a no-op.
        	/// </summary>
        	public static void UnregisterCallResult(SteamAPICall_t hApiCall)
        	{
        		if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
        		{
        			NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
        		}
        	}
        
        	/// <summary>
        	/// Builds the vtable and callback base at most once per class; later calls see a
        	/// non-zero _vtablePtr and return without doing anything.
        	/// </summary>
        	private static void BuildCallbackData()
        	{
        		if (_vtablePtr == IntPtr.Zero)
        		{
        			// RegisterCallback builds before it adds a handler, so handlers attached while
        			// _vtablePtr is still zero can only come from outside that path; in that case
        			// this throws.
        			if (CallbackCount > 0)
        			{
        				throw new Exception("trying to build callback while callbacks are registered");
        			}
        
        			// The three static methods below become the vtable entries that native code
        			// calls into.
        			_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
        			// Combines the vtable with the constant 1315 and outputs both the callback
        			// base and the pinned handle that every later native call uses.
        			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1315, out _callbackBase, out _callbackBasePtr);
        		}
        	}
        
        	/// <summary>
        	/// Each handler in the multicast delegate receives the same copied struct, in the order
        	/// the handlers were added.
        	/// </summary>
        	[MonoPInvokeCallback]
        	private static void OnRunCallback(IntPtr pvParam)
        	{
        		try
        		{
        			var result = (Steamworks.RemoteStorageUnsubscribePublishedFileResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageUnsubscribePublishedFileResult_t));
        			_callbackAction(result);
        		}
        		catch (Exception e)
        		{
        			CallbackDispatcher.ExceptionHandler(e);
        		}
        	}
        
        	/// <summary>
        	/// Delivers a completed call result to the handler stored for hSteamAPICall, passing
        	/// the native failure flag through as bFailed.
        	/// </summary>
        	[MonoPInvokeCallback]
        	private static void OnRunCallResult(IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
        	{
        		try
        		{
        			Action<Steamworks.RemoteStorageUnsubscribePublishedFileResult_t, bool> action;
        			if (_callResultActions.TryGetValue(hSteamAPICall, out action))
        			{
        				var result = (Steamworks.RemoteStorageUnsubscribePublishedFileResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageUnsubscribePublishedFileResult_t));
        				action(result, bFailed);
        				_callResultActions.Remove(hSteamAPICall);
        			}
        		}
        		catch (Exception e)
        		{
        			CallbackDispatcher.ExceptionHandler(e);
        		}
        	}
        
        	/// <summary>
        	/// Answers the native size query with the byte count measured once in _size.
        	/// </summary>
        	[MonoPInvokeCallback]
        	private static int OnGetCallbackSizeBytes()
        	{
        		return _size;
        	}
        }
        
        /// <summary>
        /// Same registration scheme as the class above, applied to
        /// RemoteStorageUpdatePublishedFileResult_t, with constant 1316 in both BuildCCallbackBase
        /// and the native register call.
        /// </summary>
        public static class RemoteStorageUpdatePublishedFileResult_t
        {
        	private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageUpdatePublishedFileResult_t));
        	private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageUpdatePublishedFileResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageUpdatePublishedFileResult_t, bool>>();
        
        	/// <summary>
        	/// Null until the first RegisterCallback adds a handler, and null again once every
        	/// handler has been subtracted.
        	/// </summary>
        	private static Action<Steamworks.RemoteStorageUpdatePublishedFileResult_t> _callbackAction;
        	private static IntPtr _vtablePtr;
        	private static CCallbackBase _callbackBase;
        	private static GCHandle _callbackBasePtr;
        
        	private static int CallbackCount
        	{
        		// Returns 0 for a null delegate; otherwise it returns the length of the invocation
        		// list, duplicates included.
        		get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
        	}
        
        	public static void RegisterCallback(Action<Steamworks.RemoteStorageUpdatePublishedFileResult_t> action)
        	{
        		BuildCallbackData();
        
        		// Example: the first handler sees a count of 0, so the pinned address is
        		// registered natively with 1316; a second handler sees 1 and skips the native
        		// call.
        		if (CallbackCount == 0)
        		{
        			NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1316);
        		}
        
        		_callbackAction += action;
        	}
        
        	public static void UnregisterCallback(Action<Steamworks.RemoteStorageUpdatePublishedFileResult_t> action)
        	{
        		// Unregistering with no handlers attached is treated as a caller error and throws.
        		if (CallbackCount == 0)
        		{
        			throw new Exception("callback is already unregistered");
        		}
        
        		_callbackAction -= action;
        
        		if (CallbackCount == 0)
        		{
        			// Reads the flags held on _callbackBase to confirm native registration before
        			// the native unregister call.
        			if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
        			{
        				throw new Exception("callback is not registered");
        			}
        
        			NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
        		}
        	}
        
        	public static void RegisterCallResult(Action<Steamworks.RemoteStorageUpdatePublishedFileResult_t, bool> action, SteamAPICall_t hApiCall)
        	{
        		BuildCallbackData();
        
        		NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
        		// The key is the raw ulong inside SteamAPICall_t, the same value OnRunCallResult
        		// receives as hSteamAPICall for its lookup.
        		_callResultActions.Add(hApiCall.m_SteamAPICall, action);
        	}
        
        	public static void UnregisterCallResult(SteamAPICall_t hApiCall)
        	{
        		// Remove returns false for a handle that is not pending, which skips the native
        		// unregister.
        		if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
        		{
        			NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
        		}
        	}
        
        	private static void BuildCallbackData()
        	{
        		// A zero pointer is the marker that the native data has not been built; the build
        		// happens at most once.
        		if (_vtablePtr == IntPtr.Zero)
        		{
        			if (CallbackCount > 0)
        			{
        				throw new Exception("trying to build callback while callbacks are registered");
        			}
        
        			_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
        			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1316, out _callbackBase, out _callbackBasePtr);
        		}
        	}
        
        	[MonoPInvokeCallback]
        	private static void OnRunCallback(IntPtr pvParam)
        	{
        		try
        		{
        			var result = (Steamworks.RemoteStorageUpdatePublishedFileResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageUpdatePublishedFileResult_t));
        			// The multicast invoke runs the handlers one after another; an exception from
        			// one of them stops the rest and lands in the catch block below.
        			_callbackAction(result);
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
        			Action<Steamworks.RemoteStorageUpdatePublishedFileResult_t, bool> action;
        			// The lookup happens before marshalling, so pvParam is read only when a
        			// handler exists.
        			if (_callResultActions.TryGetValue(hSteamAPICall, out action))
        			{
        				var result = (Steamworks.RemoteStorageUpdatePublishedFileResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageUpdatePublishedFileResult_t));
        				action(result, bFailed);
        				// The entry is dropped after the handler completes, so a later result for
        				// the same handle would find no entry.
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
        }
        
        /// <summary>
        /// Applies the same scheme to RemoteStorageDownloadUGCResult_t, with constant 1317.
        /// </summary>
        public static class RemoteStorageDownloadUGCResult_t
        {
        	private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageDownloadUGCResult_t));
        	private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageDownloadUGCResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageDownloadUGCResult_t, bool>>();
        
        	/// <summary>
        	/// Set of broadcast handlers for this struct; its invocation-list length decides when
        	/// native registration starts and stops.
        	/// </summary>
        	private static Action<Steamworks.RemoteStorageDownloadUGCResult_t> _callbackAction;
        	private static IntPtr _vtablePtr;
        	private static CCallbackBase _callbackBase;
        	private static GCHandle _callbackBasePtr;
        
        	private static int CallbackCount
        	{
        		get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
        	}
        
        	public static void RegisterCallback(Action<Steamworks.RemoteStorageDownloadUGCResult_t> action)
        	{
        		BuildCallbackData();
        
        		// The native register call happens only while the count is 0, so repeated
        		// RegisterCallback calls never register the same pinned object twice with 1317.
        		if (CallbackCount == 0)
        		{
        			NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1317);
        		}
        
        		_callbackAction += action;
        	}
        
        	public static void UnregisterCallback(Action<Steamworks.RemoteStorageDownloadUGCResult_t> action)
        	{
        		if (CallbackCount == 0)
        		{
        			throw new Exception("callback is already unregistered");
        		}
        
        		// If the subtracted delegate was not attached, the count stays the same and the
        		// native unregister below is not reached.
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
        
        	public static void RegisterCallResult(Action<Steamworks.RemoteStorageDownloadUGCResult_t, bool> action, SteamAPICall_t hApiCall)
        	{
        		BuildCallbackData();
        
        		// The native registration runs before the dictionary insert, so a duplicate handle
        		// reaches SteamAPI_RegisterCallResult before Add throws.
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
        		// Both RegisterCallback and RegisterCallResult reach this check, so whichever runs
        		// first does the build.
        		if (_vtablePtr == IntPtr.Zero)
        		{
        			if (CallbackCount > 0)
        			{
        				throw new Exception("trying to build callback while callbacks are registered");
        			}
        
        			_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
        			// The constant 1317 given here matches the one RegisterCallback passes to
        			// SteamAPI_RegisterCallback.
        			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1317, out _callbackBase, out _callbackBasePtr);
        		}
        	}
        
        	[MonoPInvokeCallback]
        	private static void OnRunCallback(IntPtr pvParam)
        	{
        		try
        		{
        			var result = (Steamworks.RemoteStorageDownloadUGCResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageDownloadUGCResult_t));
        			_callbackAction(result);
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
        			Action<Steamworks.RemoteStorageDownloadUGCResult_t, bool> action;
        			// A result whose handle was unregistered earlier finds no entry here and is
        			// dropped silently.
        			if (_callResultActions.TryGetValue(hSteamAPICall, out action))
        			{
        				var result = (Steamworks.RemoteStorageDownloadUGCResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageDownloadUGCResult_t));
        				action(result, bFailed);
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
        		// The returned value is Marshal.SizeOf of RemoteStorageDownloadUGCResult_t,
        		// computed once.
        		return _size;
        	}
        }
        
        /// <summary>
        /// Applies the same scheme to RemoteStorageGetPublishedFileDetailsResult_t, with constant
        /// 1318.
        /// </summary>
        public static class RemoteStorageGetPublishedFileDetailsResult_t
        {
        	private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageGetPublishedFileDetailsResult_t));
        	private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageGetPublishedFileDetailsResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageGetPublishedFileDetailsResult_t, bool>>();
        
        	private static Action<Steamworks.RemoteStorageGetPublishedFileDetailsResult_t> _callbackAction;
        	private static IntPtr _vtablePtr;
        	private static CCallbackBase _callbackBase;
        	/// <summary>
        	/// Pinned handle created by BuildCCallbackBase; its address stays valid because the
        	/// handle is kept in a static field.
        	/// </summary>
        	private static GCHandle _callbackBasePtr;
        
        	private static int CallbackCount
        	{
        		get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
        	}
        
        	public static void RegisterCallback(Action<Steamworks.RemoteStorageGetPublishedFileDetailsResult_t> action)
        	{
        		BuildCallbackData();
        
        		if (CallbackCount == 0)
        		{
        			// Runs for the first handler only; later handlers rely on the registration
        			// made here with 1318.
        			NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1318);
        		}
        
        		_callbackAction += action;
        	}
        
        	public static void UnregisterCallback(Action<Steamworks.RemoteStorageGetPublishedFileDetailsResult_t> action)
        	{
        		if (CallbackCount == 0)
        		{
        			throw new Exception("callback is already unregistered");
        		}
        
        		_callbackAction -= action;
        
        		if (CallbackCount == 0)
        		{
        			// The registered bit is tested with a mask, so other bits in m_nCallbackFlags
        			// do not affect the check.
        			if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
        			{
        				throw new Exception("callback is not registered");
        			}
        
        			NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
        		}
        	}
        
        	public static void RegisterCallResult(Action<Steamworks.RemoteStorageGetPublishedFileDetailsResult_t, bool> action, SteamAPICall_t hApiCall)
        	{
        		BuildCallbackData();
        
        		NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
        		// A pending entry lives until OnRunCallResult delivers it or UnregisterCallResult
        		// removes it.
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
        			// After this call, _vtablePtr is non-zero and _callbackBasePtr is ready for
        			// the native calls in the public methods.
        			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1318, out _callbackBase, out _callbackBasePtr);
        		}
        	}
        
        	[MonoPInvokeCallback]
        	private static void OnRunCallback(IntPtr pvParam)
        	{
        		try
        		{
        			var result = (Steamworks.RemoteStorageGetPublishedFileDetailsResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageGetPublishedFileDetailsResult_t));
        			_callbackAction(result);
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
        			Action<Steamworks.RemoteStorageGetPublishedFileDetailsResult_t, bool> action;
        			// If no handler is registered for the handle, pvParam is not read and nothing
        			// is invoked.
        			if (_callResultActions.TryGetValue(hSteamAPICall, out action))
        			{
        				var result = (Steamworks.RemoteStorageGetPublishedFileDetailsResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageGetPublishedFileDetailsResult_t));
        				action(result, bFailed);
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
        }
        
        /// <summary>
        /// Applies the same scheme to RemoteStorageEnumerateWorkshopFilesResult_t, with constant
        /// 1319.
        /// </summary>
        public static class RemoteStorageEnumerateWorkshopFilesResult_t
        {
        	private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t));
        	private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t, bool>>();
        
        	private static Action<Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t> _callbackAction;
        	private static IntPtr _vtablePtr;
        	private static CCallbackBase _callbackBase;
        	private static GCHandle _callbackBasePtr;
        
        	private static int CallbackCount
        	{
        		get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
        	}
        
        	public static void RegisterCallback(Action<Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t> action)
        	{
        		BuildCallbackData();
        
        		// Example: with two handlers already attached, the count is 2, so this branch is
        		// skipped and the new handler only joins the delegate.
        		if (CallbackCount == 0)
        		{
        			NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1319);
        		}
        
        		_callbackAction += action;
        	}
        
        	public static void UnregisterCallback(Action<Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t> action)
        	{
        		if (CallbackCount == 0)
        		{
        			throw new Exception("callback is already unregistered");
        		}
        
        		_callbackAction -= action;
        
        		// Native unregistration happens only when the last handler has left, matching the
        		// single registration made by the first RegisterCallback.
        		if (CallbackCount == 0)
        		{
        			if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
        			{
        				throw new Exception("callback is not registered");
        			}
        
        			NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
        		}
        	}
        
        	public static void RegisterCallResult(Action<Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t, bool> action, SteamAPICall_t hApiCall)
        	{
        		BuildCallbackData();
        
        		NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
        		// Each handle maps to exactly one handler; registering a second handler for the
        		// same handle throws at Add.
        		_callResultActions.Add(hApiCall.m_SteamAPICall, action);
        	}
        
        	public static void UnregisterCallResult(SteamAPICall_t hApiCall)
        	{
        		// Cancelling a call result before it arrives removes the dictionary entry first,
        		// so a late native delivery finds nothing.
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
        
        			// The three entries refer to this class's own OnRunCallback, OnRunCallResult
        			// and OnGetCallbackSizeBytes, so results for 1319 are marshalled as
        			// RemoteStorageEnumerateWorkshopFilesResult_t.
        			_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
        			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1319, out _callbackBase, out _callbackBasePtr);
        		}
        	}
        
        	[MonoPInvokeCallback]
        	private static void OnRunCallback(IntPtr pvParam)
        	{
        		try
        		{
        			// PtrToStructure copies the native memory into a managed struct, so handlers
        			// may keep the value after the callback returns.
        			var result = (Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t));
        			_callbackAction(result);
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
        			Action<Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t, bool> action;
        			// The handle arrives as a plain ulong from native code and is compared
        			// directly with the keys stored from SteamAPICall_t.m_SteamAPICall.
        			if (_callResultActions.TryGetValue(hSteamAPICall, out action))
        			{
        				var result = (Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageEnumerateWorkshopFilesResult_t));
        				action(result, bFailed);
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
        }
        
        public static partial class RemoteStorageGetPublishedItemVoteDetailsResult_t
        {
        	/// <summary>
        	/// Applies the same scheme to RemoteStorageGetPublishedItemVoteDetailsResult_t, with
        	/// constant 1320; the fields are listed in a different order here, but their roles are
        	/// the same as in the classes above.
        	/// </summary>
        	private static Action<Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t> _callbackAction;
        	private static IntPtr _vtablePtr;
        	private static CCallbackBase _callbackBase;
        	private static GCHandle _callbackBasePtr;

        	private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t));
        	/// <summary>
        	/// Pending call-result handlers for this struct, keyed by API-call handle.
        	/// </summary>
        	private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t, bool>>();
        
        	private static int CallbackCount
        	{
        		get { return _callbackAction == null ? 0 : _callbackAction.GetInvocationList().Length; }
        	}
        
        	public static void RegisterCallback(Action<Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t> action)
        	{
        		BuildCallbackData();
        
        		if (CallbackCount == 0)
        		{
        			// Registers the pinned object natively with 1320 only when no handler was
        			// attached before this call.
        			NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1320);
        		}
        
        		_callbackAction += action;
        	}
        
        	public static void UnregisterCallback(Action<Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t> action)
        	{
        		if (CallbackCount == 0)
        		{
        			throw new Exception("callback is already unregistered");
        		}
        
        		_callbackAction -= action;
        
        		if (CallbackCount == 0)
        		{
        			// Throws if the registered bit is clear, in which case
        			// SteamAPI_UnregisterCallback is not called.
        			if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
        			{
        				throw new Exception("callback is not registered");
        			}
        
        			NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
        		}
        	}
        
        	public static void RegisterCallResult(Action<Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t, bool> action, SteamAPICall_t hApiCall)
        	{
        		BuildCallbackData();
        
        		NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
        		_callResultActions.Add(hApiCall.m_SteamAPICall, action);
        	}
        
        	public static void UnregisterCallResult(SteamAPICall_t hApiCall)
        	{
        		// An unknown handle makes this call a no-op, with no native unregister.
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
        			// Builds the callback base for 1320; BuildCallbackData is the only place in
        			// this class that sets _callbackBase and _callbackBasePtr.
        			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1320, out _callbackBase, out _callbackBasePtr);
        		}
        	}
        
        	[MonoPInvokeCallback]
        	private static void OnRunCallback(IntPtr pvParam)
        	{
        		try
        		{
        			var result = (Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t));
        			// Every attached handler receives the copied vote-details struct; exceptions
        			// go to the catch block below.
        			_callbackAction(result);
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
        			Action<Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t, bool> action;
        			if (_callResultActions.TryGetValue(hSteamAPICall, out action))
        			{
        				var result = (Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t) Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageGetPublishedItemVoteDetailsResult_t));
        				action(result, bFailed);
        				// The entry is removed only after a successful handler call, after which
        				// later lookups for this handle find nothing.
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
        		// Returns the byte count fixed at class initialisation for
        		// RemoteStorageGetPublishedItemVoteDetailsResult_t.
        		return _size;
        	}
        }
	}
}
