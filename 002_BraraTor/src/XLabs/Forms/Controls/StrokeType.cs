namespace XLabs.Forms.Controls
{
	/// <summary>
	/// Indicates the type of Line on the graph.
	/// </summary>
	public enum StrokeType
	{
		/// <summary>
		/// Solid is listed first, so it is the zero default.
		/// </summary>
		Solid,
		Dotted,
		Dashed
	}
}
