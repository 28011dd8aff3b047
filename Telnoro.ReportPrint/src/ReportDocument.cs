using System.Drawing;
using System.Drawing.Printing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// A PrintDocument made of sections: a page header, a page footer and the body, which runs
	/// on over as many pages as it needs.
	/// </summary>
	public class ReportDocument : PrintDocument
	{
		public ReportSection PageHeader;
		public ReportSection PageFooter;
		public ReportSection Body;
		public float PageHeaderMaxHeight = 0;
		public float PageFooterMaxHeight = 0;
		public bool ResetAfterPrint = false;
		public Pen ThinPen = new Pen(Color.Black, 1);
		public Pen NormalPen = new Pen(Color.Black, 2);

		public virtual int GetCurrentPage()
		{
			return 0;
		}

		/// <summary>
		/// Prints the body inside the page margins; true while pages remain.
		/// </summary>
		protected virtual bool PrintAPage(PrintPageEventArgs e, bool sizeOnly)
		{
			e.HasMorePages = false;
			if (Body != null)
			{
				Body.Print(this, e.Graphics, new Bounds(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Right, e.MarginBounds.Bottom));
				e.HasMorePages = Body.Continued;
			}
			return e.HasMorePages;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			PrintAPage(e, false);
		}
	}
}
