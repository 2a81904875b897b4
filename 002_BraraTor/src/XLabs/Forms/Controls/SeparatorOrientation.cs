namespace XLabs.Forms.Controls
{
	/// <summary>
	/// Indicates the orientation of the Spacer control.
	/// </summary>
	public enum SeparatorOrientation
	{
		/// <summary>
		/// This gives the direction in which the separator is drawn.
		/// </summary>
		Vertical,
		Horizontal
	}
}
