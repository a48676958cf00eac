using System;
using System.Runtime.InteropServices;
using AOT;
using System.Collections.Generic;


namespace Steamworks {
public static partial class SteamCallbacks
{
	public static partial class RemoteStorageFileReadAsyncComplete_t
	{
		/// <summary>
		/// Entered from native code through the function table, so the method must stay static and
		/// must not let an exception escape; any exception goes to
		/// CallbackDispatcher.ExceptionHandler instead.
		/// </summary>
		[MonoPInvokeCallback]
		private static void OnRunCallback(IntPtr pvParam)
		{
			try
			{
				// The payload is copied out of native memory into a managed struct before any
				// handler runs, because the pointer is only read here and nothing keeps it
				// afterwards.
				var data = (Steamworks.RemoteStorageFileReadAsyncComplete_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageFileReadAsyncComplete_t));
					_callbackAction(data);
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
				Action<Steamworks.RemoteStorageFileReadAsyncComplete_t, bool> callResultAction;
				// A result whose handle was never registered here, or was already removed, is
				// ignored without decoding the payload.
				if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
				{
					var data = (Steamworks.RemoteStorageFileReadAsyncComplete_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.RemoteStorageFileReadAsyncComplete_t));
					// The entry is removed only after the handler returns. If the handler throws,
					// the catch below runs first, so the entry for this handle stays in the
					// dictionary.
					callResultAction(data, bFailed);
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
			// Native code asks for this size before it copies a payload, so it has to match the
			// marshalled struct layout exactly.
			return _size;
		}

		/// <summary>
		/// Same scheme as ScreenshotReady_t, with callback ID 1332.
		/// </summary>
		public static void RegisterCallback(Action<Steamworks.RemoteStorageFileReadAsyncComplete_t> action)
		{
			BuildCallbackData();

			// When we go from 0 to 1 callbacks we need to tell Steam to start calling callbacks on the server.
			if (CallbackCount == 0)
			{
				NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackID);
			}

			_callbackAction += action;
		}


		public static void UnregisterCallback(Action<Steamworks.RemoteStorageFileReadAsyncComplete_t> action)
		{
			if (CallbackCount == 0)
			{
				throw new Exception("callback is already unregistered");
			}

			_callbackAction -= action;

			// When we go from 1 to 0 callbacks we need to tell Steam to stop calling callbacks
			if (CallbackCount == 0)
			{
				if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
				{
					throw new Exception("callback is not registered");
				}

				NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
			}
		}

		public static void RegisterCallResult(Action<Steamworks.RemoteStorageFileReadAsyncComplete_t, bool> action, SteamAPICall_t hApiCall)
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


		/// <summary>
		/// Idempotent. The pinned block is built once per class and reused by every later
		/// registration.
		/// </summary>
		private static void BuildCallbackData()
		{
			// CCallbackBase was already filled.
			if (_vtablePtr != IntPtr.Zero)
			{
				return;
			}

			// Trying to build callbacks while we have callback registered?
			if (CallbackCount > 0)
			{
				throw new Exception("trying to build callback while callbacks are registered");
			}

			// Build the vtable for this class
			_vtablePtr = SteamCallbackBase.BuildVTable(
				OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

			// Fill CCallbackBase data - we keep CCallbackBase so we can check IsRegistered.
			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackID, out _callbackBase, out _callbackBasePtr);
		}

		private static int CallbackCount
		{
			get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
		}

		private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.RemoteStorageFileReadAsyncComplete_t));

		/// <summary>
		/// Keyed by the raw call handle, so each in-flight request has at most one result handler.
		/// </summary>
		private static readonly Dictionary<ulong, Action<Steamworks.RemoteStorageFileReadAsyncComplete_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.RemoteStorageFileReadAsyncComplete_t, bool>>();

		/// <summary>
		/// The native callback ID for this payload type. It must match the struct being decoded.
		/// </summary>
		private const int _callbackID = 1332;

		private static Action<Steamworks.RemoteStorageFileReadAsyncComplete_t> _callbackAction;

		// We need to keep a reference for the vtable between recalls
		private static IntPtr _vtablePtr;

		// We need to keep CCallbackBase between recalls to check it's flags
		private static CCallbackBase _callbackBase;

		// We need to keep a reference to the GCHandle until we unregister
		private static GCHandle _callbackBasePtr;
	}

	/// <summary>
	/// Bridges one native callback ID to managed handlers. One pinned CCallbackBase and one
	/// function table serve both broadcast callbacks and per-request call results.
	/// </summary>
	public static class ScreenshotReady_t
	{
		public static void RegisterCallback(Action<Steamworks.ScreenshotReady_t> action)
		{
			// This must run before registering, because the pinned handle and the function table
			// do not exist until it does.
			BuildCallbackData();

			// When we go from 0 to 1 callbacks we need to tell Steam to start calling callbacks on the server.
			if (CallbackCount == 0)
			{
				NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackID);
			}

			_callbackAction += action;
		}


		public static void UnregisterCallback(Action<Steamworks.ScreenshotReady_t> action)
		{
			// Checking for no subscribers before the removal keeps an unbalanced unregister from
			// reaching native code.
			if (CallbackCount == 0)
			{
				throw new Exception("callback is already unregistered");
			}

			// Removing a delegate that was never added leaves the count unchanged, so the native
			// side stays registered.
			_callbackAction -= action;

			// When we go from 1 to 0 callbacks we need to tell Steam to stop calling callbacks
			if (CallbackCount == 0)
			{
				// Bit 1 of the flags is treated as the registered marker. If it is clear, native
				// code does not hold this block, and unregistering would pass it an address it
				// does not know.
				if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
				{
					throw new Exception("callback is not registered");
				}

				NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
			}
		}

		/// <summary>
		/// Adding a handle that is already present makes Add throw after the native registration
		/// has already happened, leaving native code registered with no managed entry.
		/// </summary>
		public static void RegisterCallResult(Action<Steamworks.ScreenshotReady_t, bool> action, SteamAPICall_t hApiCall)
		{
			BuildCallbackData();

			NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
			_callResultActions.Add(hApiCall.m_SteamAPICall, action);
		}


		public static void UnregisterCallResult(SteamAPICall_t hApiCall)
		{
			// Native code is told to drop the handle only when a managed entry existed, so an
			// unknown or already completed handle does nothing.
			if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
			{
				NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
			}
		}


		/// <summary>
		/// Runs once per class and is idempotent. A nonzero function-table pointer means the pinned
		/// block already exists, and it must never be rebuilt while native code may still hold its
		/// address.
		/// </summary>
		private static void BuildCallbackData()
		{
			// CCallbackBase was already filled.
			if (_vtablePtr != IntPtr.Zero)
			{
				return;
			}

			// Trying to build callbacks while we have callback registered?
			if (CallbackCount > 0)
			{
				throw new Exception("trying to build callback while callbacks are registered");
			}

			// Build the vtable for this class
			_vtablePtr = SteamCallbackBase.BuildVTable(
				OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

			// Fill CCallbackBase data - we keep CCallbackBase so we can check IsRegistered.
			// We use the same callback ID as the Steamworks.NET code `[CallbackIdentity(2301)]`.
			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackID, out _callbackBase, out _callbackBasePtr);
		}

		/// <summary>
		/// Counts subscribed delegates. A handler added twice counts twice, and a null delegate
		/// counts as zero.
		/// </summary>
		private static int CallbackCount
		{
			get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
		}

		[MonoPInvokeCallback]
		private static void OnRunCallback(IntPtr pvParam)
		{
			try
			{
				var data = (Steamworks.ScreenshotReady_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.ScreenshotReady_t));
					// This dereferences _callbackAction without a null check. If it is null, the
					// exception goes to ExceptionHandler instead of crashing native code.
					_callbackAction(data);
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
				Action<Steamworks.ScreenshotReady_t, bool> callResultAction;
				if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
				{
					var data = (Steamworks.ScreenshotReady_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.ScreenshotReady_t));
					// The bFailed flag is passed through unchanged, so the handler has to check it
					// before trusting the decoded data.
					callResultAction(data, bFailed);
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
		/// This must equal the native callback ID for this struct type; any other value routes a
		/// different payload into this decoder.
		/// </summary>
		private const int _callbackID = 2301;

		private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.ScreenshotReady_t));

		private static Action<Steamworks.ScreenshotReady_t> _callbackAction;

		// We need to keep a reference for the vtable between recalls
		private static IntPtr _vtablePtr;

		// We need to keep CCallbackBase between recalls to check it's flags
		private static CCallbackBase _callbackBase;

		// We need to keep a reference to the GCHandle until we unregister
		private static GCHandle _callbackBasePtr;

		/// <summary>
		/// These fields have no reads or writes in this class.
		/// </summary>
		private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;

		private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;

		private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;

		private static readonly Dictionary<ulong, Action<Steamworks.ScreenshotReady_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.ScreenshotReady_t, bool>>();
	}

	public static class ScreenshotRequested_t
	{
		/// <summary>
		/// Same scheme as ScreenshotReady_t, with callback ID 2302.
		/// </summary>
		public static void RegisterCallback(Action<Steamworks.ScreenshotRequested_t> action)
		{
			BuildCallbackData();

			// When we go from 0 to 1 callbacks we need to tell Steam to start calling callbacks on the server.
			if (CallbackCount == 0)
			{
				NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackID);
			}

			_callbackAction += action;
		}


		public static void UnregisterCallback(Action<Steamworks.ScreenshotRequested_t> action)
		{
			if (CallbackCount == 0)
			{
				throw new Exception("callback is already unregistered");
			}

			_callbackAction -= action;

			// When we go from 1 to 0 callbacks we need to tell Steam to stop calling callbacks
			if (CallbackCount == 0)
			{
				if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
				{
					throw new Exception("callback is not registered");
				}

				NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
			}
		}

		public static void RegisterCallResult(Action<Steamworks.ScreenshotRequested_t, bool> action, SteamAPICall_t hApiCall)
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


		/// <summary>
		/// Idempotent. The pinned block is built once per class and reused by every later
		/// registration.
		/// </summary>
		private static void BuildCallbackData()
		{
			// CCallbackBase was already filled.
			if (_vtablePtr != IntPtr.Zero)
			{
				return;
			}

			// Trying to build callbacks while we have callback registered?
			if (CallbackCount > 0)
			{
				throw new Exception("trying to build callback while callbacks are registered");
			}

			// Build the vtable for this class
			_vtablePtr = SteamCallbackBase.BuildVTable(
				OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

			// Fill CCallbackBase data - we keep CCallbackBase so we can check IsRegistered.
			// We use the same callback ID as the Steamworks.NET code `[CallbackIdentity(2302)]`.
			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackID, out _callbackBase, out _callbackBasePtr);
		}

		private static int CallbackCount
		{
			get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
		}

		[MonoPInvokeCallback]
		private static void OnRunCallback(IntPtr pvParam)
		{
			try
			{
				var data = (Steamworks.ScreenshotRequested_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.ScreenshotRequested_t));
					_callbackAction(data);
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
				Action<Steamworks.ScreenshotRequested_t, bool> callResultAction;
				if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
				{
					var data = (Steamworks.ScreenshotRequested_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.ScreenshotRequested_t));
					callResultAction(data, bFailed);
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
		/// The native callback ID for this payload type. It must match the struct being decoded.
		/// </summary>
		private const int _callbackID = 2302;

		private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.ScreenshotRequested_t));

		private static Action<Steamworks.ScreenshotRequested_t> _callbackAction;

		// We need to keep a reference for the vtable between recalls
		private static IntPtr _vtablePtr;

		// We need to keep CCallbackBase between recalls to check it's flags
		private static CCallbackBase _callbackBase;

		// We need to keep a reference to the GCHandle until we unregister
		private static GCHandle _callbackBasePtr;

		private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;

		private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;

		private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;

		private static readonly Dictionary<ulong, Action<Steamworks.ScreenshotRequested_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.ScreenshotRequested_t, bool>>();
	}

	/// <summary>
	/// Same scheme, with callback ID 3401. Query results usually arrive as call results keyed by
	/// the request handle.
	/// </summary>
	public static class SteamUGCQueryCompleted_t
	{
		public static void RegisterCallback(Action<Steamworks.SteamUGCQueryCompleted_t> action)
		{
			BuildCallbackData();

			// When we go from 0 to 1 callbacks we need to tell Steam to start calling callbacks on the server.
			if (CallbackCount == 0)
			{
				NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackID);
			}

			_callbackAction += action;
		}


		public static void UnregisterCallback(Action<Steamworks.SteamUGCQueryCompleted_t> action)
		{
			if (CallbackCount == 0)
			{
				throw new Exception("callback is already unregistered");
			}

			_callbackAction -= action;

			// When we go from 1 to 0 callbacks we need to tell Steam to stop calling callbacks
			if (CallbackCount == 0)
			{
				if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
				{
					throw new Exception("callback is not registered");
				}

				NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
			}
		}

		public static void RegisterCallResult(Action<Steamworks.SteamUGCQueryCompleted_t, bool> action, SteamAPICall_t hApiCall)
		{
			BuildCallbackData();

			NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
			// A duplicate handle makes Add throw after the native registration, so each request
			// handle may be registered only once.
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
			// CCallbackBase was already filled.
			if (_vtablePtr != IntPtr.Zero)
			{
				return;
			}

			// Trying to build callbacks while we have callback registered?
			if (CallbackCount > 0)
			{
				throw new Exception("trying to build callback while callbacks are registered");
			}

			// Build the vtable for this class
			_vtablePtr = SteamCallbackBase.BuildVTable(
				OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

			// Fill CCallbackBase data - we keep CCallbackBase so we can check IsRegistered.
			// We use the same callback ID as the Steamworks.NET code `[CallbackIdentity(3401)]`.
			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackID, out _callbackBase, out _callbackBasePtr);
		}

		private static int CallbackCount
		{
			get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
		}

		[MonoPInvokeCallback]
		private static void OnRunCallback(IntPtr pvParam)
		{
			try
			{
				var data = (Steamworks.SteamUGCQueryCompleted_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamUGCQueryCompleted_t));
					_callbackAction(data);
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
				Action<Steamworks.SteamUGCQueryCompleted_t, bool> callResultAction;
				if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
				{
					var data = (Steamworks.SteamUGCQueryCompleted_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamUGCQueryCompleted_t));
					callResultAction(data, bFailed);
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
		/// The native callback ID for this payload type. It must match the struct being decoded.
		/// </summary>
		private const int _callbackID = 3401;

		private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamUGCQueryCompleted_t));

		private static Action<Steamworks.SteamUGCQueryCompleted_t> _callbackAction;

		// We need to keep a reference for the vtable between recalls
		private static IntPtr _vtablePtr;

		// We need to keep CCallbackBase between recalls to check it's flags
		private static CCallbackBase _callbackBase;

		// We need to keep a reference to the GCHandle until we unregister
		private static GCHandle _callbackBasePtr;

		private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;

		private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;

		private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;

		private static readonly Dictionary<ulong, Action<Steamworks.SteamUGCQueryCompleted_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamUGCQueryCompleted_t, bool>>();
	}

	/// <summary>
	/// Same scheme, with callback ID 3402.
	/// </summary>
	public static class SteamUGCRequestUGCDetailsResult_t
	{
		public static void RegisterCallback(Action<Steamworks.SteamUGCRequestUGCDetailsResult_t> action)
		{
			BuildCallbackData();

			// When we go from 0 to 1 callbacks we need to tell Steam to start calling callbacks on the server.
			if (CallbackCount == 0)
			{
				NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackID);
			}

			_callbackAction += action;
		}


		public static void UnregisterCallback(Action<Steamworks.SteamUGCRequestUGCDetailsResult_t> action)
		{
			if (CallbackCount == 0)
			{
				throw new Exception("callback is already unregistered");
			}

			_callbackAction -= action;

			// When we go from 1 to 0 callbacks we need to tell Steam to stop calling callbacks
			if (CallbackCount == 0)
			{
				if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
				{
					throw new Exception("callback is not registered");
				}

				NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
			}
		}

		public static void RegisterCallResult(Action<Steamworks.SteamUGCRequestUGCDetailsResult_t, bool> action, SteamAPICall_t hApiCall)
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
			// CCallbackBase was already filled.
			if (_vtablePtr != IntPtr.Zero)
			{
				return;
			}

			// Trying to build callbacks while we have callback registered?
			if (CallbackCount > 0)
			{
				throw new Exception("trying to build callback while callbacks are registered");
			}

			// Build the vtable for this class
			_vtablePtr = SteamCallbackBase.BuildVTable(
				OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

			// Fill CCallbackBase data - we keep CCallbackBase so we can check IsRegistered.
			// We use the same callback ID as the Steamworks.NET code `[CallbackIdentity(3402)]`.
			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackID, out _callbackBase, out _callbackBasePtr);
		}

		private static int CallbackCount
		{
			get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
		}

		[MonoPInvokeCallback]
		private static void OnRunCallback(IntPtr pvParam)
		{
			try
			{
				var data = (Steamworks.SteamUGCRequestUGCDetailsResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamUGCRequestUGCDetailsResult_t));
					_callbackAction(data);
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
				Action<Steamworks.SteamUGCRequestUGCDetailsResult_t, bool> callResultAction;
				if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
				{
					var data = (Steamworks.SteamUGCRequestUGCDetailsResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamUGCRequestUGCDetailsResult_t));
					callResultAction(data, bFailed);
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
		/// The native callback ID for this payload type. It must match the struct being decoded.
		/// </summary>
		private const int _callbackID = 3402;

		private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamUGCRequestUGCDetailsResult_t));

		private static Action<Steamworks.SteamUGCRequestUGCDetailsResult_t> _callbackAction;

		// We need to keep a reference for the vtable between recalls
		private static IntPtr _vtablePtr;

		// We need to keep CCallbackBase between recalls to check it's flags
		private static CCallbackBase _callbackBase;

		// We need to keep a reference to the GCHandle until we unregister
		private static GCHandle _callbackBasePtr;

		private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;

		private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;

		private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;

		private static readonly Dictionary<ulong, Action<Steamworks.SteamUGCRequestUGCDetailsResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamUGCRequestUGCDetailsResult_t, bool>>();
	}

	/// <summary>
	/// Same scheme, with callback ID 3403.
	/// </summary>
	public static class CreateItemResult_t
	{
		public static void RegisterCallback(Action<Steamworks.CreateItemResult_t> action)
		{
			BuildCallbackData();

			// When we go from 0 to 1 callbacks we need to tell Steam to start calling callbacks on the server.
			if (CallbackCount == 0)
			{
				NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackID);
			}

			_callbackAction += action;
		}


		public static void UnregisterCallback(Action<Steamworks.CreateItemResult_t> action)
		{
			if (CallbackCount == 0)
			{
				throw new Exception("callback is already unregistered");
			}

			_callbackAction -= action;

			// When we go from 1 to 0 callbacks we need to tell Steam to stop calling callbacks
			if (CallbackCount == 0)
			{
				if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
				{
					throw new Exception("callback is not registered");
				}

				NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
			}
		}

		public static void RegisterCallResult(Action<Steamworks.CreateItemResult_t, bool> action, SteamAPICall_t hApiCall)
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
			// CCallbackBase was already filled.
			if (_vtablePtr != IntPtr.Zero)
			{
				return;
			}

			// Trying to build callbacks while we have callback registered?
			if (CallbackCount > 0)
			{
				throw new Exception("trying to build callback while callbacks are registered");
			}

			// Build the vtable for this class
			_vtablePtr = SteamCallbackBase.BuildVTable(
				OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

			// Fill CCallbackBase data - we keep CCallbackBase so we can check IsRegistered.
			// We use the same callback ID as the Steamworks.NET code `[CallbackIdentity(3403)]`.
			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackID, out _callbackBase, out _callbackBasePtr);
		}

		private static int CallbackCount
		{
			get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
		}

		[MonoPInvokeCallback]
		private static void OnRunCallback(IntPtr pvParam)
		{
			try
			{
				var data = (Steamworks.CreateItemResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.CreateItemResult_t));
					_callbackAction(data);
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
				Action<Steamworks.CreateItemResult_t, bool> callResultAction;
				if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
				{
					var data = (Steamworks.CreateItemResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.CreateItemResult_t));
					callResultAction(data, bFailed);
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
		/// The native callback ID for this payload type. It must match the struct being decoded.
		/// </summary>
		private const int _callbackID = 3403;

		private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.CreateItemResult_t));

		private static Action<Steamworks.CreateItemResult_t> _callbackAction;

		// We need to keep a reference for the vtable between recalls
		private static IntPtr _vtablePtr;

		// We need to keep CCallbackBase between recalls to check it's flags
		private static CCallbackBase _callbackBase;

		// We need to keep a reference to the GCHandle until we unregister
		private static GCHandle _callbackBasePtr;

		private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;

		private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;

		private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;

		private static readonly Dictionary<ulong, Action<Steamworks.CreateItemResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.CreateItemResult_t, bool>>();
	}

	/// <summary>
	/// Same scheme, with callback ID 3404.
	/// </summary>
	public static class SubmitItemUpdateResult_t
	{
		public static void RegisterCallback(Action<Steamworks.SubmitItemUpdateResult_t> action)
		{
			BuildCallbackData();

			// When we go from 0 to 1 callbacks we need to tell Steam to start calling callbacks on the server.
			if (CallbackCount == 0)
			{
				NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), _callbackID);
			}

			_callbackAction += action;
		}


		public static void UnregisterCallback(Action<Steamworks.SubmitItemUpdateResult_t> action)
		{
			if (CallbackCount == 0)
			{
				throw new Exception("callback is already unregistered");
			}

			_callbackAction -= action;

			// When we go from 1 to 0 callbacks we need to tell Steam to stop calling callbacks
			if (CallbackCount == 0)
			{
				if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
				{
					throw new Exception("callback is not registered");
				}

				NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
			}
		}

		public static void RegisterCallResult(Action<Steamworks.SubmitItemUpdateResult_t, bool> action, SteamAPICall_t hApiCall)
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
			// CCallbackBase was already filled.
			if (_vtablePtr != IntPtr.Zero)
			{
				return;
			}

			// Trying to build callbacks while we have callback registered?
			if (CallbackCount > 0)
			{
				throw new Exception("trying to build callback while callbacks are registered");
			}

			// Build the vtable for this class
			_vtablePtr = SteamCallbackBase.BuildVTable(
				OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);

			// Fill CCallbackBase data - we keep CCallbackBase so we can check IsRegistered.
			// We use the same callback ID as the Steamworks.NET code `[CallbackIdentity(3404)]`.
			SteamCallbackBase.BuildCCallbackBase(_vtablePtr, _callbackID, out _callbackBase, out _callbackBasePtr);
		}

		private static int CallbackCount
		{
			get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
		}

		[MonoPInvokeCallback]
		private static void OnRunCallback(IntPtr pvParam)
		{
			try
			{
				var data = (Steamworks.SubmitItemUpdateResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SubmitItemUpdateResult_t));
					_callbackAction(data);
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
				Action<Steamworks.SubmitItemUpdateResult_t, bool> callResultAction;
				if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
				{
					var data = (Steamworks.SubmitItemUpdateResult_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SubmitItemUpdateResult_t));
					callResultAction(data, bFailed);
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
		/// The native callback ID for this payload type. It must match the struct being decoded.
		/// </summary>
		private const int _callbackID = 3404;

		private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SubmitItemUpdateResult_t));

		private static Action<Steamworks.SubmitItemUpdateResult_t> _callbackAction;

		// We need to keep a reference for the vtable between recalls
		private static IntPtr _vtablePtr;

		// We need to keep CCallbackBase between recalls to check it's flags
		private static CCallbackBase _callbackBase;

		// We need to keep a reference to the GCHandle until we unregister
		private static GCHandle _callbackBasePtr;

		private static CCallbackBaseVTable.RunCBDel _runCallbackDelegate;

		private static CCallbackBaseVTable.RunCRDel _runCallResultDelegate;

		private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDelegate;

		private static readonly Dictionary<ulong, Action<Steamworks.SubmitItemUpdateResult_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SubmitItemUpdateResult_t, bool>>();
	}
}
}
