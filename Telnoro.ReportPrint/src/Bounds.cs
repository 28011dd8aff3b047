using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// The area a section may print in: Position is its top left corner and Limit its bottom
	/// right one. A struct, so a copy can be changed without touching the original.
	/// </summary>
	public struct Bounds
	{
		public PointF Position;
		public PointF Limit;

		public Bounds(float x, float y, float right, float bottom)
		{
			Position = new PointF(x, y);
			Limit = new PointF(right, bottom);
		}

		public float Width
		{
			get
			{
				return Limit.X - Position.X;
			}
		}

		public float Height
		{
			get
			{
				return Limit.Y - Position.Y;
			}
		}

		/// <summary>
		/// An area of the given size inside these bounds, placed by the two alignments.
		/// </summary>
		public Bounds GetBounds(SizeF size, HorizontalAlignment hAlign, VerticalAlignment vAlign)
		{
			float x = Position.X;
			float y = Position.Y;
			if (hAlign == HorizontalAlignment.Center)
				x += (Width - size.Width) / 2;
			else if (hAlign == HorizontalAlignment.Right)
				x = Limit.X - size.Width;
			if (vAlign == VerticalAlignment.Middle)
				y += (Height - size.Height) / 2;
			else if (vAlign == VerticalAlignment.Bottom)
				y = Limit.Y - size.Height;
			return new Bounds(x, y, x + size.Width, y + size.Height);
		}
	}
}
