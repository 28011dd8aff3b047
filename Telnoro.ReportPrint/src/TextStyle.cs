using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// How a text prints: font size and weight, brush, its alignment inside a table cell, and
	/// the space kept above and below it. The static styles are shared; copy one to change it
	/// for a single use.
	/// </summary>
	public class TextStyle
	{
		public static TextStyle Normal = new TextStyle(10, false, StringAlignment.Near);
		public static TextStyle Heading1 = new TextStyle(16, true, StringAlignment.Center);
		public static TextStyle TableHeader = new TextStyle(10, true, StringAlignment.Center);
		public static TextStyle TableRow = new TextStyle(10, false, StringAlignment.Near);
		public static TextStyle PageHeader = new TextStyle(8, false, StringAlignment.Near);
		public static TextStyle PageFooter = new TextStyle(8, false, StringAlignment.Near);

		public bool Bold;
		public float Size;
		public Brush Brush = Brushes.Black;
		public StringAlignment StringAlignment;
		public float MarginTop = 0;
		public float MarginBottom = 0;
		private Font font;

		private TextStyle(float size, bool bold, StringAlignment alignment)
		{
			Size = size;
			Bold = bold;
			StringAlignment = alignment;
		}

		public TextStyle(TextStyle style)
		{
			Bold = style.Bold;
			Size = style.Size;
			Brush = style.Brush;
			StringAlignment = style.StringAlignment;
			MarginTop = style.MarginTop;
			MarginBottom = style.MarginBottom;
		}

		internal SizeF MeasureString(ReportDocument doc, Graphics g, string text, float width, StringFormat format)
		{
			float scale = BeginText(doc, g);
			SizeF size = g.MeasureString(text, GetFont(scale), (int)(width * scale), format);
			g.PageUnit = GraphicsUnit.Display;
			return new SizeF(size.Width / scale, size.Height / scale);
		}

		internal void DrawString(ReportDocument doc, Graphics g, string text, RectangleF rect, StringFormat format)
		{
			float scale = BeginText(doc, g);
			g.DrawString(text, GetFont(scale), Brush, new RectangleF(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale), format);
			g.PageUnit = GraphicsUnit.Display;
		}

		/// <summary>
		/// Mono's printer graphics take the numbers of a text's place and font size as points,
		/// not as the printer's 1/100 inch: when printing, text is measured and drawn in points,
		/// 0.72 of those units. Returns that scale (1 in a preview).
		/// </summary>
		private float BeginText(ReportDocument doc, Graphics g)
		{
			if (doc.PrintController.IsPreview)
				return 1;
			g.PageUnit = GraphicsUnit.Point;
			return 0.72f;
		}

		private Font GetFont(float scale)
		{
			if (font == null || font.Bold != Bold || font.Size != Size * scale)
				font = new Font(FontFamily.GenericSansSerif, Size * scale, Bold ? FontStyle.Bold : FontStyle.Regular);
			return font;
		}
	}
}
