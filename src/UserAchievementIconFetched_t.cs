/*
 * Brings native UserAchievementIconFetched_t notifications into managed code. BuildCallbackData
 * builds the native callback object on first use and reuses it for both subscription styles.
 * Persistent subscribers share one multicast event, so the native registration is made for the
 * first subscriber and removed after the last. One-shot call results are kept per API call handle
 * until their handler runs. Native entry points marshal the unmanaged payload into a managed
 * struct before invoking delegates, and they route exceptions to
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
		public static class UserAchievementIconFetched_t
		{
			/// <summary>
			/// Marshalled payload size, evaluated once when the class is initialised.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf( typeof( global::Steamworks.UserAchievementIconFetched_t ) );
			private static event Action<global::Steamworks.UserAchievementIconFetched_t> _callbackAction;
			/// <summary>
			/// A non-zero value shows that BuildCallbackData has already run.
			/// </summary>
			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Pinned handle, and native calls receive the address of the pinned callback base
			/// through it.
			/// </summary>
			private static GCHandle _callbackBasePtr;
			/// <summary>
			/// Handlers awaiting results, keyed by the raw API call handle.
			/// </summary>
			private static readonly Dictionary<UInt64, System.Action<global::Steamworks.UserAchievementIconFetched_t, bool>> _callResultActions = new Dictionary<UInt64, Action<global::Steamworks.UserAchievementIconFetched_t, bool>>();
			
			private static int CallbackCount
			{
				get
				{
					// Zero for a null event, and otherwise every subscription, duplicates
					// included.
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			
			
			public static void RegisterCallback( System.Action<global::Steamworks.UserAchievementIconFetched_t> action )
			{
				BuildCallbackData();
				// Subscribers after the first only join the event without another native
				// registration.
				if( CallbackCount == 0 )
				{
					NativeMethods.SteamAPI_RegisterCallback( _callbackBasePtr.AddrOfPinnedObject(), NativeMethods.ISteamUserStats_k_iCallback_UserAchievementIconFetched );
				}
				_callbackAction += action;
			}
			
			
			public static void UnregisterCallback( System.Action<global::Steamworks.UserAchievementIconFetched_t> action )
			{
				if( CallbackCount == 0 )
				{
					throw new Exception( "callback is already unregistered" );
				}
				// Unsubscribing a delegate that was never added leaves the count as it was.
				_callbackAction -= action;
				if( CallbackCount == 0 )
				{
					// Native unregistration is attempted only at zero subscribers and requires the
					// Registered flag bit, and the method throws otherwise.
					if( ( _callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered ) != CCallbackBase.k_ECallbackFlagsRegistered )
					{
						throw new Exception( "callback is not registered" );
					}
					NativeMethods.SteamAPI_UnregisterCallback( _callbackBasePtr.AddrOfPinnedObject() );
				}
			}
			
			
			public static void RegisterCallResult( Action<global::Steamworks.UserAchievementIconFetched_t, bool> action, SteamAPICall_t hApiCall )
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				// A duplicate handle makes Add throw, after SteamAPI_RegisterCallResult has
				// already been called.
				_callResultActions.Add( hApiCall.m_SteamAPICall, action );
			}
			
			
			public static void UnregisterCallResult( SteamAPICall_t hApiCall )
			{
				// No native call happens for handles that are not pending.
				if( _callResultActions.Remove( hApiCall.m_SteamAPICall ) )
				{
					NativeMethods.SteamAPI_UnregisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				}
			}
			
			
			private static void BuildCallbackData()
			{
				if( _vtablePtr == IntPtr.Zero )
				{
					// The native objects must exist before any subscriber does, so building with
					// subscribers present throws.
					if( CallbackCount > 0 )
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable( OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes );
					SteamCallbackBase.BuildCCallbackBase( _vtablePtr, NativeMethods.ISteamUserStats_k_iCallback_UserAchievementIconFetched, out _callbackBase, out _callbackBasePtr );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallback( IntPtr pvParam )
			{
				try
				{
					var result = (global::Steamworks.UserAchievementIconFetched_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.UserAchievementIconFetched_t ) );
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
					Action<global::Steamworks.UserAchievementIconFetched_t, bool> action;
					// Unmatched handles are ignored without marshalling the payload.
					if( _callResultActions.TryGetValue( hSteamAPICall, out action ) )
					{
						var result = (global::Steamworks.UserAchievementIconFetched_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.UserAchievementIconFetched_t ) );
						action( result, bFailed );
						// Only reached when the handler returns normally, and a throwing handler
						// leaves its entry in place.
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
