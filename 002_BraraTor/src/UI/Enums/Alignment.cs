namespace BraraTor.UI.Enums
{
	/// <summary>
	/// Represents the alignment of a view. Equivalent to the Xamarin.Forms.LayoutAlignment without the "unknown"
	/// </summary>
	public enum Alignment
	{
		/// <summary>
		/// There is no Fill member, unlike Xamarin.Forms.LayoutAlignment.
		/// </summary>
		Start,
		Center,
		End
	}
}
