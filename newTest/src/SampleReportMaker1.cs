/*
 * Builds a fixed in-memory sample data set for report printing. GetDataView fills a DataTable with
 * twenty-four hard-coded rows and returns its default view. The constructor and MakeDocument have
 * empty bodies, so GetDataView is the only member that does any work.
 */
using System;
using System.Data;
using Telnoro.ReportPrint;

namespace newTest
{
	/// <summary>
	/// Summary description for SampleReportMaker1.
	/// </summary>
	public class SampleReportMaker1
	{
		public SampleReportMaker1()
		{}



		/// <summary>
		/// The body is empty, so the passed ReportDocument is left as it is.
		/// </summary>
		public void MakeDocument(ReportDocument reportDocument)
		{}


		/// <summary>
		/// Builds a new table on every call, so callers never share rows or view settings.
		/// </summary>
		public static DataView GetDataView()
		{
			DataTable tb = new DataTable("People");
			// Type.GetType with a full name gives the same type as typeof, so the mixed forms
			// below all make ordinary typed columns.
			tb.Columns.Add("FirstName",System.Type.GetType("System.String"));
			tb.Columns.Add("LastName",typeof(string));
			tb.Columns.Add("Birthdate",typeof(DateTime));
			// The age column is Int32 and money is Decimal, so values for them are converted when
			// they are stored.
			tb.Columns.Add("age",System.Type.GetType("System.Int32"));
			tb.Columns.Add("money",System.Type.GetType("System.Decimal"));
			tb.Columns.Add("unit",System.Type.GetType("System.String"));
			// Each array lists values in column order: first name, last name, birthdate, age,
			// money, unit. Every row has age 12, money 12.1 and the same unit string.
			tb.Rows.Add(new Object[] {"Thedodore","Roosevelt", new DateTime(1858,11,27),12,12.1f,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Winstdon " ,"Churchill", new DateTime(1874,11,30) ,12,12.1f ,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Pablo", "Picasso", new DateTime(1881,10,25),12,12.1f ,"示例科技公司" });
			tb.Rows.Add(new Object[] {"Pablo"  , "Chaplin", new DateTime(1889,4,16),12,12.1f,"示例科技公司" } );
			tb.Rows.Add(new Object[] {"Steven" ,"Spielberg"  ,new DateTime(1946,12,18),12,12.1f,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Bart" ,"Simpson" ,new DateTime(1987,4,19),12,12.1f ,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Louis" ,"Armstrong"  ,new DateTime(1901,8,4),12,12.1f,"示例科技公司" } );
			tb.Rows.Add(new Object[] {"Igor" ,"Stravinski"  ,new DateTime(1882,6,17),12,12.1f,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Bill","Gates",new DateTime(1955,10,28),12,12.1f ,"示例科技公司"} );

			// The table has no primary key, so rows that repeat earlier ones are accepted as
			// separate rows.
			tb.Rows.Add(new Object[] {"Albert","Einstein", new DateTime(1879,3,14),12,12.1f,"示例科技公司" } );
			tb.Rows.Add(new Object[] {"Marilyn", "Monroe", new DateTime(1927,6,1),12,12.1f,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Mother" ,"Teresa"  ,new DateTime(1910,8,27),12,12.1f,"示例科技公司"} );
			tb.Rows.Add(new Object[] {"Theodore","Roosevelt", new DateTime(1858,11,27) ,12,12.1f,"示例科技公司"} );
			tb.Rows.Add(new Object[] {"Winston " ,"Churchill", new DateTime(1874,11,30) ,12,12.1f,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Pablo", "Picasso", new DateTime(1881,10,25),12,12.1f,"示例科技公司" } );
			tb.Rows.Add(new Object[] {"Pablo"  , "Chaplin", new DateTime(1889,4,16),12,12.1f,"示例科技公司" });
			tb.Rows.Add(new Object[] {"Steve" ,"Spielberg"  ,new DateTime(1946,12,18),12,12.1f,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Bart" , "Simpson" ,new DateTime(1987,4,19),12,12.1f ,"示例科技公司"} );
			tb.Rows.Add(new Object[] {"Louis" ,"Armstrong"  ,new DateTime(1901,8,4),12,12.1f,"示例科技公司" } );
			tb.Rows.Add(new Object[] {"Igor" ,"Stravinski"  ,new DateTime(1882,6,17) ,12,12.1f ,"示例科技公司"} );
			tb.Rows.Add(new Object[] {"Bill","Gates",new DateTime(1955,10,28),12,12.1f ,"示例科技公司"} );
			tb.Rows.Add(new Object[] {"Albert","Einstein", new DateTime(1879,3,14),12,12.1f,"示例科技公司" } );
			tb.Rows.Add(new Object[] {"Marilyn", "Monroe", new DateTime(1927,6,1),12,12.1f,"示例科技公司"});
			tb.Rows.Add(new Object[] {"Mother" ,"Teresa"  ,new DateTime(1910,8,27),12,12.1f,"示例科技公司"} );
			

			// DefaultView starts with no sort or filter and lists rows in the order they were
			// added. A caller can set its Sort or RowFilter without changing the table.
			return tb.DefaultView;
		}
	}

}
