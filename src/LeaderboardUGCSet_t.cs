/*
 * Delivers native LeaderboardUGCSet_t callbacks and call results to managed delegates.
 * BuildCallbackData builds one native callback object on first use, with OnRunCallback,
 * OnRunCallResult and OnGetCallbackSizeBytes as its entry points. RegisterCallback and
 * UnregisterCallback share a multicast event and register natively only while at least one
 * subscriber exists. RegisterCallResult stores a one-shot handler per API call handle, and
 * OnRunCallResult removes that handler once it has run. Every native entry converts the unmanaged
 * payload with Marshal.PtrToStructure and forwards exceptions to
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
		public static class LeaderboardUGCSet_t
		{
			/// <summary>
			/// Byte size of the marshalled payload, returned to native code on request.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf( typeof( global::Steamworks.LeaderboardUGCSet_t ) );
			private static event Action<global::Steamworks.LeaderboardUGCSet_t> _callbackAction;
			/// <summary>
			/// Zero marks the native callback object as not yet built.
			/// </summary>
			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;
			/// <summary>
			/// One entry per pending API call handle, holding the handler that receives that call's
			/// result.
			/// </summary>
			private static readonly Dictionary<UInt64, System.Action<global::Steamworks.LeaderboardUGCSet_t, bool>> _callResultActions = new Dictionary<UInt64, Action<global::Steamworks.LeaderboardUGCSet_t, bool>>();
			
			private static int CallbackCount
			{
				get
				{
					// Duplicate subscriptions are counted separately, for example P, P, Q gives 3.
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			
			
			public static void RegisterCallback( System.Action<global::Steamworks.LeaderboardUGCSet_t> action )
			{
				BuildCallbackData();
				// Native registration happens once, when the count is still 0 before the add
				// below.
				if( CallbackCount == 0 )
				{
					NativeMethods.SteamAPI_RegisterCallback( _callbackBasePtr.AddrOfPinnedObject(), NativeMethods.ISteamUserStats_k_iCallback_LeaderboardUGCSet );
				}
				_callbackAction += action;
			}
			
			
			public static void UnregisterCallback( System.Action<global::Steamworks.LeaderboardUGCSet_t> action )
			{
				if( CallbackCount == 0 )
				{
					// Throws rather than ignoring an unsubscribe when nothing is subscribed.
					throw new Exception( "callback is already unregistered" );
				}
				_callbackAction -= action;
				// Only the removal that leaves zero subscribers reaches native unregistration.
				if( CallbackCount == 0 )
				{
					if( ( _callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered ) != CCallbackBase.k_ECallbackFlagsRegistered )
					{
						// Thrown if the callback base flags lack the Registered bit at that point.
						throw new Exception( "callback is not registered" );
					}
					NativeMethods.SteamAPI_UnregisterCallback( _callbackBasePtr.AddrOfPinnedObject() );
				}
			}
			
			
			public static void RegisterCallResult( Action<global::Steamworks.LeaderboardUGCSet_t, bool> action, SteamAPICall_t hApiCall )
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				// A second registration with the same handle throws here after the native call has
				// already happened.
				_callResultActions.Add( hApiCall.m_SteamAPICall, action );
			}
			
			
			public static void UnregisterCallResult( SteamAPICall_t hApiCall )
			{
				// Pending handles are unregistered natively, and unknown ones are a no-op.
				if( _callResultActions.Remove( hApiCall.m_SteamAPICall ) )
				{
					NativeMethods.SteamAPI_UnregisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				}
			}
			
			
			private static void BuildCallbackData()
			{
				if( _vtablePtr == IntPtr.Zero )
				{
					// A positive count with no built table means inconsistent state, so this
					// throws.
					if( CallbackCount > 0 )
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable( OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes );
					SteamCallbackBase.BuildCCallbackBase( _vtablePtr, NativeMethods.ISteamUserStats_k_iCallback_LeaderboardUGCSet, out _callbackBase, out _callbackBasePtr );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallback( IntPtr pvParam )
			{
				try
				{
					var result = (global::Steamworks.LeaderboardUGCSet_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.LeaderboardUGCSet_t ) );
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
					Action<global::Steamworks.LeaderboardUGCSet_t, bool> action;
					// A result for a handle that has no pending handler is ignored.
					if( _callResultActions.TryGetValue( hSteamAPICall, out action ) )
					{
						var result = (global::Steamworks.LeaderboardUGCSet_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.LeaderboardUGCSet_t ) );
						action( result, bFailed );
						// Skipped if the handler throws, so the entry then stays pending.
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
