using System.Collections;
using System.Drawing;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// Sections printed one under another, SkipAmount apart. A section that is Continued ends
	/// the page, and the next page goes on with it.
	/// </summary>
	public class LinearSections : ReportSection
	{
		public float SkipAmount = 0;
		private ArrayList sections = new ArrayList();
		private int current = 0;

		public void AddSection(ReportSection section)
		{
			sections.Add(section);
		}

		public override void Print(ReportDocument doc, Graphics g, Bounds bounds)
		{
			float top = bounds.Position.Y;
			Continued = false;
			for (; current < sections.Count; current++)
			{
				ReportSection section = (ReportSection)sections[current];
				section.Print(doc, g, bounds);
				bounds.Position.Y += section.Size.Height;
				if (section.Continued)
				{
					Continued = true;
					break;
				}
				bounds.Position.Y += SkipAmount;
			}
			Size = new SizeF(bounds.Width, bounds.Position.Y - top);
		}
	}
}
