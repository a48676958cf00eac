#if !(DISABLESTEAMWORKS)

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;
using IntPtr = System.IntPtr;
using UInt64 = System.UInt64;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static partial class HTTPRequestDataReceived_t
		{
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.HTTPRequestDataReceived_t));
			private static readonly Dictionary<ulong, Action<Steamworks.HTTPRequestDataReceived_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.HTTPRequestDataReceived_t, bool>>();

			private static void BuildCallbackData()
			{
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 2103, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					var pvParamStruct = (Steamworks.HTTPRequestDataReceived_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTTPRequestDataReceived_t));
					_callbackAction(pvParamStruct);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					Action<Steamworks.HTTPRequestDataReceived_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var pvParamStruct = (Steamworks.HTTPRequestDataReceived_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.HTTPRequestDataReceived_t));
						callResultAction(pvParamStruct, bFailed);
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

		public static class SteamInventoryResultReady_t
		{
			private static int CallbackCount
			{
				get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
			}

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamInventoryResultReady_t));
			private static readonly Dictionary<ulong, Action<Steamworks.SteamInventoryResultReady_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamInventoryResultReady_t, bool>>();
			private static Action<Steamworks.SteamInventoryResultReady_t> _callbackAction;

			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _onRunCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _onRunCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _onGetCallbackSizeBytesDelegate;

			public static void RegisterCallback(Action<Steamworks.SteamInventoryResultReady_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4700);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.SteamInventoryResultReady_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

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

			public static void RegisterCallResult(Action<Steamworks.SteamInventoryResultReady_t, bool> action, SteamAPICall_t hApiCall)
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
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4700, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					var pvParamStruct = (Steamworks.SteamInventoryResultReady_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryResultReady_t));
					_callbackAction(pvParamStruct);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					Action<Steamworks.SteamInventoryResultReady_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var pvParamStruct = (Steamworks.SteamInventoryResultReady_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryResultReady_t));
						callResultAction(pvParamStruct, bFailed);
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

		public static class SteamInventoryFullUpdate_t
		{
			private static int CallbackCount
			{
				get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
			}

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamInventoryFullUpdate_t));
			private static readonly Dictionary<ulong, Action<Steamworks.SteamInventoryFullUpdate_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamInventoryFullUpdate_t, bool>>();
			private static Action<Steamworks.SteamInventoryFullUpdate_t> _callbackAction;

			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _onRunCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _onRunCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _onGetCallbackSizeBytesDelegate;

			public static void RegisterCallback(Action<Steamworks.SteamInventoryFullUpdate_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4701);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.SteamInventoryFullUpdate_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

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

			public static void RegisterCallResult(Action<Steamworks.SteamInventoryFullUpdate_t, bool> action, SteamAPICall_t hApiCall)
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
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4701, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					var pvParamStruct = (Steamworks.SteamInventoryFullUpdate_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryFullUpdate_t));
					_callbackAction(pvParamStruct);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					Action<Steamworks.SteamInventoryFullUpdate_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var pvParamStruct = (Steamworks.SteamInventoryFullUpdate_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryFullUpdate_t));
						callResultAction(pvParamStruct, bFailed);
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

		public static class SteamInventoryDefinitionUpdate_t
		{
			private static int CallbackCount
			{
				get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
			}

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamInventoryDefinitionUpdate_t));
			private static readonly Dictionary<ulong, Action<Steamworks.SteamInventoryDefinitionUpdate_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamInventoryDefinitionUpdate_t, bool>>();
			private static Action<Steamworks.SteamInventoryDefinitionUpdate_t> _callbackAction;

			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _onRunCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _onRunCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _onGetCallbackSizeBytesDelegate;

			public static void RegisterCallback(Action<Steamworks.SteamInventoryDefinitionUpdate_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4702);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.SteamInventoryDefinitionUpdate_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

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

			public static void RegisterCallResult(Action<Steamworks.SteamInventoryDefinitionUpdate_t, bool> action, SteamAPICall_t hApiCall)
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
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4702, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					var pvParamStruct = (Steamworks.SteamInventoryDefinitionUpdate_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryDefinitionUpdate_t));
					_callbackAction(pvParamStruct);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					Action<Steamworks.SteamInventoryDefinitionUpdate_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var pvParamStruct = (Steamworks.SteamInventoryDefinitionUpdate_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryDefinitionUpdate_t));
						callResultAction(pvParamStruct, bFailed);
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

		public static class SteamInventoryEligiblePromoItemDefIDs_t
		{
			private static int CallbackCount
			{
				get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
			}

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.SteamInventoryEligiblePromoItemDefIDs_t));
			private static readonly Dictionary<ulong, Action<Steamworks.SteamInventoryEligiblePromoItemDefIDs_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.SteamInventoryEligiblePromoItemDefIDs_t, bool>>();
			private static Action<Steamworks.SteamInventoryEligiblePromoItemDefIDs_t> _callbackAction;

			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _onRunCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _onRunCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _onGetCallbackSizeBytesDelegate;

			public static void RegisterCallback(Action<Steamworks.SteamInventoryEligiblePromoItemDefIDs_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4703);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.SteamInventoryEligiblePromoItemDefIDs_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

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

			public static void RegisterCallResult(Action<Steamworks.SteamInventoryEligiblePromoItemDefIDs_t, bool> action, SteamAPICall_t hApiCall)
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
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4703, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					var pvParamStruct = (Steamworks.SteamInventoryEligiblePromoItemDefIDs_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryEligiblePromoItemDefIDs_t));
					_callbackAction(pvParamStruct);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					Action<Steamworks.SteamInventoryEligiblePromoItemDefIDs_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var pvParamStruct = (Steamworks.SteamInventoryEligiblePromoItemDefIDs_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.SteamInventoryEligiblePromoItemDefIDs_t));
						callResultAction(pvParamStruct, bFailed);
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

		public static class FavoritesListChanged_t
		{
			private static int CallbackCount
			{
				get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
			}

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.FavoritesListChanged_t));
			private static readonly Dictionary<ulong, Action<Steamworks.FavoritesListChanged_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.FavoritesListChanged_t, bool>>();
			private static Action<Steamworks.FavoritesListChanged_t> _callbackAction;

			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _onRunCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _onRunCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _onGetCallbackSizeBytesDelegate;

			public static void RegisterCallback(Action<Steamworks.FavoritesListChanged_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 502);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.FavoritesListChanged_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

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

			public static void RegisterCallResult(Action<Steamworks.FavoritesListChanged_t, bool> action, SteamAPICall_t hApiCall)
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
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 502, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					var pvParamStruct = (Steamworks.FavoritesListChanged_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.FavoritesListChanged_t));
					_callbackAction(pvParamStruct);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					Action<Steamworks.FavoritesListChanged_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var pvParamStruct = (Steamworks.FavoritesListChanged_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.FavoritesListChanged_t));
						callResultAction(pvParamStruct, bFailed);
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

		public static partial class LobbyInvite_t
		{
			private static Action<Steamworks.LobbyInvite_t> _callbackAction;

			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;

			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.LobbyInvite_t));
			private static readonly Dictionary<ulong, Action<Steamworks.LobbyInvite_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.LobbyInvite_t, bool>>();

			private static CCallbackBaseVTable.RunCBDel _onRunCallbackDelegate;
			private static CCallbackBaseVTable.RunCRDel _onRunCallResultDelegate;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _onGetCallbackSizeBytesDelegate;

			private static int CallbackCount
			{
				get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; }
			}

			public static void RegisterCallback(Action<Steamworks.LobbyInvite_t> action)
			{
				BuildCallbackData();

				if (CallbackCount == 0)
				{
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 503);
				}

				_callbackAction += action;
			}

			public static void UnregisterCallback(Action<Steamworks.LobbyInvite_t> action)
			{
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}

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

			public static void RegisterCallResult(Action<Steamworks.LobbyInvite_t, bool> action, SteamAPICall_t hApiCall)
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
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 503, out _callbackBase, out _callbackBasePtr);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					var pvParamStruct = (Steamworks.LobbyInvite_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.LobbyInvite_t));
					_callbackAction(pvParamStruct);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, bool bFailed, UInt64 hSteamAPICall)
			{
				// The SteamAPI_RunCallBacks does not properly clean up exceptions so we catch our own
				try
				{
					Action<Steamworks.LobbyInvite_t, bool> callResultAction;
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						var pvParamStruct = (Steamworks.LobbyInvite_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.LobbyInvite_t));
						callResultAction(pvParamStruct, bFailed);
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
	}
}

#endif // !DISABLESTEAMWORKS
