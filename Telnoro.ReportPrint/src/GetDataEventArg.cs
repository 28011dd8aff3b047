namespace Telnoro.ReportPrint
{
	using System;
	using System.Data;

	public enum GetDataMode
	{
		/// <summary>
		/// The catalog: table "tname" (column tname) and table "cname" (columns cname, tname).
		/// </summary>
		Tables,
		/// <summary>
		/// The rows of the query in StrSQL.
		/// </summary>
		Data
	}

	/// <summary>
	/// What Wizard.OnGetData asks for; the handler puts its answer in Data.
	/// </summary>
	public class GetDataEventArg
	{
		private GetDataMode mode;
		private string strSQL;
		private DataSet data=null;

		public GetDataEventArg(GetDataMode mode,string StrSQL)
		{
			this.mode=mode;
			this.strSQL=StrSQL;
		}

		public GetDataMode Mode
		{
			get
			{
				return this.mode;
			}
		}

		public string StrSQL
		{
			get
			{
				return this.strSQL;
			}
		}

		public DataSet Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data=value;
			}
		}
	}
}
