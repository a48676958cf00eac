/*
 * Declares one payload struct for each Steam callback the wrappers handle. Each has sequential
 * layout, so it can be marshaled to and from native memory. With no fields, Marshal.SizeOf reports
 * 1 byte for each, and that is the size SteamClient allocates when the tests deliver or complete
 * with one of these payloads. The tests find each struct by the name of its SteamCallbacks
 * wrapper, so renaming one here breaks that pairing. The ids noted below are the ones
 * WrapperIdTests expects each wrapper to register under.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
	// The payload of each Steam callback, one struct per wrapper in SteamCallbacks. The wrappers
	// copy it out of native memory and hand it to the game unread, so it declares no fields.

	[StructLayout(LayoutKind.Sequential)]
	public struct AppProofOfPurchaseKeyResponse_t
	{
	}

	/// <summary>
	/// Expected callback id 4604.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct BroadcastUploadStart_t
	{
	}

	/// <summary>
	/// Expected callback id 4605.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct BroadcastUploadStop_t
	{
	}

	/// <summary>
	/// Expected callback id 705.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CheckFileSignature_t
	{
	}

	/// <summary>
	/// Expected callback id 335.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ClanOfficerListResponse_t
	{
	}

	/// <summary>
	/// Expected callback id 3403.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CreateItemResult_t
	{
	}

	/// <summary>
	/// Expected callback id 1005.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct DlcInstalled_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct DownloadClanActivityCountsResult_t
	{
	}

	/// <summary>
	/// Expected callback id 3406.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct DownloadItemResult_t
	{
	}

	/// <summary>
	/// Expected callback id 154.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct EncryptedAppTicketResponse_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct FavoritesListChanged_t
	{
	}

	/// <summary>
	/// Expected callback id 1023.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct FileDetailsResult_t
	{
	}

	/// <summary>
	/// Expected callback id 336.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct FriendRichPresenceUpdate_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct FriendsEnumerateFollowingList_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct FriendsGetFollowerCount_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct FriendsIsFollowing_t
	{
	}

	/// <summary>
	/// Expected callback id 1701.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GCMessageAvailable_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GCMessageFailed_t
	{
	}

	/// <summary>
	/// Expected callback id 206.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GSClientAchievementStatus_t
	{
	}

	/// <summary>
	/// Expected callback id 201.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GSClientApprove_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GSClientDeny_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GSClientKick_t
	{
	}

	/// <summary>
	/// Expected callback id 207.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GSGameplayStats_t
	{
	}

	/// <summary>
	/// Expected callback id 115, the lowest in the table, so its CheckWrapper handle is 115
	/// &lt;&lt; 8 = 29440.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GSPolicyResponse_t
	{
	}

	/// <summary>
	/// Expected callback id 1801.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GSStatsStored_t
	{
	}

	/// <summary>
	/// Expected id 1108, the same id WrapperIdTests lists for UserStatsUnloaded_t and NativeMethods
	/// holds as ISteamUserStats_k_iCallback_UserStatsUnloaded, so the tests for both wrappers
	/// deliver under 1108.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GSStatsUnloaded_t
	{
	}

	/// <summary>
	/// Expected callback id 339.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GameConnectedChatJoin_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GameConnectedChatLeave_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GameConnectedClanChatMsg_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GameConnectedFriendChatMsg_t
	{
	}

	/// <summary>
	/// Expected callback id 337.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GameRichPresenceJoinRequested_t
	{
	}

	/// <summary>
	/// Expected callback id 164.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GameWebCallback_t
	{
	}

	/// <summary>
	/// Expected callback id 714.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GamepadTextInputDismissed_t
	{
	}

	/// <summary>
	/// Expected callback id 163.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GetAuthSessionTicketResponse_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GetUserItemVoteResult_t
	{
	}

	/// <summary>
	/// Expected id 4611, the value SteamworksCallbackID.GetVideoURLResult_t also holds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GetVideoURLResult_t
	{
	}

	/// <summary>
	/// Expected id 1110, also named in NativeMethods.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GlobalAchievementPercentagesReady_t
	{
	}

	/// <summary>
	/// Expected id 1112, also named in NativeMethods.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GlobalStatsReceived_t
	{
	}

	/// <summary>
	/// Expected callback id 4501.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_BrowserReady_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_CloseBrowser_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_FileOpenDialog_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_FinishedRequest_t
	{
	}

	/// <summary>
	/// Expected callback id 4526.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_HideToolTip_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_JSAlert_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_JSConfirm_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_LinkAtPosition_t
	{
	}

	/// <summary>
	/// Expected callback id 4502.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_NeedsPaint_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_NewWindow_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_SetCursor_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_ShowToolTip_t
	{
	}

	/// <summary>
	/// Expected callback id 4503.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_StartRequest_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_StatusText_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_URLChanged_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_UpdateToolTip_t
	{
	}

	/// <summary>
	/// Expected callback id 4512.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HTML_VerticalScroll_t
	{
	}

	/// <summary>
	/// Expected callback id 2101.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HTTPRequestCompleted_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct HTTPRequestDataReceived_t
	{
	}

	/// <summary>
	/// Expected callback id 2102.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HTTPRequestHeadersReceived_t
	{
	}

	/// <summary>
	/// Expected id 701, NativeMethods.ISteamUtils_k_iCallback_IPCountry. CallbackTests uses this
	/// payload to check that a throwing handler is reported and does not escape.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct IPCountry_t
	{
	}

	/// <summary>
	/// Expected callback id 3405.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ItemInstalled_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct JoinClanChatRoomCompletionResult_t
	{
	}

	/// <summary>
	/// Expected id 1111, also named in NativeMethods.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct LeaderboardUGCSet_t
	{
	}

	/// <summary>
	/// Expected callback id 125.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct LicensesUpdated_t
	{
	}

	/// <summary>
	/// Expected callback id 503.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct LobbyInvite_t
	{
	}

	/// <summary>
	/// Expected id 702. The example program and CallbackTests deliver it, and the wrong-size test
	/// adds one byte to its 1-byte size to get 2.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct LowBatteryPower_t
	{
	}

	/// <summary>
	/// Expected callback id 152.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MicroTxnAuthorizationResponse_t
	{
	}

	/// <summary>
	/// Expected callback id 4013.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MusicPlayerSelectsPlaylistEntry_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MusicPlayerSelectsQueueEntry_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MusicPlayerWantsLooped_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MusicPlayerWantsPlayNext_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MusicPlayerWantsPlayingRepeatStatus_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MusicPlayerWantsShuffled_t
	{
	}

	/// <summary>
	/// Expected callback id 4011.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MusicPlayerWantsVolume_t
	{
	}

	/// <summary>
	/// Expected callback id 1014.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NewLaunchQueryParameters_t
	{
	}

	/// <summary>
	/// Expected id 1107, NativeMethods.ISteamUserStats_k_iCallback_NumberOfCurrentPlayers.
	/// CallbackTests uses it for every call-result case.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct NumberOfCurrentPlayers_t
	{
	}

	/// <summary>
	/// Expected callback id 1202.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct P2PSessionRequest_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RegisterActivationCodeResponse_t
	{
	}

	/// <summary>
	/// Expected callback id 1305.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageAppSyncStatusCheck_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageDeletePublishedFileResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageDownloadUGCResult_t
	{
	}

	/// <summary>
	/// Expected callback id 1312.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageEnumerateUserPublishedFilesResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageEnumerateUserSubscribedFilesResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageEnumerateWorkshopFilesResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageFileReadAsyncComplete_t
	{
	}

	/// <summary>
	/// Expected callback id 1307.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageFileShareResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageGetPublishedFileDetailsResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageGetPublishedItemVoteDetailsResult_t
	{
	}

	/// <summary>
	/// Expected callback id 1309.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStoragePublishFileResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageSubscribePublishedFileResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageUnsubscribePublishedFileResult_t
	{
	}

	/// <summary>
	/// Expected callback id 1316.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RemoteStorageUpdatePublishedFileResult_t
	{
	}

	/// <summary>
	/// Expected callback id 2301.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ScreenshotReady_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct ScreenshotRequested_t
	{
	}

	/// <summary>
	/// Expected callback id 347.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SetPersonaNameResponse_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SetUserItemVoteResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct StartPlaytimeTrackingResult_t
	{
	}

	/// <summary>
	/// Expected callback id 703.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SteamAPICallCompleted_t
	{
	}

	/// <summary>
	/// Expected callback id 3901.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SteamAppInstalled_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SteamAppUninstalled_t
	{
	}

	/// <summary>
	/// Expected callback id 4702.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SteamInventoryDefinitionUpdate_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SteamInventoryEligiblePromoItemDefIDs_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SteamInventoryFullUpdate_t
	{
	}

	/// <summary>
	/// Expected callback id 4700.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SteamInventoryResultReady_t
	{
	}

	/// <summary>
	/// Expected id 704. CallbackTests uses it to check that the native registration lasts as long
	/// as any handler remains.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SteamShutdown_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SteamUGCQueryCompleted_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SteamUGCRequestUGCDetailsResult_t
	{
	}

	/// <summary>
	/// Expected callback id 3411.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct StopPlaytimeTrackingResult_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct StoreAuthURLResponse_t
	{
	}

	/// <summary>
	/// Expected callback id 3404.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SubmitItemUpdateResult_t
	{
	}

	/// <summary>
	/// Expected id 1109, also named in NativeMethods.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct UserAchievementIconFetched_t
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct UserFavoriteItemsListChanged_t
	{
	}

	/// <summary>
	/// Expected callback id 1101.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct UserStatsReceived_t
	{
	}

	/// <summary>
	/// Expected id 1108, shared with GSStatsUnloaded_t.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct UserStatsUnloaded_t
	{
	}

	/// <summary>
	/// Expected callback id 143.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ValidateAuthTicketResponse_t
	{
	}
}
