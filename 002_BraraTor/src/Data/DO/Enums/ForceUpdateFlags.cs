namespace BraraTor.Data.DO.Enums
{
	/// <summary>
	/// What the server asks to update before the app may go on.
	/// </summary>
	public enum ForceUpdateFlags
	{
		None,
		LoginRequired,
		AppMetadataUpdateRequired,
		AppandLoginMetadataUpdateRequired
	}
}
