using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// A part of a printed page. CalcSize measures what the section prints inside the bounds,
	/// margins included, into Size; Print places it there by its alignments and prints it.
	/// Continued tells that part of it is left for the next page.
	/// </summary>
	public abstract class ReportSection
	{
		public SizeF Size;
		public bool Continued;
		public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Left;
		public VerticalAlignment VerticalAlignment = VerticalAlignment.Top;
		public float MarginLeft = 0;
		public float MarginRight = 0;
		public float MarginTop = 0;
		public float MarginBottom = 0;
		public bool UseFullWidth = false;

		public float Margin
		{
			set
			{
				MarginLeft = value;
				MarginRight = value;
				MarginTop = value;
				MarginBottom = value;
			}
		}

		public virtual void CalcSize(ReportDocument doc, Graphics g, Bounds bounds)
		{
			SizeF content = Measure(doc, g, Inner(bounds));
			Size = new SizeF(UseFullWidth ? bounds.Width : content.Width + MarginLeft + MarginRight, content.Height + MarginTop + MarginBottom);
		}

		/// <summary>
		/// Prints the whole section, or, when it does not fit in the height left, nothing: then
		/// it is Continued and prints on the next page.
		/// </summary>
		public virtual void Print(ReportDocument doc, Graphics g, Bounds bounds)
		{
			CalcSize(doc, g, bounds);
			Continued = Size.Height > bounds.Height + 0.01f;
			if (Continued)
				Size = SizeF.Empty;
			else
				Draw(doc, g, Inner(bounds.GetBounds(Size, HorizontalAlignment, VerticalAlignment)));
		}

		protected virtual SizeF Measure(ReportDocument doc, Graphics g, Bounds bounds)
		{
			return SizeF.Empty;
		}

		protected virtual void Draw(ReportDocument doc, Graphics g, Bounds bounds)
		{
		}

		protected Bounds Inner(Bounds bounds)
		{
			return new Bounds(bounds.Position.X + MarginLeft, bounds.Position.Y + MarginTop, bounds.Limit.X - MarginRight, bounds.Limit.Y - MarginBottom);
		}
	}
}
