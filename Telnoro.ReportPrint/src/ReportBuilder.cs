using System;
using System.Collections;
using System.Data;
using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// Puts the sections of a ReportDocument together: the body container, the page header and
	/// footer (the footer at the page bottom), data tables with their columns, and page breaks.
	/// </summary>
	public class ReportBuilder
	{
		public Pen DefaultTablePen;
		public ReportSection CurrentSection;
		public ReportDataColumn CurrentColumn;
		public LayeredSections PageHeader = new LayeredSections(true, false);
		public LayeredSections PageFooter = new LayeredSections(true, false);
		private ReportDocument document;
		private LinearSections container;
		private Hashtable formats = new Hashtable();

		public ReportBuilder(ReportDocument document)
		{
			this.document = document;
			DefaultTablePen = document.ThinPen;
			PageFooter.VerticalAlignment = VerticalAlignment.Bottom;
			document.PageHeader = PageHeader;
			document.PageFooter = PageFooter;
		}

		public void StartContainer(LinearSections root)
		{
			container = root;
			document.Body = root;
		}

		/// <summary>
		/// Cells whose value has this type print as value.ToString(format).
		/// </summary>
		public void AddFormatExpression(Type type, string format)
		{
			formats[type] = format;
		}

		/// <summary>
		/// A text chosen by the page being printed: firstPage on page 1, then evenPages or
		/// oddPages; %p is replaced by the page number.
		/// </summary>
		public ReportSection GetRepeatable(string firstPage, string evenPages, string oddPages, TextStyle textStyle, HorizontalAlignment hAlign)
		{
			ReportSection section = new RepeatableText(new string[] {evenPages, oddPages, firstPage}, textStyle);
			section.HorizontalAlignment = hAlign;
			return section;
		}

		public void AddSection(ReportSection section)
		{
			container.AddSection(section);
			CurrentSection = section;
		}

		public ReportSectionData AddDataSection(DataView data, bool showHeader)
		{
			ReportSectionData section = new ReportSectionData(data, showHeader, DefaultTablePen, formats);
			AddSection(section);
			return section;
		}

		public ReportDataColumn AddColumn(string field, string headerText, float width, bool sizeToText, bool wrapText)
		{
			CurrentColumn = new ReportDataColumn();
			CurrentColumn.Field = field;
			CurrentColumn.HeaderText = headerText;
			CurrentColumn.Width = width;
			CurrentColumn.SizeToText = sizeToText;
			CurrentColumn.WrapText = wrapText;
			((ReportSectionData)CurrentSection).Columns.Add(CurrentColumn);
			return CurrentColumn;
		}

		public void AddPageBreak()
		{
			AddSection(new PageBreak());
		}

		private class RepeatableText : ReportSectionText
		{
			private string[] texts;

			public RepeatableText(string[] texts, TextStyle textStyle) : base("", textStyle)
			{
				this.texts = texts;
			}

			protected override string GetText(ReportDocument doc)
			{
				int page = doc.GetCurrentPage();
				return texts[page == 1 ? 2 : page % 2].Replace("%p", page.ToString());
			}
		}

		/// <summary>
		/// Ends the page the first time it prints; the next page goes on after it.
		/// </summary>
		private class PageBreak : ReportSection
		{
			private bool done = false;

			public override void Print(ReportDocument doc, Graphics g, Bounds bounds)
			{
				Size = SizeF.Empty;
				Continued = !done;
				done = true;
			}
		}
	}
}
