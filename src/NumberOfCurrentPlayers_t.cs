/*
 * Maps native NumberOfCurrentPlayers_t callbacks and call results onto managed delegates. One
 * native callback object is built lazily by BuildCallbackData, and its function table points at
 * OnRunCallback, OnRunCallResult and OnGetCallbackSizeBytes. The event path registers natively
 * when the first subscriber arrives and unregisters when the last one leaves. The call result path
 * keeps one handler per API call handle until that handler has run or is unregistered. Payloads
 * are copied from unmanaged memory into a managed struct, and any exception thrown during dispatch
 * is handed to CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static partial class NumberOfCurrentPlayers_t
		{
			/// <summary>
			/// Payload size in bytes, returned to native code by OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf( typeof( global::Steamworks.NumberOfCurrentPlayers_t ) );
			/// <summary>
			/// Pending call result handlers, one per API call handle.
			/// </summary>
			private static readonly Dictionary<UInt64, System.Action<global::Steamworks.NumberOfCurrentPlayers_t, bool>> _callResultActions = new Dictionary<UInt64, Action<global::Steamworks.NumberOfCurrentPlayers_t, bool>>();
			private static event Action<global::Steamworks.NumberOfCurrentPlayers_t> _callbackAction;
			/// <summary>
			/// IntPtr.Zero until BuildCallbackData has run.
			/// </summary>
			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult( IntPtr pvParam, [MarshalAs( UnmanagedType.I1 )] bool bFailed, UInt64 hSteamAPICall )
			{
				try
				{
					Action<global::Steamworks.NumberOfCurrentPlayers_t, bool> action;
					// Results for handles without a pending handler are dropped.
					if( _callResultActions.TryGetValue( hSteamAPICall, out action ) )
					{
						var result = (global::Steamworks.NumberOfCurrentPlayers_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.NumberOfCurrentPlayers_t ) );
						action( result, bFailed );
						// Removal follows a normal return from the handler, and an exception skips
						// it and leaves the entry pending.
						_callResultActions.Remove( hSteamAPICall );
					}
				}
				catch( Exception ex )
				{
					CallbackDispatcher.ExceptionHandler( ex );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				return _size;
			}
			
			private static int CallbackCount
			{
				get
				{
					// Counts invocation list entries, so the same delegate subscribed twice yields
					// 2.
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			
			
			public static void RegisterCallback( System.Action<global::Steamworks.NumberOfCurrentPlayers_t> action )
			{
				BuildCallbackData();
				// Only the 0 to 1 transition registers the native callback object.
				if( CallbackCount == 0 )
				{
					NativeMethods.SteamAPI_RegisterCallback( _callbackBasePtr.AddrOfPinnedObject(), NativeMethods.ISteamUserStats_k_iCallback_NumberOfCurrentPlayers );
				}
				_callbackAction += action;
			}
			
			
			public static void UnregisterCallback( System.Action<global::Steamworks.NumberOfCurrentPlayers_t> action )
			{
				if( CallbackCount == 0 )
				{
					throw new Exception( "callback is already unregistered" );
				}
				// Subtracting a delegate that is not present leaves the count unchanged.
				_callbackAction -= action;
				if( CallbackCount == 0 )
				{
					// At zero subscribers, native unregistration requires the Registered bit in
					// the stored flags, and the method throws otherwise.
					if( ( _callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered ) != CCallbackBase.k_ECallbackFlagsRegistered )
					{
						throw new Exception( "callback is not registered" );
					}
					NativeMethods.SteamAPI_UnregisterCallback( _callbackBasePtr.AddrOfPinnedObject() );
				}
			}
			
			
			public static void RegisterCallResult( Action<global::Steamworks.NumberOfCurrentPlayers_t, bool> action, SteamAPICall_t hApiCall )
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				// Native registration precedes this Add, so a duplicate handle throws after the
				// native call.
				_callResultActions.Add( hApiCall.m_SteamAPICall, action );
			}
			
			
			public static void UnregisterCallResult( SteamAPICall_t hApiCall )
			{
				// Native unregistration runs only for a handle that was still pending here.
				if( _callResultActions.Remove( hApiCall.m_SteamAPICall ) )
				{
					NativeMethods.SteamAPI_UnregisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				}
			}
			
			
			private static void BuildCallbackData()
			{
				if( _vtablePtr == IntPtr.Zero )
				{
					// Built at most once, and throws if subscribers somehow exist before the
					// build.
					if( CallbackCount > 0 )
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable( OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes );
					SteamCallbackBase.BuildCCallbackBase( _vtablePtr, NativeMethods.ISteamUserStats_k_iCallback_NumberOfCurrentPlayers, out _callbackBase, out _callbackBasePtr );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallback( IntPtr pvParam )
			{
				try
				{
					var result = (global::Steamworks.NumberOfCurrentPlayers_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.NumberOfCurrentPlayers_t ) );
					_callbackAction( result );
				}
				catch( Exception ex )
				{
					CallbackDispatcher.ExceptionHandler( ex );
				}
			}
		}
	}
}
