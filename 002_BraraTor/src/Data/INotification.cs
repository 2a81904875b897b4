namespace BraraTor.Data
{
	public interface INotification
	{
		/// <summary>
		/// Shows a local notification; false when it could not be raised.
		/// </summary>
		bool RaiseNotification(string ID, string title, string message, string data, string dataType, int batchNumber = 0);
	}
}
