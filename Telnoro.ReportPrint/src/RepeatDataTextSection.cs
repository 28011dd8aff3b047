using System.Data;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// A title whose %D is replaced by the value of TextField in the first row of DataSource.
	/// Without a field the title prints as it is.
	/// </summary>
	public class RepeatDataTextSection : ReportSectionText
	{
		public string TextTitle;
		public string TextField;
		public DataView DataSource;

		public RepeatDataTextSection(string title, string field, TextStyle textStyle) : base(title, textStyle)
		{
			TextTitle = title;
			TextField = field;
		}

		protected override string GetText(ReportDocument doc)
		{
			if (TextField == null || TextField.Length == 0 || DataSource == null || DataSource.Count == 0)
				return TextTitle;
			return TextTitle.Replace("%D", DataSource[0][TextField].ToString());
		}
	}
}
