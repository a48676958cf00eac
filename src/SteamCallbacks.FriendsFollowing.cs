/*
 * Connects native Steam callbacks and call results to managed delegates, with one nested static
 * class per callback id (342 to 347 and 1701). Each class builds a vtable and a CCallbackBase for
 * its id on first use in BuildCallbackData. It then hands the base's pinned address to
 * NativeMethods to register a broadcast callback or a per-call result. When native code invokes
 * the vtable, OnRunCallback or OnRunCallResult copies the payload into a managed struct and
 * invokes the stored Action delegates. The observer delegate, the call-result dictionary and the
 * native base are static per class, so all subscribers of one id share them.
 */
using AOT;

namespace Steamworks
{
	public static partial class SteamCallbacks
	{
		#region Type 342

		public static partial class JoinClanChatRoomCompletionResult_t
		{
			// Unregister a SteamCallback Action Handler
			public static void UnregisterCallback(System.Action<Steamworks.JoinClanChatRoomCompletionResult_t> action)
			{
				// Unregistering with no observers throws, so each UnregisterCallback must pair
				// with an earlier RegisterCallback for this id.
				if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }

				// Delegate subtraction removes the last matching entry from the invocation list; a
				// delegate that was never added leaves the count unchanged, and the native
				// unregister below is then skipped.
				_callbackAction -= action;

				// The native side is released only when the last managed observer leaves. Example:
				// with two handlers subscribed, the first removal drops the count from 2 to 1 and
				// makes no native call.
				if (CallbackCount == 0)
				{
					// The AND isolates the registered bit. If the flags hold only that bit, the
					// masked value equals the constant and the check passes; any value without it
					// throws before the native call.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
						throw new System.Exception("callback is not registered");

					// The same pinned address given at registration identifies the callback object
					// to native code.
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			// Register a SteamCallResult Action Handler
			public static void RegisterCallResult(System.Action<Steamworks.JoinClanChatRoomCompletionResult_t, bool> action, SteamAPICall_t hApiCall)
			{
				// The native base must exist before its address is read on the next line; later
				// calls find it already built and reuse it.
				BuildCallbackData();
				// The native registration happens before the dictionary insert, so if Add throws
				// for a handle already present, native code has still been told about the call.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// The raw ulong handle is the key, so each pending call can hold only one result
				// action.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			// Unregister a SteamAPICall Handler
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Remove returns false for a handle that was never added or has already completed,
				// and then no native unregister is made; completed handles are removed in
				// OnRunCallResult.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}


			/// <summary>
			/// Marshal.SizeOf gives the unmanaged layout size of the Steamworks-level struct once
			/// at type initialization; OnGetCallbackSizeBytes reports this cached value to native
			/// code.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.JoinClanChatRoomCompletionResult_t));


			/// <summary>
			/// Maps pending API call handles to the action that receives their result and the
			/// failure flag.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.JoinClanChatRoomCompletionResult_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.JoinClanChatRoomCompletionResult_t, bool>>();


			// Build this callback type.
			private static void BuildCallbackData()
			{
				// A zero pointer marks the type as not yet built, so the vtable and base are
				// created once and shared by broadcast callbacks and call results.
				if (_vtablePtr == System.IntPtr.Zero)
				{
					// Observers without a built vtable would mean the delegate list and native
					// state are out of step, so the build is refused.
					if (CallbackCount > 0)
						throw new System.Exception("trying to build callback while callbacks are registered");

					// The three static handlers become the vtable entries that native code calls
					// back into.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// The id 342 is stored in the base, and the base plus its GCHandle come back
					// through out parameters into the shared static fields.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 342, out _callbackBase, out _callbackBasePtr);
				}
			}


			// Handle callback.
			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				// Exceptions are caught here and handed to CallbackDispatcher.ExceptionHandler, so
				// they do not unwind into the native caller.
				try
				{
					// PtrToStructure copies the native payload into a new managed value of the
					// Steamworks-level type, not this nested class of the same name.
					var param = (Steamworks.JoinClanChatRoomCompletionResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.JoinClanChatRoomCompletionResult_t));
					// A multicast delegate calls its handlers in subscription order; an exception
					// from one stops the rest and goes to the catch below.
					_callbackAction(param);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Handle result.
			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.JoinClanChatRoomCompletionResult_t, bool> callResultAction;
					// A result for a handle with no stored action is ignored, with nothing
					// marshaled.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						// Get the call result from Steam
						var param = (Steamworks.JoinClanChatRoomCompletionResult_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.JoinClanChatRoomCompletionResult_t));

						// Invoke the callback
						callResultAction(param, bFailed);
						// The entry is dropped only after the action returns, so the handle cannot
						// fire twice; if the action throws, control jumps to the catch and the
						// entry stays.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Get callback CCallbackBase size.
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				// Returns the size cached at type initialization, with no marshaling on the native
				// call path.
				return _size;
			}
		}
		#endregion
		#region Type 343

		/// <summary>
		/// Handles callback id 343 with the same register, dispatch and size flow as the other ids,
		/// and declares its full static state in this class.
		/// </summary>
		public static class GameConnectedFriendChatMsg_t
		{
			// Register a SteamCallback Action Handler
			public static void RegisterCallback(System.Action<Steamworks.GameConnectedFriendChatMsg_t> action)
			{
				// Building first ensures _callbackBasePtr holds a valid handle before its address
				// is taken below.
				BuildCallbackData();

				// Native registration happens only on the transition from zero observers to one;
				// later subscribers join the managed delegate only.
				if (CallbackCount == 0)
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 343);

				// The delegate is added after the count check, so the check sees the count before
				// this subscriber. Example: the first call sees 0 and registers natively, the
				// second sees 1 and skips.
				_callbackAction += action;
			}


			// Unregister a SteamCallback Action Handler
			public static void UnregisterCallback(System.Action<Steamworks.GameConnectedFriendChatMsg_t> action)
			{
				// Throws rather than calling native unregister for an id that has no observers.
				if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					// Before releasing, the flags on the stored base must show the registered bit.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
						throw new System.Exception("callback is not registered");

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			// Register a SteamCallResult Action Handler
			public static void RegisterCallResult(System.Action<Steamworks.GameConnectedFriendChatMsg_t, bool> action, SteamAPICall_t hApiCall)
			{
				// Call results share the vtable built for broadcast callbacks, so a handle can be
				// registered even if no broadcast observer exists.
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// One action per handle; a second registration of the same handle throws from Add.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			// Unregister a SteamAPICall Handler
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Unknown or completed handles fall through with no native call.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}


			// Check how many observers are registered for this callback type.
			private static int CallbackCount => (_callbackAction != null) ? _callbackAction.GetInvocationList().Length : 0;

			// Holder for Action Observers.
			private static System.Action<Steamworks.GameConnectedFriendChatMsg_t> _callbackAction;

			/// <summary>
			/// Unmanaged size of the Steamworks-level struct, reported to native code by
			/// OnGetCallbackSizeBytes.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.GameConnectedFriendChatMsg_t));
			/// <summary>
			/// Zero until BuildCallbackData runs; its value decides whether a build is needed.
			/// </summary>
			private static System.IntPtr _vtablePtr;
			/// <summary>
			/// The managed copy of the base whose registered flag UnregisterCallback tests.
			/// </summary>
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// GCHandle whose AddrOfPinnedObject supplies the address passed to every native
			/// register and unregister call in this class.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;

			/// <summary>
			/// Pending call results for id 343, keyed by raw API call handle.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GameConnectedFriendChatMsg_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.GameConnectedFriendChatMsg_t, bool>>();


			// Build this callback type.
			private static void BuildCallbackData()
			{
				// Builds once; a non-zero pointer makes later calls return at once.
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
						throw new System.Exception("trying to build callback while callbacks are registered");

					// Wires the three static handlers into the vtable that native code calls.
					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Creates the base for id 343 and stores it and its handle in the static
					// fields.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 343, out _callbackBase, out _callbackBasePtr);
				}
			}


			// Handle callback.
			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					// Copies native memory at pvParam into a managed struct before any handler
					// runs.
					var param = (Steamworks.GameConnectedFriendChatMsg_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GameConnectedFriendChatMsg_t));
					// Invokes every subscriber with the same copied value.
					_callbackAction(param);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Handle result.
			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.GameConnectedFriendChatMsg_t, bool> callResultAction;
					// Only handles registered through RegisterCallResult are dispatched; others
					// are dropped silently.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						// Get the call result from Steam
						var param = (Steamworks.GameConnectedFriendChatMsg_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.GameConnectedFriendChatMsg_t));

						// Invoke the callback
						callResultAction(param, bFailed);
						// Removed after the action so a handle is handled at most once.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Get callback CCallbackBase size.
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				// Returns the cached unmanaged size for this payload type.
				return _size;
			}
		}
		#endregion
		#region Type 344

		/// <summary>
		/// Handles callback id 344 with the same flow: lazy build, native registration on the first
		/// observer, dispatch through static handlers.
		/// </summary>
		public static class FriendsGetFollowerCount_t
		{
			// Register a SteamCallback Action Handler
			public static void RegisterCallback(System.Action<Steamworks.FriendsGetFollowerCount_t> action)
			{
				// Lazy build; it throws if observers exist while the vtable pointer is still zero.
				BuildCallbackData();

				// The first observer triggers native registration with id 344; later ones only
				// join the delegate.
				if (CallbackCount == 0)
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 344);

				// Adding the same handler twice adds two entries, and it will then run twice per
				// callback.
				_callbackAction += action;
			}


			// Unregister a SteamCallback Action Handler
			public static void UnregisterCallback(System.Action<Steamworks.FriendsGetFollowerCount_t> action)
			{
				if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }

				// A handler not in the list leaves the count unchanged, so native state stays
				// registered.
				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					// The AND tests only the registered bit; other flag bits do not affect the
					// check.
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
						throw new System.Exception("callback is not registered");

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			// Register a SteamCallResult Action Handler
			public static void RegisterCallResult(System.Action<Steamworks.FriendsGetFollowerCount_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				// Native code is told to route this handle's result to the shared base for id 344.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			// Unregister a SteamAPICall Handler
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// The dictionary decides whether native unregister is needed; a false Remove skips
				// it.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}


			// Check how many observers are registered for this callback type.
			private static int CallbackCount => (_callbackAction != null) ? _callbackAction.GetInvocationList().Length : 0;

			// Holder for Action Observers.
			private static System.Action<Steamworks.FriendsGetFollowerCount_t> _callbackAction;

			/// <summary>
			/// Computed once when the class is first initialized.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.FriendsGetFollowerCount_t));
			/// <summary>
			/// Zero signals that the vtable and base have not been built.
			/// </summary>
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Holds the base object whose address goes to native code.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FriendsGetFollowerCount_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FriendsGetFollowerCount_t, bool>>();


			// Build this callback type.
			private static void BuildCallbackData()
			{
				// Guard for one-time construction of the native structures.
				if (_vtablePtr == System.IntPtr.Zero)
				{
					// Building while observers exist would replace state those observers rely on,
					// so it throws instead.
					if (CallbackCount > 0)
						throw new System.Exception("trying to build callback while callbacks are registered");

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Id 344 ties this base to its callback type on the native side.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 344, out _callbackBase, out _callbackBasePtr);
				}
			}


			// Handle callback.
			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					// Marshals the payload pointer into a managed copy.
					var param = (Steamworks.FriendsGetFollowerCount_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.FriendsGetFollowerCount_t));
					_callbackAction(param);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Handle result.
			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.FriendsGetFollowerCount_t, bool> callResultAction;
					// Looks up the action stored for this API call handle.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						// Get the call result from Steam
						var param = (Steamworks.FriendsGetFollowerCount_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.FriendsGetFollowerCount_t));

						// Invoke the callback
						callResultAction(param, bFailed);
						// Cleans up the handle entry once its action has run.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Get callback CCallbackBase size.
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				// Size used by native code for this callback's payload.
				return _size;
			}
		}
		#endregion
		#region Type 345

		/// <summary>
		/// Handles callback id 345 with the same register, dispatch and size flow.
		/// </summary>
		public static class FriendsIsFollowing_t
		{
			// Register a SteamCallback Action Handler
			public static void RegisterCallback(System.Action<Steamworks.FriendsIsFollowing_t> action)
			{
				// Builds native state if needed, before any address is read.
				BuildCallbackData();

				// Registers natively with id 345 only when no managed observer exists yet.
				if (CallbackCount == 0)
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 345);

				_callbackAction += action;
			}


			// Unregister a SteamCallback Action Handler
			public static void UnregisterCallback(System.Action<Steamworks.FriendsIsFollowing_t> action)
			{
				// An empty delegate list means nothing to unregister, and the call throws.
				if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }

				_callbackAction -= action;

				// Native unregister runs only after the last observer is removed.
				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
						throw new System.Exception("callback is not registered");

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			// Register a SteamCallResult Action Handler
			public static void RegisterCallResult(System.Action<Steamworks.FriendsIsFollowing_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				// Registers the call handle with native code before storing its action.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// Stores the action; a duplicate handle throws here.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			// Unregister a SteamAPICall Handler
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Handles not in the dictionary need no native unregister.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}


			// Check how many observers are registered for this callback type.
			private static int CallbackCount => (_callbackAction != null) ? _callbackAction.GetInvocationList().Length : 0;

			// Holder for Action Observers.
			private static System.Action<Steamworks.FriendsIsFollowing_t> _callbackAction;

			/// <summary>
			/// Unmanaged size of the payload, cached at type initialization.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.FriendsIsFollowing_t));
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FriendsIsFollowing_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FriendsIsFollowing_t, bool>>();


			// Build this callback type.
			private static void BuildCallbackData()
			{
				// The vtable pointer decides whether the build runs.
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
						throw new System.Exception("trying to build callback while callbacks are registered");

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Creates the base for id 345 and its GCHandle in the static fields.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 345, out _callbackBase, out _callbackBasePtr);
				}
			}


			// Handle callback.
			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				// Keeps handler exceptions from reaching native code by routing them to the
				// dispatcher's handler.
				try
				{
					var param = (Steamworks.FriendsIsFollowing_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.FriendsIsFollowing_t));
					_callbackAction(param);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Handle result.
			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.FriendsIsFollowing_t, bool> callResultAction;
					// Dispatch happens only for handles registered earlier.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						// Get the call result from Steam
						var param = (Steamworks.FriendsIsFollowing_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.FriendsIsFollowing_t));

						// Invoke the callback
						callResultAction(param, bFailed);
						// Dropping the entry after invocation ends this handle's lifecycle.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Get callback CCallbackBase size.
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				// Reports the cached size to native code.
				return _size;
			}
		}
		#endregion
		#region Type 346

		/// <summary>
		/// Handles callback id 346 with the same register, dispatch and size flow.
		/// </summary>
		public static class FriendsEnumerateFollowingList_t
		{
			// Register a SteamCallback Action Handler
			public static void RegisterCallback(System.Action<Steamworks.FriendsEnumerateFollowingList_t> action)
			{
				// Ensures the vtable and base exist before registration.
				BuildCallbackData();

				// Native registration with id 346 on the first observer only.
				if (CallbackCount == 0)
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 346);

				_callbackAction += action;
			}


			// Unregister a SteamCallback Action Handler
			public static void UnregisterCallback(System.Action<Steamworks.FriendsEnumerateFollowingList_t> action)
			{
				// Guards against unregistering when no observers are present.
				if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }

				_callbackAction -= action;

				// After removal, zero observers triggers the native release.
				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
						throw new System.Exception("callback is not registered");

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			// Register a SteamCallResult Action Handler
			public static void RegisterCallResult(System.Action<Steamworks.FriendsEnumerateFollowingList_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				// One pending action per API call handle.
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			// Unregister a SteamAPICall Handler
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Remove returns true only for a pending handle, which gates the native
				// unregister.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}


			// Check how many observers are registered for this callback type.
			private static int CallbackCount => (_callbackAction != null) ? _callbackAction.GetInvocationList().Length : 0;

			// Holder for Action Observers.
			private static System.Action<Steamworks.FriendsEnumerateFollowingList_t> _callbackAction;

			/// <summary>
			/// Cached unmanaged size of this payload type.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.FriendsEnumerateFollowingList_t));
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FriendsEnumerateFollowingList_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.FriendsEnumerateFollowingList_t, bool>>();


			// Build this callback type.
			private static void BuildCallbackData()
			{
				// One-time build guard based on the vtable pointer.
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
						throw new System.Exception("trying to build callback while callbacks are registered");

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Binds the base to id 346.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 346, out _callbackBase, out _callbackBasePtr);
				}
			}


			// Handle callback.
			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					// Copies the payload into a managed value before it is broadcast.
					var param = (Steamworks.FriendsEnumerateFollowingList_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.FriendsEnumerateFollowingList_t));
					_callbackAction(param);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Handle result.
			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.FriendsEnumerateFollowingList_t, bool> callResultAction;
					// Skips results for handles with no stored action.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						// Get the call result from Steam
						var param = (Steamworks.FriendsEnumerateFollowingList_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.FriendsEnumerateFollowingList_t));

						// Invoke the callback
						callResultAction(param, bFailed);
						// Removes the completed handle after its action returns.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Get callback CCallbackBase size.
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				// Returns the cached size without recomputing it.
				return _size;
			}
		}
		#endregion
		#region Type 347

		/// <summary>
		/// Handles callback id 347 with the same register, dispatch and size flow.
		/// </summary>
		public static class SetPersonaNameResponse_t
		{
			// Register a SteamCallback Action Handler
			public static void RegisterCallback(System.Action<Steamworks.SetPersonaNameResponse_t> action)
			{
				// Lazy build; it does nothing once the vtable pointer is set.
				BuildCallbackData();

				// The zero-observer check makes native registration with id 347 happen once per
				// cycle of first subscribe and last unsubscribe.
				if (CallbackCount == 0)
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 347);

				// Adds the handler to the shared multicast delegate.
				_callbackAction += action;
			}


			// Unregister a SteamCallback Action Handler
			public static void UnregisterCallback(System.Action<Steamworks.SetPersonaNameResponse_t> action)
			{
				// Throws if there is nothing registered to remove.
				if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }

				_callbackAction -= action;

				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
						throw new System.Exception("callback is not registered");

					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			// Register a SteamCallResult Action Handler
			public static void RegisterCallResult(System.Action<Steamworks.SetPersonaNameResponse_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				// Native code is told which handle to deliver to this base.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			// Unregister a SteamAPICall Handler
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// Unregisters natively only for handles still pending.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}


			// Check how many observers are registered for this callback type.
			private static int CallbackCount => (_callbackAction != null) ? _callbackAction.GetInvocationList().Length : 0;

			// Holder for Action Observers.
			private static System.Action<Steamworks.SetPersonaNameResponse_t> _callbackAction;

			/// <summary>
			/// Unmanaged size of the payload, cached once.
			/// </summary>
			private static readonly int _size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Steamworks.SetPersonaNameResponse_t));
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;

			private static readonly System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.SetPersonaNameResponse_t, bool>> _callResultActions = new System.Collections.Generic.Dictionary<ulong, System.Action<Steamworks.SetPersonaNameResponse_t, bool>>();


			// Build this callback type.
			private static void BuildCallbackData()
			{
				// Build guard keyed on the vtable pointer.
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
						throw new System.Exception("trying to build callback while callbacks are registered");

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Creates the base for id 347 and keeps it and its handle in statics.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 347, out _callbackBase, out _callbackBasePtr);
				}
			}


			// Handle callback.
			[MonoPInvokeCallback]
			private static void OnRunCallback(System.IntPtr pvParam)
			{
				try
				{
					// The fully qualified name selects the Steamworks-level payload type, not this
					// nested class.
					var param = (Steamworks.SetPersonaNameResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.SetPersonaNameResponse_t));
					_callbackAction(param);
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Handle result.
			[MonoPInvokeCallback]
			private static void OnRunCallResult(System.IntPtr pvParam, bool bFailed, ulong hSteamAPICall)
			{
				try
				{
					System.Action<Steamworks.SetPersonaNameResponse_t, bool> callResultAction;
					// Matches the incoming handle to a stored action.
					if (_callResultActions.TryGetValue(hSteamAPICall, out callResultAction))
					{
						// Get the call result from Steam
						var param = (Steamworks.SetPersonaNameResponse_t)System.Runtime.InteropServices.Marshal.PtrToStructure(pvParam, typeof(Steamworks.SetPersonaNameResponse_t));

						// Invoke the callback
						callResultAction(param, bFailed);
						// Entry removed once the action has run.
						_callResultActions.Remove(hSteamAPICall);
					}
				}
				catch (System.Exception e)
				{
					CallbackDispatcher.ExceptionHandler(e);
				}
			}


			// Get callback CCallbackBase size.
			[MonoPInvokeCallback]
			private static int OnGetCallbackSizeBytes()
			{
				// Reports the payload size for id 347.
				return _size;
			}
		}
		#endregion
		#region Type 1701

		public static partial class GCMessageAvailable_t
		{
			// Register a SteamCallback Action Handler
			public static void RegisterCallback(System.Action<Steamworks.GCMessageAvailable_t> action)
			{
				// Builds native state on first use so the pinned address exists.
				BuildCallbackData();

				// Registers id 1701 natively only when the observer count is zero.
				if (CallbackCount == 0)
					NativeMethods.SteamAPI_RegisterCallback(_callbackBasePtr.AddrOfPinnedObject(), 1701);

				// Joins the multicast delegate after the count check, so the check reflects the
				// state before this call.
				_callbackAction += action;
			}


			// Unregister a SteamCallback Action Handler
			public static void UnregisterCallback(System.Action<Steamworks.GCMessageAvailable_t> action)
			{
				// Unregistering with no observers throws.
				if (CallbackCount == 0) { throw new System.Exception("callback is already unregistered"); }

				_callbackAction -= action;

				// Releases the native registration once the last observer has left.
				if (CallbackCount == 0)
				{
					if ((_callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered) != CCallbackBase.k_ECallbackFlagsRegistered)
						throw new System.Exception("callback is not registered");

					// Uses the same pinned base address that was registered.
					NativeMethods.SteamAPI_UnregisterCallback(_callbackBasePtr.AddrOfPinnedObject());
				}
			}

			// Register a SteamCallResult Action Handler
			public static void RegisterCallResult(System.Action<Steamworks.GCMessageAvailable_t, bool> action, SteamAPICall_t hApiCall)
			{
				BuildCallbackData();
				// Routes this call handle's result to the base for id 1701.
				NativeMethods.SteamAPI_RegisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				_callResultActions.Add(hApiCall.m_SteamAPICall, action);
			}

			// Unregister a SteamAPICall Handler
			public static void UnregisterCallResult(SteamAPICall_t hApiCall)
			{
				// A false Remove means an unknown or completed handle, and no native call follows.
				if (_callResultActions.Remove(hApiCall.m_SteamAPICall))
				{
					NativeMethods.SteamAPI_UnregisterCallResult(_callbackBasePtr.AddrOfPinnedObject(), hApiCall.m_SteamAPICall);
				}
			}


			// Check how many observers are registered for this callback type.
			private static int CallbackCount => (_callbackAction != null) ? _callbackAction.GetInvocationList().Length : 0;

			// Holder for Action Observers.
			private static System.Action<Steamworks.GCMessageAvailable_t> _callbackAction;

			/// <summary>
			/// Zero until the first build; BuildCallbackData tests it.
			/// </summary>
			private static System.IntPtr _vtablePtr;
			private static CCallbackBase _callbackBase;
			/// <summary>
			/// Handle whose pinned address is passed to native code.
			/// </summary>
			private static System.Runtime.InteropServices.GCHandle _callbackBasePtr;

			private static CCallbackBaseVTable.RunCBDel _runCallbackDel;
			private static CCallbackBaseVTable.RunCRDel _runCallResultDel;
			private static CCallbackBaseVTable.GetCallbackSizeBytesDel _getCallbackSizeBytesDel;


			// Build this callback type.
			private static void BuildCallbackData()
			{
				// One-time construction guard for id 1701.
				if (_vtablePtr == System.IntPtr.Zero)
				{
					if (CallbackCount > 0)
						throw new System.Exception("trying to build callback while callbacks are registered");

					_vtablePtr = SteamCallbackBase.BuildVTable(OnRunCallback, OnRunCallResult, OnGetCallbackSizeBytes);
					// Creates the base for id 1701 and stores it with its GCHandle.
					SteamCallbackBase.BuildCCallbackBase(_vtablePtr, 1701, out _callbackBase, out _callbackBasePtr);
				}
			}
		}
		#endregion
	}
}
