namespace BraraTor.Data.DO.Enums
{
	/// <summary>
	/// What a pending submission carries. Form, File and Mixed are the same values under the
	/// names the sync code uses.
	/// </summary>
	public enum SubmissionType
	{
		NormalData,
		FileData,
		MixedData,
		Form = NormalData,
		File = FileData,
		Mixed = MixedData
	}
}
