/*
 * Checks that every nested wrapper type in SteamCallbacks has a payload struct with the same name
 * and registers under its Steam SDK callback id. Wrappers feeds each wrapper name to the theory,
 * which finds the payload type by that name and calls the generic CheckWrapper through reflection,
 * because T is known only at run time. CheckWrapper runs a subscribe, deliver, unsubscribe and
 * call-result cycle for each wrapper and reads its built CCallbackBase to confirm the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Steamworks.Tests
{
	public class WrapperIdTests
	{
		/// <summary>The Steam SDK callback id each wrapper must register under.</summary>
		private static readonly Dictionary<string, int> ExpectedIds = new Dictionary<string, int>
		{
			{ "AppProofOfPurchaseKeyResponse_t", 1021 },
			{ "BroadcastUploadStart_t", 4604 },
			{ "BroadcastUploadStop_t", 4605 },
			{ "CheckFileSignature_t", 705 },
			{ "ClanOfficerListResponse_t", 335 },
			{ "CreateItemResult_t", 3403 },
			{ "DlcInstalled_t", 1005 },
			{ "DownloadClanActivityCountsResult_t", 341 },
			{ "DownloadItemResult_t", 3406 },
			{ "EncryptedAppTicketResponse_t", 154 },
			{ "FavoritesListChanged_t", 502 },
			{ "FileDetailsResult_t", 1023 },
			{ "FriendRichPresenceUpdate_t", 336 },
			{ "FriendsEnumerateFollowingList_t", 346 },
			{ "FriendsGetFollowerCount_t", 344 },
			{ "FriendsIsFollowing_t", 345 },
			{ "GCMessageAvailable_t", 1701 },
			{ "GCMessageFailed_t", 1702 },
			{ "GSClientAchievementStatus_t", 206 },
			{ "GSClientApprove_t", 201 },
			{ "GSClientDeny_t", 202 },
			{ "GSClientKick_t", 203 },
			{ "GSGameplayStats_t", 207 },
			{ "GSPolicyResponse_t", 115 },
			{ "GSStatsStored_t", 1801 },
			{ "GSStatsUnloaded_t", 1108 },
			{ "GameConnectedChatJoin_t", 339 },
			{ "GameConnectedChatLeave_t", 340 },
			{ "GameConnectedClanChatMsg_t", 338 },
			{ "GameConnectedFriendChatMsg_t", 343 },
			{ "GameRichPresenceJoinRequested_t", 337 },
			{ "GameWebCallback_t", 164 },
			{ "GamepadTextInputDismissed_t", 714 },
			{ "GetAuthSessionTicketResponse_t", 163 },
			{ "GetUserItemVoteResult_t", 3409 },
			{ "GetVideoURLResult_t", 4611 },
			{ "GlobalAchievementPercentagesReady_t", 1110 },
			{ "GlobalStatsReceived_t", 1112 },
			{ "HTML_BrowserReady_t", 4501 },
			{ "HTML_CloseBrowser_t", 4504 },
			{ "HTML_FileOpenDialog_t", 4516 },
			{ "HTML_FinishedRequest_t", 4506 },
			{ "HTML_HideToolTip_t", 4526 },
			{ "HTML_JSAlert_t", 4514 },
			{ "HTML_JSConfirm_t", 4515 },
			{ "HTML_LinkAtPosition_t", 4513 },
			{ "HTML_NeedsPaint_t", 4502 },
			{ "HTML_NewWindow_t", 4521 },
			{ "HTML_SetCursor_t", 4522 },
			{ "HTML_ShowToolTip_t", 4524 },
			{ "HTML_StartRequest_t", 4503 },
			{ "HTML_StatusText_t", 4523 },
			{ "HTML_URLChanged_t", 4505 },
			{ "HTML_UpdateToolTip_t", 4525 },
			{ "HTML_VerticalScroll_t", 4512 },
			{ "HTTPRequestCompleted_t", 2101 },
			{ "HTTPRequestDataReceived_t", 2103 },
			{ "HTTPRequestHeadersReceived_t", 2102 },
			{ "IPCountry_t", 701 },
			{ "ItemInstalled_t", 3405 },
			{ "JoinClanChatRoomCompletionResult_t", 342 },
			{ "LeaderboardUGCSet_t", 1111 },
			{ "LicensesUpdated_t", 125 },
			{ "LobbyInvite_t", 503 },
			{ "LowBatteryPower_t", 702 },
			{ "MicroTxnAuthorizationResponse_t", 152 },
			{ "MusicPlayerSelectsPlaylistEntry_t", 4013 },
			{ "MusicPlayerSelectsQueueEntry_t", 4012 },
			{ "MusicPlayerWantsLooped_t", 4110 },
			{ "MusicPlayerWantsPlayNext_t", 4108 },
			{ "MusicPlayerWantsPlayingRepeatStatus_t", 4114 },
			{ "MusicPlayerWantsShuffled_t", 4109 },
			{ "MusicPlayerWantsVolume_t", 4011 },
			{ "NewLaunchQueryParameters_t", 1014 },
			{ "NumberOfCurrentPlayers_t", 1107 },
			{ "P2PSessionRequest_t", 1202 },
			{ "RegisterActivationCodeResponse_t", 1008 },
			{ "RemoteStorageAppSyncStatusCheck_t", 1305 },
			{ "RemoteStorageDeletePublishedFileResult_t", 1311 },
			{ "RemoteStorageDownloadUGCResult_t", 1317 },
			{ "RemoteStorageEnumerateUserPublishedFilesResult_t", 1312 },
			{ "RemoteStorageEnumerateUserSubscribedFilesResult_t", 1314 },
			{ "RemoteStorageEnumerateWorkshopFilesResult_t", 1319 },
			{ "RemoteStorageFileReadAsyncComplete_t", 1332 },
			{ "RemoteStorageFileShareResult_t", 1307 },
			{ "RemoteStorageGetPublishedFileDetailsResult_t", 1318 },
			{ "RemoteStorageGetPublishedItemVoteDetailsResult_t", 1320 },
			{ "RemoteStoragePublishFileResult_t", 1309 },
			{ "RemoteStorageSubscribePublishedFileResult_t", 1313 },
			{ "RemoteStorageUnsubscribePublishedFileResult_t", 1315 },
			{ "RemoteStorageUpdatePublishedFileResult_t", 1316 },
			{ "ScreenshotReady_t", 2301 },
			{ "ScreenshotRequested_t", 2302 },
			{ "SetPersonaNameResponse_t", 347 },
			{ "SetUserItemVoteResult_t", 3408 },
			{ "StartPlaytimeTrackingResult_t", 3410 },
			{ "SteamAPICallCompleted_t", 703 },
			{ "SteamAppInstalled_t", 3901 },
			{ "SteamAppUninstalled_t", 3902 },
			{ "SteamInventoryDefinitionUpdate_t", 4702 },
			{ "SteamInventoryEligiblePromoItemDefIDs_t", 4703 },
			{ "SteamInventoryFullUpdate_t", 4701 },
			{ "SteamInventoryResultReady_t", 4700 },
			{ "SteamShutdown_t", 704 },
			{ "SteamUGCQueryCompleted_t", 3401 },
			{ "SteamUGCRequestUGCDetailsResult_t", 3402 },
			{ "StopPlaytimeTrackingResult_t", 3411 },
			{ "StoreAuthURLResponse_t", 165 },
			{ "SubmitItemUpdateResult_t", 3404 },
			{ "UserAchievementIconFetched_t", 1109 },
			{ "UserFavoriteItemsListChanged_t", 3407 },
			{ "UserStatsReceived_t", 1101 },
			{ "UserStatsUnloaded_t", 1108 },
			{ "ValidateAuthTicketResponse_t", 143 },
		};

		/// <summary>
		/// Yields one theory row per public nested type of SteamCallbacks, holding only its name,
		/// which the theory maps back to the wrapper and payload types.
		/// </summary>
		public static IEnumerable<object[]> Wrappers()
		{
			return typeof(SteamCallbacks).GetNestedTypes().Select(wrapper => new object[] { wrapper.Name });
		}

		[Fact]
		public void EveryCallbackTypeHasAWrapperWithAnExpectedId()
		{
			// Sorting both sides makes the comparison independent of reflection order. The count
			// of 114 catches a wrapper being added or removed, and a wrapper missing from
			// ExpectedIds would also make the theory's ExpectedIds[name] lookup throw
			// KeyNotFoundException.
			string[] names = typeof(SteamCallbacks).GetNestedTypes().Select(wrapper => wrapper.Name).OrderBy(name => name).ToArray();
			Assert.Equal(114, names.Length);
			Assert.Equal(ExpectedIds.Keys.OrderBy(name => name), names);
		}

		[Theory]
		[MemberData(nameof(Wrappers))]
		public void WrapperRegistersUnderItsSteamCallbackId(string name)
		{
			Type wrapper = typeof(SteamCallbacks).GetNestedType(name);
			// The payload must be a Steamworks type with exactly the wrapper's name. throwOnError
			// makes a missing type fail the row instead of returning null.
			Type payload = typeof(SteamCallbacks).Assembly.GetType("Steamworks." + name, throwOnError: true);
			// MakeGenericMethod supplies the payload type as T, so CheckWrapper can build the
			// Action<T> delegates the wrapper methods take. Invoke wraps any assertion failure in
			// a TargetInvocationException, which still fails the row.
			typeof(WrapperIdTests).GetMethod(nameof(CheckWrapper), BindingFlags.NonPublic | BindingFlags.Static)
				.MakeGenericMethod(payload)
				.Invoke(null, new object[] { wrapper, ExpectedIds[name] });
		}

		/// <summary>
		/// Each wrapper must expose public static RegisterCallback, UnregisterCallback,
		/// RegisterCallResult and UnregisterCallResult. If one is missing, GetMethod returns null
		/// and the Invoke call throws.
		/// </summary>
		private static void CheckWrapper<T>(Type wrapper, int callbackId) where T : struct
		{
			MethodInfo registerCallback = wrapper.GetMethod("RegisterCallback");
			MethodInfo unregisterCallback = wrapper.GetMethod("UnregisterCallback");
			MethodInfo registerCallResult = wrapper.GetMethod("RegisterCallResult");
			MethodInfo unregisterCallResult = wrapper.GetMethod("UnregisterCallResult");

			int callbacks = 0;
			Action<T> handler = value => callbacks++;
			registerCallback.Invoke(null, new object[] { handler });
			try
			{
				// One delivery under the expected id must reach exactly one object and run the
				// handler once. A wrapper registered under another id would reach nothing here.
				Assert.Equal(1, SteamClient.DeliverCallback<T>(callbackId));
				Assert.Equal(1, callbacks);
				// The native object is built with the id it is registered under.
				var callbackBase = (CCallbackBase)wrapper.GetField("_callbackBase", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				Assert.Equal(callbackId, callbackBase.m_iCallback);
			}
			finally
			{
				unregisterCallback.Invoke(null, new object[] { handler });
			}
			// After unsubscribing, the same delivery reaches nothing and the count stays at 1.
			Assert.Equal(0, SteamClient.DeliverCallback<T>(callbackId));
			Assert.Equal(1, callbacks);

			// The flag alternates between wrappers, so a wrapper that drops it is caught.
			bool ioFailure = callbackId % 2 == 0;
			var results = new List<bool>();
			Action<T, bool> resultAction = (value, failed) => results.Add(failed);
			// Shifting the id left by 8 bits gives each wrapper its own handle: 1021 becomes
			// 261376 with ioFailure false, and 4604 becomes 1178624 with ioFailure true. The two
			// wrappers expected at 1108 share handle 283648, and each row releases it in finally.
			SteamAPICall_t handle = SteamClient.Handle((ulong)callbackId << 8);
			registerCallResult.Invoke(null, new object[] { resultAction, handle });
			try
			{
				// The completion must reach one object and pass the alternating flag through
				// unchanged.
				Assert.Equal(1, SteamClient.CompleteCallResult<T>(handle.m_SteamAPICall, ioFailure));
				Assert.Equal(new[] { ioFailure }, results);
			}
			finally
			{
				// Unregistering after the call result has already fired must not throw, or the row
				// fails.
				unregisterCallResult.Invoke(null, new object[] { handle });
			}
		}
	}
}
