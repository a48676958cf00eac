/*
 * Connects native Steam callback dispatch to managed delegates for the
 * GlobalAchievementPercentagesReady_t payload. BuildCallbackData builds one native callback object
 * on first use, and every later call reuses it. RegisterCallback and UnregisterCallback maintain a
 * multicast event, and they touch the native registration only when the subscriber count moves
 * between zero and one. RegisterCallResult and UnregisterCallResult keep one-shot handlers keyed
 * by API call handle. Native code calls back into OnRunCallback, OnRunCallResult and
 * OnGetCallbackSizeBytes, which copy the unmanaged struct into a managed value and send any
 * exception to CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static class GlobalAchievementPercentagesReady_t
		{
			/// <summary>
			/// Marshalled byte size of the payload struct, computed once and returned to native
			/// code by OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf( typeof( global::Steamworks.GlobalAchievementPercentagesReady_t ) );
			private static event Action<global::Steamworks.GlobalAchievementPercentagesReady_t> _callbackAction;
			/// <summary>
			/// Stays IntPtr.Zero until BuildCallbackData runs, and a non-zero value means the
			/// native objects already exist.
			/// </summary>
			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Pinned handle, and every native register and unregister call receives its
			/// AddrOfPinnedObject address.
			/// </summary>
			private static GCHandle _callbackBasePtr;
			/// <summary>
			/// Pending call result handlers keyed by the raw 64-bit API call handle. An entry
			/// leaves the map after its handler runs or on UnregisterCallResult.
			/// </summary>
			private static readonly Dictionary<UInt64, System.Action<global::Steamworks.GlobalAchievementPercentagesReady_t, bool>> _callResultActions = new Dictionary<UInt64, Action<global::Steamworks.GlobalAchievementPercentagesReady_t, bool>>();
			
			private static int CallbackCount
			{
				get
				{
					// Counts every entry in the invocation list, so one delegate added twice
					// counts as 2, and the count is 0 when nothing is subscribed.
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			
			
			public static void RegisterCallback( System.Action<global::Steamworks.GlobalAchievementPercentagesReady_t> action )
			{
				BuildCallbackData();
				// Only the first subscriber triggers native registration: adding A and then B
				// calls SteamAPI_RegisterCallback once while the count goes 0, 1, 2.
				if( CallbackCount == 0 )
				{
					NativeMethods.SteamAPI_RegisterCallback( _callbackBasePtr.AddrOfPinnedObject(), NativeMethods.ISteamUserStats_k_iCallback_GlobalAchievementPercentagesReady );
				}
				_callbackAction += action;
			}
			
			
			public static void UnregisterCallback( System.Action<global::Steamworks.GlobalAchievementPercentagesReady_t> action )
			{
				if( CallbackCount == 0 )
				{
					throw new Exception( "callback is already unregistered" );
				}
				// Subtracting a delegate that is not subscribed leaves the list unchanged, so the
				// count stays above zero and the native side stays registered.
				_callbackAction -= action;
				if( CallbackCount == 0 )
				{
					// When the last subscriber leaves, native unregistration happens only if the
					// Registered bit is set in _callbackBase's flags, and otherwise the method
					// throws.
					if( ( _callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered ) != CCallbackBase.k_ECallbackFlagsRegistered )
					{
						throw new Exception( "callback is not registered" );
					}
					NativeMethods.SteamAPI_UnregisterCallback( _callbackBasePtr.AddrOfPinnedObject() );
				}
			}
			
			
			public static void RegisterCallResult( Action<global::Steamworks.GlobalAchievementPercentagesReady_t, bool> action, SteamAPICall_t hApiCall )
			{
				BuildCallbackData();
				// Native registration runs before the Add, so a handle that is already pending
				// makes Add throw after the native call has been made.
				NativeMethods.SteamAPI_RegisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				_callResultActions.Add( hApiCall.m_SteamAPICall, action );
			}
			
			
			public static void UnregisterCallResult( SteamAPICall_t hApiCall )
			{
				// Remove returns false for unknown handles, which makes this a no-op, so only a
				// still-pending handle is unregistered natively.
				if( _callResultActions.Remove( hApiCall.m_SteamAPICall ) )
				{
					NativeMethods.SteamAPI_UnregisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				}
			}
			
			
			private static void BuildCallbackData()
			{
				if( _vtablePtr == IntPtr.Zero )
				{
					// Subscribers cannot exist before the native objects are built, so a positive
					// count here throws instead of rebuilding.
					if( CallbackCount > 0 )
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					// The three static methods are handed over as the native object's function
					// table, and BuildCCallbackBase fills the struct and its pinned handle.
					_vtablePtr = SteamCallbackBase.BuildVTable( OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes );
					SteamCallbackBase.BuildCCallbackBase( _vtablePtr, NativeMethods.ISteamUserStats_k_iCallback_GlobalAchievementPercentagesReady, out _callbackBase, out _callbackBasePtr );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallback( IntPtr pvParam )
			{
				try
				{
					var result = (global::Steamworks.GlobalAchievementPercentagesReady_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.GlobalAchievementPercentagesReady_t ) );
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
					Action<global::Steamworks.GlobalAchievementPercentagesReady_t, bool> action;
					// A result whose handle has no pending handler is ignored.
					if( _callResultActions.TryGetValue( hSteamAPICall, out action ) )
					{
						var result = (global::Steamworks.GlobalAchievementPercentagesReady_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.GlobalAchievementPercentagesReady_t ) );
						action( result, bFailed );
						// Removal happens only after the handler returns, so if the handler
						// throws, control jumps to the catch and the entry stays in the map.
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
