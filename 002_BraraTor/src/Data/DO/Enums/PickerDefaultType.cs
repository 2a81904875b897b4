namespace BraraTor.Data.DO.Enums
{
	/// <summary>
	/// The value a date or time picker starts with: none, the current time, or the one set in the
	/// control.
	/// </summary>
	public enum PickerDefaultType
	{
		None,
		Now,
		Explicit
	}
}
