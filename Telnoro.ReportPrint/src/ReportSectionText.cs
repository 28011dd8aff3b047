/*
 * Prints a text section. Measure sizes the text from GetText, wrapped to the bounds width, and
 * adds the style's top and bottom margins; Draw prints the text in the rectangle left inside those
 * margins. Subclasses override GetText to give a text chosen when printing.
 */
using System;
using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// A text, wrapped to the width it is given and aligned inside its area by the section's
	/// HorizontalAlignment.
	/// </summary>
	public class ReportSectionText : ReportSection
	{
		public TextStyle TextStyle;
		private string text;

		public ReportSectionText(string text, TextStyle textStyle)
		{
			this.text = text;
			this.TextStyle = textStyle;
		}

		protected virtual string GetText(ReportDocument doc)
		{
			return text;
		}

		protected override SizeF Measure(ReportDocument doc, Graphics g, Bounds bounds)
		{
			string str = GetText(doc);
			// A null or empty text measures as zero, so the section takes no room.
			if (str == null || str.Length == 0)
				return SizeF.Empty;
			SizeF size = TextStyle.MeasureString(doc, g, str, bounds.Width, new StringFormat());
			// The width is rounded up and one added: 120.3 becomes 122.
			return new SizeF((float)Math.Ceiling(size.Width) + 1, size.Height + TextStyle.MarginTop + TextStyle.MarginBottom);
		}

		protected override void Draw(ReportDocument doc, Graphics g, Bounds bounds)
		{
			StringFormat format = new StringFormat();
			// The cast maps Left, Center and Right (0, 1, 2) onto StringAlignment Near, Center and
			// Far.
			format.Alignment = (StringAlignment)HorizontalAlignment;
			RectangleF rect = new RectangleF(bounds.Position.X, bounds.Position.Y + TextStyle.MarginTop, bounds.Width, bounds.Height - TextStyle.MarginTop - TextStyle.MarginBottom);
			TextStyle.DrawString(doc, g, GetText(doc), rect, format);
		}
	}
}
