using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		

		public static partial class MusicPlayerWantsPlayNext_t
		{   
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.MusicPlayerWantsPlayNext_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.MusicPlayerWantsPlayNext_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.MusicPlayerWantsPlayNext_t, bool>>();

			// callback action storage
			private static Action<Steamworks.MusicPlayerWantsPlayNext_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.MusicPlayerWantsPlayNext_t> action)
			{
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Registers natively only when no managed handler exists yet.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4108);
				}
				
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.MusicPlayerWantsPlayNext_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}
				
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// Throws if bit 0x01 is clear when the last handler leaves.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.MusicPlayerWantsPlayNext_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Duplicate call handles throw here.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4108, out _callbackBase, out _callbackBasePtr);

				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				try
				{   
					Steamworks.MusicPlayerWantsPlayNext_t o = (Steamworks.MusicPlayerWantsPlayNext_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsPlayNext_t));

					// Every handler in the chain receives the same copied struct.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.MusicPlayerWantsPlayNext_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.MusicPlayerWantsPlayNext_t o = (Steamworks.MusicPlayerWantsPlayNext_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsPlayNext_t));
					
						action(o, bFailed);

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
		/// One static wrapper exists per event struct. It holds a single native callback base
		/// shared by the plain callback and by any pending call results of this type.
		/// </summary>
		public static class MusicPlayerWantsShuffled_t
		{   
			// callback action storage
			private static Action<Steamworks.MusicPlayerWantsShuffled_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// The handle pins the callback base. Its AddrOfPinnedObject address stays stable for
			/// every native register and unregister call.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			// vtable method pointer storage
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.MusicPlayerWantsShuffled_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.MusicPlayerWantsShuffled_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.MusicPlayerWantsShuffled_t, bool>>();

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.MusicPlayerWantsShuffled_t> action)
			{
				// The native structures must exist before their pinned address is read below.
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Native registration happens only for the first subscriber. Later handlers
					// join the managed delegate chain, so one native registration fans out to all
					// of them. The id here must match the one given to BuildCCallbackBase below.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4109);
				}
				
				// The handler is added after the count check, so the count is still zero for the
				// first subscriber and the native call runs exactly once.
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.MusicPlayerWantsShuffled_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					// Unregistering with no subscribers throws, so calls must be balanced with
					// RegisterCallback.
					throw new Exception("callback is already unregistered");
				}
				
				// Removing a handler that was never added leaves the chain unchanged. The count
				// stays above zero and nothing throws.
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// Bit 0x01 of the callback flags is read as the sign that the native side
					// holds this base. If it is clear, this throws before calling into native
					// code.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					// This runs only when the last managed handler is gone. The same pinned
					// address used at registration is passed.
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.MusicPlayerWantsShuffled_t, bool> action, SteamAPICall_t hApiCall)
			{
				// Call results share the same pinned base as plain callbacks, so the base is built
				// here too if no callback came first.
				BuildCallbackData();

				// The native registration is made before the dictionary insert. If the Add below
				// throws on a duplicate handle, the native registration for that handle stays in
				// place.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Keys are the raw 64-bit call handles, so a handle can be pending only once at a
				// time. Registering it twice throws ArgumentException.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Remove returns false for a handle that is unknown or already delivered. In that
				// case no native call is made, so calling this twice is harmless.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					// The native side is told to drop the handle only when a managed entry
					// existed.
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					// The vtable is built at most once per type, on the first register call. A
					// non-empty chain with no vtable is treated as an impossible state and throws.
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4109, out _callbackBase, out _callbackBasePtr);

				}
			}

			/// <summary>
			/// This method is invoked from native code through the vtable. Under AOT it has to be a
			/// static method carrying this attribute.
			/// </summary>
			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				// Exceptions must not unwind into the native caller. Every failure, including
				// marshalling errors and handler exceptions, goes to the shared exception handler.
				try
				{   
					// The native buffer is copied into a managed struct. Handlers therefore never
					// hold the native pointer after this call returns.
					Steamworks.MusicPlayerWantsShuffled_t o = (Steamworks.MusicPlayerWantsShuffled_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsShuffled_t));

					// If every handler has been removed, the chain is null. The resulting
					// NullReferenceException is caught below and reported.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					// Handler errors are reported, not rethrown, so the remaining dispatch
					// continues.
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.MusicPlayerWantsShuffled_t, bool> action;
					// A result for a handle with no stored action, such as one already
					// unregistered, is dropped without marshalling the payload.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.MusicPlayerWantsShuffled_t o = (Steamworks.MusicPlayerWantsShuffled_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsShuffled_t));
					
						// bFailed is passed through unchanged. The struct is marshalled even when
						// bFailed is true, so handlers should check the flag before trusting the
						// fields.
						action(o, bFailed);

						// The entry is removed only after the action returns, which makes each
						// handle one-shot. If the action throws, this line is skipped.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (Exception e)
				{
					// Errors from a call-result action are reported the same way as callback
					// errors.
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{   
				// The size is computed once, when the type is initialised, from the marshalled
				// layout. The native side uses it as the payload byte count.
				return _size;
			}
		}
		
		/// <summary>
		/// Same pattern as the shuffle wrapper, with its own id and its own static state.
		/// </summary>
		public static class MusicPlayerWantsLooped_t
		{   
			// callback action storage
			private static Action<Steamworks.MusicPlayerWantsLooped_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			// vtable method pointer storage
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.MusicPlayerWantsLooped_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.MusicPlayerWantsLooped_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.MusicPlayerWantsLooped_t, bool>>();

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.MusicPlayerWantsLooped_t> action)
			{
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Registers natively only on the first subscriber. The id must equal the one
					// passed to BuildCCallbackBase in this class.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4110);
				}
				
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.MusicPlayerWantsLooped_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}
				
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// Throws if bit 0x01 of the flags is clear, before any native unregister.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.MusicPlayerWantsLooped_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// A duplicate handle throws after the native registration has already been made.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// An unknown handle skips the native call, so repeated calls do nothing.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4110, out _callbackBase, out _callbackBasePtr);

				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				try
				{   
					Steamworks.MusicPlayerWantsLooped_t o = (Steamworks.MusicPlayerWantsLooped_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsLooped_t));

					// A null chain throws here, and the catch below reports it.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.MusicPlayerWantsLooped_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.MusicPlayerWantsLooped_t o = (Steamworks.MusicPlayerWantsLooped_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsLooped_t));
					
						action(o, bFailed);

						// Runs only after the action returns, making the handle one-shot.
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
		/// Volume events use the same lifecycle. The id below must match in both places it appears
		/// in this class.
		/// </summary>
		public static class MusicPlayerWantsVolume_t
		{   
			// callback action storage
			private static Action<Steamworks.MusicPlayerWantsVolume_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			// vtable method pointer storage
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.MusicPlayerWantsVolume_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.MusicPlayerWantsVolume_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.MusicPlayerWantsVolume_t, bool>>();

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.MusicPlayerWantsVolume_t> action)
			{
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Registers natively only when the chain is empty; later handlers just join
					// the chain.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4011);
				}
				
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.MusicPlayerWantsVolume_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}
				
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// The flag check guards the native unregister when the last handler leaves.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.MusicPlayerWantsVolume_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Only one pending action per call handle; a second Add throws.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4011, out _callbackBase, out _callbackBasePtr);

				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				try
				{   
					Steamworks.MusicPlayerWantsVolume_t o = (Steamworks.MusicPlayerWantsVolume_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsVolume_t));

					// Invoked as a multicast chain, so a throwing handler stops the ones after it.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.MusicPlayerWantsVolume_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.MusicPlayerWantsVolume_t o = (Steamworks.MusicPlayerWantsVolume_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsVolume_t));
					
						action(o, bFailed);

						// The entry is removed after delivery; if the action throws, the entry
						// remains.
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
		/// Queue-entry selection wrapper. Its callback id appears twice below and the two must
		/// agree.
		/// </summary>
		public static class MusicPlayerSelectsQueueEntry_t
		{   
			// callback action storage
			private static Action<Steamworks.MusicPlayerSelectsQueueEntry_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			// vtable method pointer storage
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.MusicPlayerSelectsQueueEntry_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.MusicPlayerSelectsQueueEntry_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.MusicPlayerSelectsQueueEntry_t, bool>>();

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.MusicPlayerSelectsQueueEntry_t> action)
			{
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Registers natively only when no managed handler exists yet.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4012);
				}
				
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.MusicPlayerSelectsQueueEntry_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}
				
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// Throws if bit 0x01 is clear when the last handler leaves.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.MusicPlayerSelectsQueueEntry_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Duplicate call handles throw here.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4012, out _callbackBase, out _callbackBasePtr);

				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				try
				{   
					Steamworks.MusicPlayerSelectsQueueEntry_t o = (Steamworks.MusicPlayerSelectsQueueEntry_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerSelectsQueueEntry_t));

					// Every handler in the chain receives the same copied struct.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.MusicPlayerSelectsQueueEntry_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.MusicPlayerSelectsQueueEntry_t o = (Steamworks.MusicPlayerSelectsQueueEntry_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerSelectsQueueEntry_t));
					
						action(o, bFailed);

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
		/// Playlist-entry selection wrapper with the same shared-base pattern.
		/// </summary>
		public static class MusicPlayerSelectsPlaylistEntry_t
		{   
			// callback action storage
			private static Action<Steamworks.MusicPlayerSelectsPlaylistEntry_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			// vtable method pointer storage
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.MusicPlayerSelectsPlaylistEntry_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.MusicPlayerSelectsPlaylistEntry_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.MusicPlayerSelectsPlaylistEntry_t, bool>>();

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.MusicPlayerSelectsPlaylistEntry_t> action)
			{
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Registers natively only for the first handler; the id must equal the one
					// used at build.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4013);
				}
				
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.MusicPlayerSelectsPlaylistEntry_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}
				
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// Unregistering natively requires bit 0x01 to be set; otherwise this throws.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.MusicPlayerSelectsPlaylistEntry_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Only one pending action per handle; a second Add throws after the native call.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4013, out _callbackBase, out _callbackBasePtr);

				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				try
				{   
					Steamworks.MusicPlayerSelectsPlaylistEntry_t o = (Steamworks.MusicPlayerSelectsPlaylistEntry_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerSelectsPlaylistEntry_t));

					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.MusicPlayerSelectsPlaylistEntry_t, bool> action;
					// Results for unknown handles are ignored.
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.MusicPlayerSelectsPlaylistEntry_t o = (Steamworks.MusicPlayerSelectsPlaylistEntry_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerSelectsPlaylistEntry_t));
					
						action(o, bFailed);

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
		/// Repeat-status wrapper; its id is used both at build and at registration.
		/// </summary>
		public static class MusicPlayerWantsPlayingRepeatStatus_t
		{   
			// callback action storage
			private static Action<Steamworks.MusicPlayerWantsPlayingRepeatStatus_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;
			
			// vtable method pointer storage
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.MusicPlayerWantsPlayingRepeatStatus_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.MusicPlayerWantsPlayingRepeatStatus_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.MusicPlayerWantsPlayingRepeatStatus_t, bool>>();

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.MusicPlayerWantsPlayingRepeatStatus_t> action)
			{
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Registers natively only for the first handler.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 4114);
				}
				
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.MusicPlayerWantsPlayingRepeatStatus_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}
				
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// Bit 0x01 must be set before the native unregister, or this throws.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.MusicPlayerWantsPlayingRepeatStatus_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// A duplicate handle throws after the native registration has been made.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 4114, out _callbackBase, out _callbackBasePtr);

				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				try
				{   
					Steamworks.MusicPlayerWantsPlayingRepeatStatus_t o = (Steamworks.MusicPlayerWantsPlayingRepeatStatus_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsPlayingRepeatStatus_t));

					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.MusicPlayerWantsPlayingRepeatStatus_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.MusicPlayerWantsPlayingRepeatStatus_t o = (Steamworks.MusicPlayerWantsPlayingRepeatStatus_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.MusicPlayerWantsPlayingRepeatStatus_t));
					
						action(o, bFailed);

						// The call-result entry is cleared only after a successful delivery.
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
		
		public static partial class P2PSessionRequest_t
		{   
			// callback action storage
			private static Action<Steamworks.P2PSessionRequest_t> _callbackAction;
			
			// vtable storage
			private static System.IntPtr _vtablePtr;

			// c callback base storage
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Pins the callback base so native code sees a fixed address, as in the wrappers
			/// above.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			
			// size of the underlying type
			private static readonly int _size = Marshal.SizeOf(typeof(Steamworks.P2PSessionRequest_t));

			// callresult action storage
			private static readonly Dictionary<ulong, Action<Steamworks.P2PSessionRequest_t, bool>> _callResultActions = new Dictionary<ulong, Action<Steamworks.P2PSessionRequest_t, bool>>();
			
			// amount of registered callbacks
			private static int CallbackCount { get { return _callbackAction != null ? _callbackAction.GetInvocationList().Length : 0; } }

			/// <summary>
			/// register a callback
			/// </summary>
			public static void RegisterCallback(Action<Steamworks.P2PSessionRequest_t> action)
			{
				BuildCallbackData();
										
				// register the callback if we don't have any already
				if (CallbackCount == 0)
				{
					// Registers natively only when no managed handler exists yet.
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1202);
				}
				
				_callbackAction += action;
			}
			
			/// <summary>
			/// unregister a callback <br />
			/// calling this an extra time will throw an exception
			/// </summary>
			public static void UnregisterCallback(Action<Steamworks.P2PSessionRequest_t> action)
			{
				// throw if we have 0 subscribers
				if (CallbackCount == 0)
				{
					throw new Exception("callback is already unregistered");
				}
				
				_callbackAction -= action;
								
				// unregister the callback if we have no callbacks left
				if (CallbackCount == 0)
				{
					// Throws if bit 0x01 is clear when the last handler leaves.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
					{
						throw new Exception("callback is not registered");
					}

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}


			public static void RegisterCallResult(Action<Steamworks.P2PSessionRequest_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();

				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Duplicate call handles throw here.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}
			
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}
			
			// utility function handling callback initialization
			private static void BuildCallbackData()
			{
				// build callback data if we have not created it already
				if (_vtablePtr == IntPtr.Zero)
				{
					if (CallbackCount > 0)
					{
						throw new Exception("trying to build callback while callbacks are registered");
					}
					
					// create the function callback structs for our c++ proxy
					_vtablePtr = SteamCallbackBase.BuildVTable
					(
						OnRunCallback,
						OnRunCallResult,
						OnGetCallbackSizeBytes
					);
					
					// create the base callback class, setting the vtable and the callback id
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1202, out _callbackBase, out _callbackBasePtr);

				}
			}

			[MonoPInvokeCallback]
			private static void OnRunCallback(IntPtr pvParam) 
			{
				try
				{   
					Steamworks.P2PSessionRequest_t o = (Steamworks.P2PSessionRequest_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.P2PSessionRequest_t));

					// Every handler in the chain receives the same copied struct.
					_callbackAction(o);
				}
				catch (Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}
			
			[MonoPInvokeCallback]
			private static void OnRunCallResult(IntPtr pvParam, [MarshalAs(UnmanagedType.I1)] bool bFailed, ulong hSteamAPICall)
			{	
				try 
				{	
					Action<Steamworks.P2PSessionRequest_t, bool> action;
					if (_callResultActions.TryGetValue(hSteamAPICall, out action))
					{
						Steamworks.P2PSessionRequest_t o = (Steamworks.P2PSessionRequest_t)Marshal.PtrToStructure(pvParam, typeof(Steamworks.P2PSessionRequest_t));
					
						action(o, bFailed);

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
			
			// vtable method pointer storage
			private static CCallbackBaseVTable.RunCBDel _OnRunCallback;
			private static CCallbackBaseVTable.RunCRDel _OnRunCallResult;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _OnGetCallbackSizeBytes;
		}
	}
}
