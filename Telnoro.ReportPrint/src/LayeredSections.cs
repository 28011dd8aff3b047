using System.Collections;
using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// Sections printed over the same area, each placed by its own alignment, such as a left,
	/// a centred and a right text on one line. The area is as high as the highest of them, or
	/// as wide and high as the bounds when asked.
	/// </summary>
	public class LayeredSections : ReportSection
	{
		private ArrayList sections = new ArrayList();
		private bool useFullHeight;

		public LayeredSections(bool useFullWidth, bool useFullHeight)
		{
			UseFullWidth = useFullWidth;
			this.useFullHeight = useFullHeight;
		}

		public int SectionCount
		{
			get
			{
				return sections.Count;
			}
		}

		public void AddSection(ReportSection section)
		{
			sections.Add(section);
		}

		public ReportSection GetSection(int i)
		{
			return (ReportSection)sections[i];
		}

		protected override SizeF Measure(ReportDocument doc, Graphics g, Bounds bounds)
		{
			SizeF size = new SizeF(0, useFullHeight ? bounds.Height : 0);
			foreach (ReportSection section in sections)
			{
				section.CalcSize(doc, g, bounds);
				if (section.Size.Width > size.Width)
					size.Width = section.Size.Width;
				if (section.Size.Height > size.Height)
					size.Height = section.Size.Height;
			}
			return size;
		}

		protected override void Draw(ReportDocument doc, Graphics g, Bounds bounds)
		{
			foreach (ReportSection section in sections)
				section.Print(doc, g, bounds);
		}
	}
}
