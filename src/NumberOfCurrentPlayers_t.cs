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
			/// Size of the marshalled struct, reported to the native side so it knows how many
			/// bytes one result holds.
			/// </summary>
			private static readonly int _size = Marshal.SizeOf( typeof( global::Steamworks.NumberOfCurrentPlayers_t ) );
			/// <summary>
			/// Pending call results keyed by the native call handle; each entry is removed once its
			/// result has been delivered.
			/// </summary>
			private static readonly Dictionary<UInt64, System.Action<global::Steamworks.NumberOfCurrentPlayers_t, bool>> _callResultActions = new Dictionary<UInt64, Action<global::Steamworks.NumberOfCurrentPlayers_t, bool>>();
			
			
			/// <summary>
			/// Called from native code, so any exception is caught here rather than let cross back
			/// into the native caller.
			/// </summary>
			[MonoPInvokeCallback]
			private static void OnRunCallResult( IntPtr pvParam, [MarshalAs( UnmanagedType.I1 )] bool bFailed, UInt64 hSteamAPICall )
			{
				try
				{
					Action<global::Steamworks.NumberOfCurrentPlayers_t, bool> action;
					// A handle with no entry is ignored, so results for calls never registered
					// here or already delivered are dropped.
					if( _callResultActions.TryGetValue( hSteamAPICall, out action ) )
					{
						var result = (global::Steamworks.NumberOfCurrentPlayers_t)Marshal.PtrToStructure( pvParam, typeof( global::Steamworks.NumberOfCurrentPlayers_t ) );
						action( result, bFailed );
						// Removed only after the action returns; if it throws, the entry stays and
						// the exception goes to the dispatcher's handler.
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
