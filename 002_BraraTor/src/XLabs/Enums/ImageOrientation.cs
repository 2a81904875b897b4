namespace XLabs.Enums
{
	/// <summary>
	/// Image orientation used in ImageButton
	/// </summary>
	public enum ImageOrientation
	{
		/// <summary>
		/// Values map to positions of the image relative to the text.
		/// </summary>
		ImageToLeft,
		ImageOnTop,
		ImageToRight,
		ImageOnBottom,
		ImageCentered
	}
}
