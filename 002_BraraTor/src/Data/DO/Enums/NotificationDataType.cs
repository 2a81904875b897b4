namespace BraraTor.Data.DO.Enums
{
	/// <summary>
	/// What the Data of a local notification holds.
	/// </summary>
	public enum NotificationDataType
	{
		EMAIL_ATTACHMENT,
		AutoEntityDataSync,
		BackgroundFormSubmissionSuccess,
		BackgroundFormSubmissionFailure
	}
}
