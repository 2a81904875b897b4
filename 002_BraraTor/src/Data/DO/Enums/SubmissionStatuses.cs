/*
 * Submission statuses; Ready is value zero, so it is the default.
 */
namespace BraraTor.Data.DO.Enums
{
	public enum SubmissionStatuses
	{
		Ready,
		Transmitting,
		Submitting,
		Error
	}
}
