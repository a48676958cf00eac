/*
 * Dispatches native IPCountry_t callbacks to managed handlers. BuildCallbackData creates one
 * shared native callback object lazily, and both the persistent event path and the per-handle call
 * result path register that object. Native registration is tied to the event's subscriber count,
 * so it happens only on the first subscription and is undone only on the last removal. Incoming
 * native calls marshal the payload pointer into a managed struct, and any exception raised during
 * dispatch goes to CallbackDispatcher.ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		public static class IPCountry_t
		{
			/// <summary>
			/// Computed once from the struct's marshalled layout and returned by
			/// OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf( typeof( global::Steamworks.IPCountry_t ) );
			private static event Action<global::Steamworks.IPCountry_t> _callbackAction;
			/// <summary>
			/// Non-zero only after BuildCallbackData has built the function table.
			/// </summary>
			private static IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static GCHandle _callbackBasePtr;
			/// <summary>
			/// Pending one-shot handlers keyed by API call handle.
			/// </summary>
			private static readonly Dictionary<UInt64, System.Action<global::Steamworks.IPCountry_t, bool>> _callResultActions = new Dictionary<UInt64, Action<global::Steamworks.IPCountry_t, bool>>();
			
			private static int CallbackCount
			{
				get
				{
					// Returns 0 for a null event, and otherwise returns the number of invocation
					// list entries, duplicates included.
					return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0;
				}
			}
			
			
			public static void RegisterCallback( System.Action<global::Steamworks.IPCountry_t> action )
			{
				BuildCallbackData();
				// The check runs before the add, so only the first subscriber causes a native
				// registration.
				if( CallbackCount == 0 )
				{
					NativeMethods.SteamAPI_RegisterCallback( _callbackBasePtr.AddrOfPinnedObject(), NativeMethods.ISteamUtils_k_iCallback_IPCountry );
				}
				_callbackAction += action;
			}
			
			
			public static void UnregisterCallback( System.Action<global::Steamworks.IPCountry_t> action )
			{
				if( CallbackCount == 0 )
				{
					throw new Exception( "callback is already unregistered" );
				}
				// Removing an unknown delegate changes nothing, so the zero check below then fails
				// and no unregistration happens.
				_callbackAction -= action;
				if( CallbackCount == 0 )
				{
					// Unregisters only if the Registered bit is present in the stored callback
					// base flags, and throws otherwise.
					if( ( _callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered ) != CCallbackBase.k_ECallbackFlagsRegistered )
					{
						throw new Exception( "callback is not registered" );
					}
					NativeMethods.SteamAPI_UnregisterCallback( _callbackBasePtr.AddrOfPinnedObject() );
				}
			}
			
			
			public static void RegisterCallResult( Action<global::Steamworks.IPCountry_t, bool> action, SteamAPICall_t hApiCall )
			{
				BuildCallbackData();
				// The callback object is registered natively for this handle first and then
				// recorded, so a duplicate handle throws from Add afterwards.
				NativeMethods.SteamAPI_RegisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				_callResultActions.Add( hApiCall.m_SteamAPICall, action );
			}
			
			
			public static void UnregisterCallResult( SteamAPICall_t hApiCall )
			{
				// Native unregistration is tied to a successful local removal.
				if( _callResultActions.Remove( hApiCall.m_SteamAPICall ) )
				{
					NativeMethods.SteamAPI_UnregisterCallResult( _callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall );
				}
			}
			
			
			private static void BuildCallbackData()
			{
				if( _vtablePtr == IntPtr.Zero )
				{
					// Building while subscribers exist would be inconsistent, so this throws.
					if( CallbackCount > 0 )
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					_vtablePtr = SteamCallbackBase.BuildVTable( OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes );
					SteamCallbackBase.BuildCCallbackBase( _vtablePtr, NativeMethods.ISteamUtils_k_iCallback_IPCountry, out _callbackBase, out _callbackBasePtr );
				}
			}
			
			
			[MonoPInvokeCallback]
			private static void OnRunCallback( IntPtr pvParam )
			{
				try
				{
					var result = (global::Steamworks.IPCountry_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.IPCountry_t ) );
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
					Action<global::Steamworks.IPCountry_t, bool> action;
					// The payload is marshalled only when a handler for this handle is pending.
					if( _callResultActions.TryGetValue( hSteamAPICall, out action ) )
					{
						var result = (global::Steamworks.IPCountry_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.IPCountry_t ) );
						action( result, bFailed );
						// The entry is removed only after a normal return from the handler, and a
						// throwing handler leaves it in place.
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
