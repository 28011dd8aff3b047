/*
 * Draws a straight line as a section: as thick as the pen and as long as the width or height of
 * its bounds.
 */
using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// A line across the width (Horizontal) or down the height (Vertical) of its bounds.
	/// </summary>
	public class SectionLine : ReportSection
	{
		private Direction direction;
		private Pen pen;

		public SectionLine(Direction direction, Pen pen)
		{
			this.direction = direction;
			this.pen = pen;
		}

		protected override SizeF Measure(ReportDocument doc, Graphics g, Bounds bounds)
		{
			if (direction == Direction.Horizontal)
				return new SizeF(bounds.Width, pen.Width);
			return new SizeF(pen.Width, bounds.Height);
		}

		protected override void Draw(ReportDocument doc, Graphics g, Bounds bounds)
		{
			// A pen is centred on its path, so the line is drawn half a pen width in; a 2-unit pen
			// goes 1 unit in and fills its measured strip.
			float half = pen.Width / 2;
			if (direction == Direction.Horizontal)
				g.DrawLine(pen, bounds.Position.X, bounds.Position.Y + half, bounds.Limit.X, bounds.Position.Y + half);
			else
				g.DrawLine(pen, bounds.Position.X + half, bounds.Position.Y, bounds.Position.X + half, bounds.Limit.Y);
		}
	}
}
