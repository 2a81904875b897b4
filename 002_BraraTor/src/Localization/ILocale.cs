namespace BraraTor.Localization
{
	public interface ILocale
	{
		/// <summary>
		/// The device language as a .NET culture name, for example "en-US".
		/// </summary>
		string GetCurrent();
	}
}
