/*
 * Kinds of sync; Error is value zero, so it is the default.
 */
namespace BraraTor.Data.DO.Enums
{
	public enum SyncType
	{
		Error,
		Download,
		Upload
	}
}
