using System;
using System.Collections;
using System.Data;
using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// A column of a data table. A column sized to its texts is as wide as its widest text,
	/// unless FixedWidth keeps the given Width; wrapped texts run onto more lines in the cell,
	/// others are cut at its edge.
	/// </summary>
	public class ReportDataColumn
	{
		public string Field;
		public string HeaderText;
		public float Width;
		public bool SizeToText;
		public bool WrapText;
		public bool FixedWidth = false;
		public TextStyle DetailRowTextStyle = TextStyle.TableRow;
		public TextStyle HeaderTextStyle = TextStyle.TableHeader;
	}

	/// <summary>
	/// The rows of a DataView as a bordered table, with a header row when asked, repeated on
	/// each page. Rows that do not fit go on the next page. A ShowGroupHeader band (group
	/// heading, subtotal, total) draws no top line where a table edge already stands.
	/// </summary>
	public class ReportSectionData : ReportSection
	{
		private const float Padding = 3;
		public bool ShowGroupHeader = false;
		public Pen OuterPens = null;
		internal ArrayList Columns = new ArrayList();
		private DataView data;
		private bool showHeader;
		private Pen pen;
		private Hashtable formats;
		private int row = 0;
		private float[] widths;
		private float headerHeight;
		private ArrayList heights = new ArrayList();

		internal ReportSectionData(DataView data, bool showHeader, Pen pen, Hashtable formats)
		{
			this.data = data;
			this.showHeader = showHeader;
			this.pen = pen;
			this.formats = formats;
		}

		private string GetText(int i, ReportDataColumn column)
		{
			if (i < 0)
				return column.HeaderText;
			object value = data[i][column.Field];
			string format = (string)formats[value.GetType()];
			if (format != null && value is IFormattable)
				return ((IFormattable)value).ToString(format, null);
			return value.ToString();
		}

		private TextStyle GetStyle(int i, ReportDataColumn column)
		{
			return i < 0 ? column.HeaderTextStyle : column.DetailRowTextStyle;
		}

		private float RowHeight(ReportDocument doc, Graphics g, int i)
		{
			float height = 0;
			for (int j = 0; j < Columns.Count; j++)
			{
				ReportDataColumn column = (ReportDataColumn)Columns[j];
				StringFormat format = new StringFormat(column.WrapText ? 0 : StringFormatFlags.NoWrap);
				SizeF size = GetStyle(i, column).MeasureString(doc, g, GetText(i, column), widths[j] - 2 * Padding, format);
				height = Math.Max(height, size.Height + 2 * Padding);
			}
			return height;
		}

		/// <summary>
		/// Works out the column widths and the rows, from the first one not yet printed, that
		/// fit in the height of the bounds (header row included).
		/// </summary>
		public override void CalcSize(ReportDocument doc, Graphics g, Bounds bounds)
		{
			widths = new float[Columns.Count];
			float width = 0;
			for (int j = 0; j < Columns.Count; j++)
			{
				ReportDataColumn column = (ReportDataColumn)Columns[j];
				widths[j] = column.Width;
				for (int i = -1; column.SizeToText && !column.FixedWidth && i < data.Count; i++)
					widths[j] = Math.Max(widths[j], GetStyle(i, column).MeasureString(doc, g, GetText(i, column), 0, new StringFormat()).Width + 2 * Padding);
				width += widths[j];
			}
			heights.Clear();
			headerHeight = showHeader ? RowHeight(doc, g, -1) : 0;
			float height = headerHeight;
			float room = Inner(bounds).Height;
			for (int i = row; i < data.Count; i++)
			{
				float rowHeight = RowHeight(doc, g, i);
				if (height + rowHeight > room)
					break;
				heights.Add(rowHeight);
				height += rowHeight;
			}
			if (heights.Count == 0 && row < data.Count)
				height = 0;
			Size = new SizeF(width + MarginLeft + MarginRight, height == 0 ? 0 : height + MarginTop + MarginBottom);
		}

		public override void Print(ReportDocument doc, Graphics g, Bounds bounds)
		{
			CalcSize(doc, g, bounds);
			if (Size.Height > 0)
			{
				bounds = Inner(bounds.GetBounds(Size, HorizontalAlignment, VerticalAlignment));
				float y = bounds.Position.Y;
				if (showHeader)
					y = DrawRow(doc, g, -1, bounds, y, headerHeight);
				for (int i = 0; i < heights.Count; i++)
					y = DrawRow(doc, g, row + i, bounds, y, (float)heights[i]);
				row += heights.Count;
				Pen outer = OuterPens == null ? pen : OuterPens;
				if (!ShowGroupHeader || !StaticVars.HasTopBorder(doc.GetCurrentPage(), bounds.Position.Y))
					g.DrawLine(outer, bounds.Position.X, bounds.Position.Y, bounds.Limit.X, bounds.Position.Y);
				g.DrawLine(outer, bounds.Position.X, y, bounds.Limit.X, y);
				g.DrawLine(outer, bounds.Position.X, bounds.Position.Y, bounds.Position.X, y);
				g.DrawLine(outer, bounds.Limit.X, bounds.Position.Y, bounds.Limit.X, y);
				StaticVars.SetTopBorder(doc.GetCurrentPage(), y);
			}
			Continued = row < data.Count;
		}

		/// <summary>
		/// Prints one row (i = -1: the header row) with the lines between its cells and the
		/// line under it; returns the top of the next row.
		/// </summary>
		private float DrawRow(ReportDocument doc, Graphics g, int i, Bounds bounds, float y, float height)
		{
			float x = bounds.Position.X;
			for (int j = 0; j < Columns.Count; j++)
			{
				ReportDataColumn column = (ReportDataColumn)Columns[j];
				TextStyle style = GetStyle(i, column);
				StringFormat format = new StringFormat(column.WrapText ? 0 : StringFormatFlags.NoWrap);
				format.Alignment = style.StringAlignment;
				style.DrawString(doc, g, GetText(i, column), new RectangleF(x + Padding, y + Padding, widths[j] - 2 * Padding, height - 2 * Padding), format);
				x += widths[j];
				if (j < Columns.Count - 1)
					g.DrawLine(pen, x, y, x, y + height);
			}
			g.DrawLine(pen, bounds.Position.X, y + height, bounds.Limit.X, y + height);
			return y + height;
		}
	}
}
