namespace Steamworks
{
	/// <summary>
	/// Steam callback ids, for the wrappers that take theirs from here.
	/// </summary>
	public enum SteamworksCallbackID
	{
		GetVideoURLResult_t = 4611,
	}
}
