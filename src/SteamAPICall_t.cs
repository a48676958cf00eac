namespace Steamworks
{
	/// <summary>
	/// Handle of an asynchronous Steam API call, completed later by a call result.
	/// </summary>
	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
	}
}
