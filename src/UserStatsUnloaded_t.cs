/*
 * Forwards native UserStatsUnloaded_t callbacks to managed handlers through one native callback
 * object that BuildCallbackData builds lazily. RegisterCallback and UnregisterCallback keep a
 * shared event and make the native registration and unregistration only at the edges of an empty
 * subscriber list. RegisterCallResult and UnregisterCallResult manage one-shot handlers keyed by
 * API call handle. The native entry points convert the unmanaged payload with
 * Marshal.PtrToStructure, invoke the matching delegates, and send any exception to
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
		public static class UserStatsUnloaded_t
		{
			/// <summary>
			/// Size in bytes of the marshalled payload, returned by OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf( typeof( global::Steamworks.UserStatsUnloaded_t ) );
			private static event Action<global::Steamworks.UserStatsUnloaded_t> _callbackAction;
			/// <summary>
			/// IntPtr.Zero tells BuildCallbackData that construction is still needed.
			/// </summary>
			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;
			/// <summary>
			/// One pending handler per API call handle, removed once it has run.
			/// </summary>
			private static readonly Dictionary<UInt64, System.Action<global::Steamworks.UserStatsUnloaded_t, bool>> _callResultActions = new Dictionary<UInt64, Action<global::Steamworks.UserStatsUnloaded_t, bool>>();
			
			private static int CallbackCount
			{
				get
				{
					// With delegates A, A and B subscribed, this returns 3.
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			
			
			public static void RegisterCallback( System.Action<global::Steamworks.UserStatsUnloaded_t> action )
			{
				BuildCallbackData();
				// The native hook is added only while the count is still zero.
				if( CallbackCount == 0 )
				{
					NativeMethods.SteamAPI_RegisterCallback( _callbackBasePtr.AddrOfPinnedObject(), NativeMethods.ISteamUserStats_k_iCallback_UserStatsUnloaded );
				}
				_callbackAction += action;
			}
			
			
			public static void UnregisterCallback( System.Action<global::Steamworks.UserStatsUnloaded_t> action )
			{
				if( CallbackCount == 0 )
				{
					throw new Exception( "callback is already unregistered" );
				}
				_callbackAction -= action;
				// Native unregistration happens only after the last subscriber is gone, and only
				// if the Registered bit is set, with an exception otherwise.
				if( CallbackCount == 0 )
				{
					if( ( _callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered ) != CCallbackBase.k_ECallbackFlagsRegistered )
					{
						throw new Exception( "callback is not registered" );
					}
					NativeMethods.SteamAPI_UnregisterCallback( _callbackBasePtr.AddrOfPinnedObject() );
				}
			}
			
			
			public static void RegisterCallResult( Action<global::Steamworks.UserStatsUnloaded_t, bool> action, SteamAPICall_t hApiCall )
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				// Add throws on a duplicate handle, after the native registration has already been
				// made.
				_callResultActions.Add( hApiCall.m_SteamAPICall, action );
			}
			
			
			public static void UnregisterCallResult( SteamAPICall_t hApiCall )
			{
				// Unknown handles are a no-op on both the managed and the native side.
				if( _callResultActions.Remove( hApiCall.m_SteamAPICall ) )
				{
					NativeMethods.SteamAPI_UnregisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				}
			}
			
			
			private static void BuildCallbackData()
			{
				if( _vtablePtr == IntPtr.Zero )
				{
					// A positive count before the native objects exist is treated as an error.
					if( CallbackCount > 0 )
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable( OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes );
					SteamCallbackBase.BuildCCallbackBase( _vtablePtr, NativeMethods.ISteamUserStats_k_iCallback_UserStatsUnloaded, out _callbackBase, out _callbackBasePtr );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallback( IntPtr pvParam )
			{
				try
				{
					var result = (global::Steamworks.UserStatsUnloaded_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.UserStatsUnloaded_t ) );
					_callbackAction( result );
				}
				catch( Exception ex )
				{
					CallbackDispatcher.ExceptionHandler( ex );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult( IntPtr pvParam, [MarshalAs( UnmanagedType.I1 )] bool bFailed, UInt64 hSteamAPICall )
			{
				try
				{
					Action<global::Steamworks.UserStatsUnloaded_t, bool> action;
					// A result for a handle with no pending handler does nothing.
					if( _callResultActions.TryGetValue( hSteamAPICall, out action ) )
					{
						var result = (global::Steamworks.UserStatsUnloaded_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.UserStatsUnloaded_t ) );
						action( result, bFailed );
						// Skipped when the handler throws, so the entry then remains pending.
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
		}
	}
}
