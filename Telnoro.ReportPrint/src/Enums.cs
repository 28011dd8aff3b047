namespace Telnoro.ReportPrint
{
	/// <summary>
	/// Where a section stands across the width of its bounds.
	/// </summary>
	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right
	}

	/// <summary>
	/// Where a section stands down the height of its bounds.
	/// </summary>
	public enum VerticalAlignment
	{
		Top,
		Middle,
		Bottom
	}

	public enum Direction
	{
		Horizontal,
		Vertical
	}

	/// <summary>
	/// The sort order of a group.
	/// </summary>
	public enum Sorts
	{
		Asc,
		Desc
	}
}
