/*
 * Builds and prints a table report from a DataView on top of ReportDocument. Callers configure it
 * through the Add methods, which check field names against the source table and store plain
 * ArrayList records for columns, groups, table titles and tailors, page header and footer texts,
 * and format strings. Nothing is laid out then: OnBeginPrint calls MakeDocument, which rebuilds
 * all sections through a ReportBuilder, sizing columns from the current page settings, splitting
 * the sorted source into one view per group with MakeGroup and adding total rows from GetTotal
 * with widths from GetTotalWidth. Each OnPrintPage then counts the page and lets PrintAPage draw
 * header, footer and body until the body has nothing left. Calculated columns and grouping change
 * the caller's source: the first adds a column to its table, the second sets its Sort.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

#endregion

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// A standard implementation for a report.  Handles connection
	/// to a datasource and the reading of data.
	/// </summary>
	public class Report : ReportDocument
	{
        public int TotalPages
        {
            get
            {
                return this.totalPages;
            }
        }

        /// <summary>
        /// The same view that was passed to the constructor. MakeGroup sets its Sort and calculated
        /// columns add columns to its table, so callers see both changes.
        /// </summary>
        public DataView DataSource
        {
            get
            {
                return this.mDataSource;
            }
        }

        /// <summary>
        /// Takes effect only together with SeparateGroup; then every group but the last is followed
        /// by a page break.
        /// </summary>
        public bool SeparateStartNewPage
        {
            get
            {
                return this.mSeparateStartNewPage;
            }
            set
            {
                this.mSeparateStartNewPage = value;
            }
        }

        /// <summary>
        /// With grouping, true repeats the report header, table titles and tailors for each group,
        /// and false shows them once. Each group gets its own total row either way, but the grand
        /// total is added only when this is false, so setting it also drops the grand total of a
        /// report without groups.
        /// </summary>
        public bool SeparateGroup
        {
            get
            {
                return this.mSeparateGroup;
            }
            set
            {
                this.mSeparateGroup = value;
            }
        }

        /// <summary>
        /// When true, each group starts with a one-cell row across the printable width holding the
        /// group field values of its first row joined by "-".
        /// </summary>
        public bool ShowGroupHeader
        {
            get
            {
                return this.mShowGroupHeader;
            }
            set
            {
                this.mShowGroupHeader = value;
            }
        }

        /// <summary>
        /// Printed centered above the table, followed by two line breaks.
        /// </summary>
        public string ReportHeader
        {
            get
            {
                return this.mReportHeader;
            }
            set
            {
                this.mReportHeader = value;
            }
        }

        /// <summary>
        /// Label put in the leading cell of each group's total row; that cell exists only when the
        /// first report column is not a total column.
        /// </summary>
        public string LittleTotalTitle
        {
            get
            {
                return this.mLittleTotalTitle;
            }
            set
            {
                this.mLittleTotalTitle = value;
            }
        }

        /// <summary>
        /// Label of the grand total row, under the same rule as LittleTotalTitle.
        /// </summary>
        public string TotalTitle
        {
            get
            {
                return this.mTotalTitle;
            }
            set
            {
                this.mTotalTitle = value;
            }
        }

        /// <summary>
        /// Read when a column is added by an overload that takes no row style, so assigning a
        /// different style later leaves columns already added unchanged.
        /// </summary>
        public TextStyle TableRowTextStyle
        {
            get
            {
                return this.mTableRowTextStyle;
            }
            set
            {
                this.mTableRowTextStyle = value;
            }
        }

        /// <summary>
        /// Read by the AddReportColumn overloads that take no header style, at the time of the
        /// call.
        /// </summary>
        public TextStyle TableHeaderTextStyle
        {
            get
            {
                return this.mTableHeaderTextStyle;
            }
            set
            {
                this.mTableHeaderTextStyle = value;
            }
        }

        /// <summary>
        /// Row style of the group header cell described under ShowGroupHeader.
        /// </summary>
        public TextStyle GroupHeaderTextStyle
        {
            get
            {
                return this.mGroupHeaderTextStyle;
            }
            set
            {
                this.mGroupHeaderTextStyle = value;
            }
        }

        public TextStyle ReportHeaderTextStyle
        {
            get
            {
                return this.mReportHeaderTextStyle;
            }
            set
            {
                this.mReportHeaderTextStyle = value;
            }
        }

        /// <summary>
        /// Used for total-row cells that match no report column, such as the label cell; cells
        /// under a report column use that column's row style.
        /// </summary>
        public TextStyle TotalTextStyle
        {
            get
            {
                return this.mTotalTextStyle;
            }
            set
            {
                this.mTotalTextStyle = value;
            }
        }

        /// <summary>
        /// Has no setter; it returns the style MakeDocument uses for every page header text.
        /// </summary>
        public TextStyle PageHeaderTextStyle
        {
            get
            {
                return TextStyle.PageHeader;
            }
        }

        /// <summary>
        /// MakeDocument reads these settings at each print to work out the printable width, so they
        /// must be set before printing.
        /// </summary>
        public PageSettings PageSetting
        {
            get
            {
                return this.DefaultPageSettings;
            }
            set
            {
                this.DefaultPageSettings = value;
            }
        }

        /// <summary>
        /// Has no setter; it returns the style MakeDocument uses for every page footer text.
        /// </summary>
        public TextStyle PageFooterTextStyle
        {
            get
            {
                return TextStyle.PageFooter;
            }
        }

        /// <summary>
        /// Adds one line of three parts, left, center and right, printed above the table. Each part
        /// pairs a title with a field; its DataSource is only filled in by MakeDocument, with the
        /// whole source or with each group's view.
        /// </summary>
        public bool AddTableTitle(string LeftTitle, string LeftFieldName, string CenterTitle, string CenterFieldName, string RightTitle, string RightFieldName)
        {
            int validFields = 0;
            {
                // 添加表头的同时检查表头中域是否存在
                for (int i = 0; i < mDataSource.Table.Columns.Count; i++)
                {
                    // Counts each of the three fields that names a source column, so one column
                    // may fill two places; each empty field name then adds one, and the total must
                    // come to 3.
                    if (mDataSource.Table.Columns[i].ColumnName.Equals(LeftFieldName))
                        validFields++;
                    if (mDataSource.Table.Columns[i].ColumnName.Equals(CenterFieldName))
                        validFields++;
                    if (mDataSource.Table.Columns[i].ColumnName.Equals(RightFieldName))
                        validFields++;
                }
                if (LeftFieldName.Equals(""))
                    validFields += 1;
                if (CenterFieldName.Equals(""))
                    validFields += 1;
                if (RightFieldName.Equals(""))
                    validFields += 1;
                // Example: Left "Name", Center "" and Right "Name" with a Name column give 1 + 1 +
                // 1 = 3 and pass; a misspelt name leaves 2 and throws.
                if (validFields != 3)
                    throw new Exception("在数据源中没有指定名称的列！", new Exception());
            }
            LayeredSections title = new LayeredSections(true, false);
            if (mTableTitle == null)
                mTableTitle = new ArrayList();
            ReportSectionText text1 = new RepeatDataTextSection(LeftTitle, LeftFieldName, TextStyle.Normal);
            text1.HorizontalAlignment = HorizontalAlignment.Left;
            // Title parts get a bottom margin of 2 to keep them off what follows; tailor parts get
            // a top margin instead.
            text1.Margin = 0;
            text1.MarginBottom = 2;
            title.AddSection(text1);
            ReportSectionText text2 = new RepeatDataTextSection(CenterTitle, CenterFieldName, TextStyle.Normal);
            text2.HorizontalAlignment = HorizontalAlignment.Center;
            text2.Margin = 0;
            text2.MarginBottom = 2;
            title.AddSection(text2);
            ReportSectionText text3 = new RepeatDataTextSection(RightTitle, RightFieldName, TextStyle.Normal);
            text3.HorizontalAlignment = HorizontalAlignment.Right;
            title.AddSection(text3);
            text3.Margin = 0;
            text3.MarginBottom = 2;
            // Each call adds another line; lines print in the order of the calls.
            mTableTitle.Add(title);

            return true;
        }

        /// <summary>
        /// Works like AddTableTitle, with the same field check and exception, for lines printed
        /// below the table.
        /// </summary>
        public bool AddTableTailor(string LeftTitle, string LeftFieldName, string CenterTitle, string CenterFieldName, string RightTitle, string RightFieldName)
        {
            int validFields = 0;
            {
                // 添加表头的同时检查表尾中域是否存在
                for (int i = 0; i < mDataSource.Table.Columns.Count; i++)
                {
                    if (mDataSource.Table.Columns[i].ColumnName.Equals(LeftFieldName))
                        validFields++;
                    if (mDataSource.Table.Columns[i].ColumnName.Equals(CenterFieldName))
                        validFields++;
                    if (mDataSource.Table.Columns[i].ColumnName.Equals(RightFieldName))
                        validFields++;
                }
                if (LeftFieldName.Equals(""))
                    validFields += 1;
                if (CenterFieldName.Equals(""))
                    validFields += 1;
                if (RightFieldName.Equals(""))
                    validFields += 1;
                if (validFields != 3)
                    throw new Exception("在数据源中没有指定名称的列！", new Exception());
            }
            LayeredSections tailor = new LayeredSections(true, false);
            if (mTableTailor == null)
                mTableTailor = new ArrayList();
            ReportSectionText text1 = new RepeatDataTextSection(LeftTitle, LeftFieldName, TextStyle.Normal);
            text1.HorizontalAlignment = HorizontalAlignment.Left;
            text1.Margin = 0;
            text1.MarginTop = 2;
            tailor.AddSection(text1);
            ReportSectionText text2 = new RepeatDataTextSection(CenterTitle, CenterFieldName, TextStyle.Normal);
            text2.HorizontalAlignment = HorizontalAlignment.Center;
            text2.Margin = 0;
            text2.MarginTop = 2;
            tailor.AddSection(text2);
            ReportSectionText text3 = new RepeatDataTextSection(RightTitle, RightFieldName, TextStyle.Normal);
            text3.HorizontalAlignment = HorizontalAlignment.Right;
            text3.Margin = 0;
            text3.MarginTop = 2;
            tailor.AddSection(text3);
            mTableTailor.Add(tailor);

            return true;
        }

        /// <summary>
        /// Adds a column record in the order field, header, width, must-total, row style, header
        /// style, calculated, width as given (each print works the width out again from it). Index
        /// 0 is later used as the column name when looking up styles and totals. Returns true only
        /// when FieldName names an existing column, so a calculated column gives false.
        /// </summary>
        public bool AddReportColumn(string FieldName, string HeaderText, float width, bool mustTotal, TextStyle RowTextStyle, TextStyle HeaderTextStyle, bool isCaculate)
        {
            bool found = false;
            // A missing source is rejected here, before any column is looked at.
            if (DataSource == null)
                throw new Exception("没有指定数据源，请首先指定数据源！", new Exception());
            for (int m = 0; m < mDataSource.Table.Columns.Count; m++)
            {
                if (mDataSource.Table.Columns[m].ColumnName.Equals(FieldName))
                {
                    // Totals need a numeric column: the test lets through only value types whose
                    // type code is Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double or
                    // Decimal, enums counting by their underlying type; Byte and SByte are refused
                    // as well.
                    if (mustTotal)
                    {
                        Type tp = mDataSource.Table.Columns[m].DataType;
                        if (!tp.IsValueType || (System.Type.GetTypeCode(tp) == TypeCode.Boolean) || (System.Type.GetTypeCode(tp) == TypeCode.Byte) || (System.Type.GetTypeCode(tp) == TypeCode.Char) || (System.Type.GetTypeCode(tp) == TypeCode.DateTime) || (System.Type.GetTypeCode(tp) == TypeCode.DBNull) || (System.Type.GetTypeCode(tp) == TypeCode.Empty) || (System.Type.GetTypeCode(tp) == TypeCode.Object) || (System.Type.GetTypeCode(tp) == TypeCode.String) || (System.Type.GetTypeCode(tp) == TypeCode.SByte))
                            throw new Exception("指定的列不是数值类型，无法进行合计", new Exception());
                    }
                    found = true;
                    break;
                }
            }
            // A calculated column may name no source column, since its FieldName is an expression
            // rather than a column name.
            if (!found && !isCaculate)
                throw new Exception("指定的数据源中没有包含需要的数据！", new Exception());

            {
                string columnName = HeaderText;
                // For a calculated column FieldName is an expression over column names, and each
                // row's result goes into a new Double column named after HeaderText.
                if (isCaculate)
                {
                    // If a report or source column with this header already exists, a random number
                    // from 1 to 99999 is appended to keep the new column name apart.
                    if (GetReportColumn(columnName).Count > 0 || mDataSource.Table.Columns.Contains(columnName))
                    {
                        Random r = new Random(DateTime.Now.Millisecond);
                        columnName = HeaderText + r.Next(1, 100000).ToString();
                    }
                    // The column is added to the source table itself, so it is also copied into
                    // every group view and stays there after printing.
                    DataTable dt = mDataSource.Table;
                    dt.Columns.Add(columnName, typeof(System.Double));
                    foreach (DataRow dtrow in dt.Rows)
                    {
                        // Example: columns Price and Qty holding 2.5 and 4 turn "Price*Qty" into
                        // "2.5*4" before Caculate evaluates it.
                        string express = FieldName;
                        // Column names are replaced in table order, each only where it stands as a
                        // whole name, not as a part of another name.
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // Regex.Escape makes names holding characters such as "." or "(" match
                            // literally.
                            express = Regex.Replace(express, @"(?<!\w)" + Regex.Escape(dt.Columns[j].ColumnName) + @"(?!\w)", dtrow[j].ToString());
                        }
                        Caculate caculate = new Caculate(express.Trim());
                        dtrow[columnName] = caculate.MakeCaculate();
                    }
                }
                // The record layout must stay in step with the indexes read in MakeDocument,
                // GetTotal, GetTotalWidth and GetReportColumn.
                ArrayList temparray = new ArrayList();
                if (isCaculate)
                    temparray.Add(columnName);
                else
                    temparray.Add(FieldName);
                temparray.Add(HeaderText);
                temparray.Add(width);
                temparray.Add(mustTotal);
                temparray.Add(RowTextStyle);
                temparray.Add(HeaderTextStyle);
                temparray.Add(isCaculate);
                temparray.Add(width);
                mReportColumn.Add(temparray);
                return found;
            }
        }

        /// <summary>
        /// The shorter overloads fill in totals off, not calculated, and the current table default
        /// styles for whatever they leave out.
        /// </summary>
        public bool AddReportColumn(string FieldName, string HeaderText, float width, bool mustTotal, TextStyle RowTextStyle, TextStyle HeaderTextStyle)
        {
            return AddReportColumn(FieldName, HeaderText, width, mustTotal, RowTextStyle, HeaderTextStyle, false);
        }

        public bool AddReportColumn(string FieldName, string HeaderText, float width, bool mustTotal, TextStyle RowTextStyle)
        {
            return AddReportColumn(FieldName, HeaderText, width, mustTotal, RowTextStyle, this.mTableHeaderTextStyle, false);
        }

        public bool AddReportColumn(string FieldName, string HeaderText, float width, bool mustTotal)
        {
            return AddReportColumn(FieldName, HeaderText, width, mustTotal, this.mTableRowTextStyle, this.mTableHeaderTextStyle, false);
        }

        public bool AddReportColumn(string FieldName, string HeaderText, float width, bool mustTotal, bool isCaculate)
        {
            return AddReportColumn(FieldName, HeaderText, width, mustTotal, this.mTableRowTextStyle, this.mTableHeaderTextStyle, isCaculate);
        }

        public bool AddReportColumn(string FieldName, string HeaderText, float width)
        {
            return AddReportColumn(FieldName, HeaderText, width, false, this.mTableRowTextStyle, this.mTableHeaderTextStyle, false);
        }

        /// <summary>
        /// Width 0 makes the column take an automatic share of the printable width.
        /// </summary>
        public bool AddReportColumn(string FieldName, string HeaderText)
        {
            return AddReportColumn(FieldName, HeaderText, 0f, false, this.mTableRowTextStyle, this.mTableHeaderTextStyle, false);
        }

        /// <summary>
        /// Keyed by column data type, so a second call for the same type replaces the format; all
        /// pairs are handed to the builder on each print.
        /// </summary>
        public void AddFormatExpress(Type type, string FormatExpress)
        {
            mFormatExpress[type] = FormatExpress;
        }

        public void RemoveFormatExpress(Type type)
        {
            if (mFormatExpress.Contains(type))
                mFormatExpress.Remove(type);
        }

        /// <summary>
        /// Also removes the four defaults set by the constructor.
        /// </summary>
        public void ClearFormatExpress()
        {
            mFormatExpress.Clear();
        }

        /// <summary>
        /// Finds the first record whose stored name (index 0) equals FieldName, or gives an empty
        /// list when none does, so callers test Count rather than null.
        /// </summary>
        private ArrayList GetReportColumn(string FieldName)
        {
            foreach (ArrayList o in mReportColumn)
            {

                if (FieldName.Equals((string)o[0]))
                    return o;
            }

            return new ArrayList();
        }

        /// <summary>
        /// Each call adds one more level: the call order sets both the sort order and the order of
        /// the values in the group key and the group header. Returns true whenever it returns.
        /// </summary>
        public bool AddGroup(string FieldName, Sorts sort)
        {

            bool found = false;
            for (int i = 0; i < mDataSource.Table.Columns.Count; i++)
            {
                if (mDataSource.Table.Columns[i].ColumnName.Equals(FieldName))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
                throw new Exception("在数据源中没有指定名称的列！");

            // A group record is the field name followed by its sort direction.
            ArrayList temparray = new ArrayList();
            temparray.Add(FieldName);
            temparray.Add(sort);
            mGroupBy.Add(temparray);
            return found;
        }

        /// <summary>
        /// One text per position, used on every page.
        /// </summary>
        public void AddPageHeader(string leftText, string centerText, string rightText)
        {

            AddPageHeader(leftText, centerText, rightText, leftText, centerText, rightText);
        }

        /// <summary>
        /// Separate texts for the first page; the other three serve both even and odd pages.
        /// </summary>
        public void AddPageHeader(string leftTextFirstPage, string centerTextFirstPage, string rightTextFirstPage, string leftText, string centerText, string rightText)
        {

            AddPageHeader(leftTextFirstPage, centerTextFirstPage, rightTextFirstPage, leftText, centerText, rightText, leftText, centerText, rightText);
        }

        /// <summary>
        /// Stores three groups, left, center and right, in that order.
        /// </summary>
        public void AddPageHeader(string leftTextFirstPage, string centerTextFirstPage, string rightTextFirstPage, string leftTextEvenPages, string centerTextEvenPages, string rightTextEvenPages, string leftTextOddPages, string centerTextOddPages, string rightTextOddPages)
        {

            AddPageHeader(leftTextFirstPage, leftTextEvenPages, leftTextOddPages, HorizontalAlignment.Left);
            AddPageHeader(centerTextFirstPage, centerTextEvenPages, centerTextOddPages, HorizontalAlignment.Center);
            AddPageHeader(rightTextFirstPage, rightTextEvenPages, rightTextOddPages, HorizontalAlignment.Right);
        }

        public void AddPageHeader(string text, HorizontalAlignment hAlign)
        {

            AddPageHeader(text, text, text, hAlign);
        }

        /// <summary>
        /// Each call appends one group of four entries: first-page text, even-page text, odd-page
        /// text, alignment. MakeDocument reads at most three groups, so when three are already
        /// stored (12 entries) the list is cleared and this group starts it anew. Example: calling
        /// the nine-text overload twice leaves only the second call's three groups.
        /// </summary>
        public void AddPageHeader(string textFirstPages, string textEvenPages, string textOddPages, HorizontalAlignment hAlign)
        {

            if (mPageHeader == null)
                mPageHeader = new ArrayList();
            else if (mPageHeader.Count > 8)
                mPageHeader.Clear();

            mPageHeader.Add(textFirstPages);
            mPageHeader.Add(textEvenPages);
            mPageHeader.Add(textOddPages);
            mPageHeader.Add(hAlign);
        }

        public void AddPageFooter(string leftText, string centerText, string rightText)
        {

            AddPageFooter(leftText, centerText, rightText, leftText, centerText, rightText, leftText, centerText, rightText);
        }

        public void AddPageFooter(string leftTextFirstPage, string centerTextFirstPage, string rightTextFirstPage, string leftText, string centerText, string rightText)
        {

            AddPageFooter(leftTextFirstPage, centerTextFirstPage, rightTextFirstPage, leftText, centerText, rightText, leftText, centerText, rightText);
        }

        public void AddPageFooter(string leftTextFirstPage, string centerTextFirstPage, string rightTextFirstPage, string leftTextEvenPages, string centerTextEvenPages, string rightTextEvenPages, string leftTextOddPages, string centerTextOddPages, string rightTextOddPages)
        {

            AddPageFooter(leftTextFirstPage, leftTextEvenPages, leftTextOddPages, HorizontalAlignment.Left);
            AddPageFooter(centerTextFirstPage, centerTextEvenPages, centerTextOddPages, HorizontalAlignment.Center);
            AddPageFooter(rightTextFirstPage, rightTextEvenPages, rightTextOddPages, HorizontalAlignment.Right);
        }

        public void AddPageFooter(string text, HorizontalAlignment hAlign)
        {

            AddPageFooter(text, text, text, hAlign);
        }

        /// <summary>
        /// Same four-entry layout and three-group limit as the page header list.
        /// </summary>
        public void AddPageFooter(string textFirstPages, string textEvenPages, string textOddPages, HorizontalAlignment hAlign)
        {
            if (mPageFooter == null)
                mPageFooter = new ArrayList();
            else if (mPageFooter.Count > 8)
                mPageFooter.Clear();

            mPageFooter.Add(textFirstPages);
            mPageFooter.Add(textEvenPages);
            mPageFooter.Add(textOddPages);
            mPageFooter.Add(hAlign);
        }


        /// <summary>
        /// Only one header line is kept, and a later call replaces it. It is returned so the caller
        /// can adjust it; MakeDocument adds it after the header texts.
        /// </summary>
        public SectionLine AddPageHeaderLine()
        {

            mLineHeader = new SectionLine(Direction.Horizontal, NormalPen);
            mLineHeader.VerticalAlignment = VerticalAlignment.Bottom;
            mLineHeader.MarginBottom = 0.1f;

            return mLineHeader;
        }

        /// <summary>
        /// Only one footer line is kept; it sits at the top of the footer and is added after the
        /// footer texts.
        /// </summary>
        public SectionLine AddPageFooterLine()
        {

            mLineFooter = new SectionLine(Direction.Horizontal, NormalPen);
            mLineFooter.VerticalAlignment = VerticalAlignment.Top;
            mLineFooter.MarginTop = 0.1f;

            return mLineFooter;
        }

        /// <summary>
        /// Raised in OnPrintPage and set back to 0 by reset, so the first page reports 1.
        /// </summary>
        private int currentPage = 0;
        private int totalPages = 0;
        private DataView mDataSource = null;
        private bool mSeparateStartNewPage = false;
        private bool mSeparateGroup = false;
        private bool mShowGroupHeader = true;
        private string mReportHeader = "";
        /// <summary>
        /// Default labels of the group and grand total rows.
        /// </summary>
        private string mLittleTotalTitle = "小计:";
        private string mTotalTitle = "合计:";
        private TextStyle mTableRowTextStyle = TextStyle.TableRow;
        private TextStyle mTableHeaderTextStyle = TextStyle.TableHeader;
        private TextStyle mGroupHeaderTextStyle = TextStyle.TableHeader;
        private TextStyle mReportHeaderTextStyle = TextStyle.Heading1;
        private TextStyle mTotalTextStyle = TextStyle.TableHeader;

        /// <summary>
        /// Flat list of four-entry groups, as laid out in AddPageHeader.
        /// </summary>
        private ArrayList mPageHeader = null;
        private ArrayList mPageFooter = null;
        private SectionLine mLineHeader = null;
        private SectionLine mLineFooter = null;
        /// <summary>
        /// One ArrayList record per column in AddReportColumn order, which is also the column order
        /// on the page and in the total rows.
        /// </summary>
        private ArrayList mReportColumn = null;
        private Hashtable mFormatExpress = null;
        /// <summary>
        /// Set by MakeDocument when a column has must-total set; total rows are added only then.
        /// </summary>
        private bool mIsTotal = false;
        /// <summary>
        /// Set by MakeDocument from whether AddGroup was called.
        /// </summary>
        private bool mIsGroup = false;
        private ArrayList mTableTitle = new ArrayList();
        private ArrayList mTableTailor = new ArrayList();
        private ArrayList mGroupBy = new ArrayList();

        /// <summary>
        /// The view is kept by reference, so later changes made by the caller or by this class show
        /// on both sides.
        /// </summary>
        public Report(DataView DataSource)
        {

            mDataSource = DataSource;

            mFormatExpress = new Hashtable();
            mReportColumn = new ArrayList();

            // Int16 and Int32 get "D" and Decimal and Single get "F"; other types, such as Double,
            // get none unless one is added.
            AddFormatExpress(Type.GetType("System.Int16"), "D");
            AddFormatExpress(Type.GetType("System.Int32"), "D");
            AddFormatExpress(Type.GetType("System.Decimal"), "F");
            AddFormatExpress(Type.GetType("System.Single"), "F");

        }

		/// <summary>
		/// Rebuilds every section from the stored column, group, header and footer settings, so it
		/// runs again on each print and works the column widths out anew from the widths as given,
		/// for the page settings of that print.
		/// </summary>
		private void MakeDocument()
		{
			ReportBuilder builder = new ReportBuilder( this );

			LinearSections root = new LinearSections();
			root.SkipAmount = 0f;
			builder.StartContainer( root );

			// Every stored format is passed to the builder before the first data section is added.
			foreach (Type tp in mFormatExpress.Keys)
				builder.AddFormatExpression( tp, (string)mFormatExpress[tp] );

			// Up to three header groups are read, each built from its first-page, even-page and
			// odd-page texts with its own alignment.
			if( mPageHeader != null )
			{
				builder.PageHeader.AddSection( builder.GetRepeatable( (string)mPageHeader[0], (string)mPageHeader[1], (string)mPageHeader[2], TextStyle.PageHeader, (HorizontalAlignment)mPageHeader[3] ) );
				if( mPageHeader.Count > 4 )
					builder.PageHeader.AddSection( builder.GetRepeatable( (string)mPageHeader[4], (string)mPageHeader[5], (string)mPageHeader[6], TextStyle.PageHeader, (HorizontalAlignment)mPageHeader[7] ) );
				if( mPageHeader.Count > 8 )
					builder.PageHeader.AddSection( builder.GetRepeatable( (string)mPageHeader[8], (string)mPageHeader[9], (string)mPageHeader[10], TextStyle.PageHeader, (HorizontalAlignment)mPageHeader[11] ) );
			}

			if( mPageFooter != null )
			{
				// Every footer group uses the page footer style.
				builder.PageFooter.AddSection( builder.GetRepeatable( (string)mPageFooter[0], (string)mPageFooter[1], (string)mPageFooter[2], TextStyle.PageFooter, (HorizontalAlignment)mPageFooter[3] ) );
				if( mPageFooter.Count > 4 )
					builder.PageFooter.AddSection( builder.GetRepeatable( (string)mPageFooter[4], (string)mPageFooter[5], (string)mPageFooter[6], TextStyle.PageFooter, (HorizontalAlignment)mPageFooter[7] ) );
				if( mPageFooter.Count > 8 )
					builder.PageFooter.AddSection( builder.GetRepeatable( (string)mPageFooter[8], (string)mPageFooter[9], (string)mPageFooter[10], TextStyle.PageFooter, (HorizontalAlignment)mPageFooter[11] ) );
			}

			// The lines are added after the texts, so they follow them inside header and footer.
			if( mLineHeader != null )
				builder.PageHeader.AddSection( mLineHeader );
			if( mLineFooter != null )
				builder.PageFooter.AddSection( mLineFooter );

			// Printable width: paper width minus the side margins minus twice the thin pen width,
			// rounded to whole units. In landscape the paper height is used instead; the margins
			// already belong to the turned page.
			float colWidth;
			if (!this.DefaultPageSettings.Landscape)
				colWidth = this.DefaultPageSettings.PaperSize.Width - this.DefaultPageSettings.Margins.Right -
				this.DefaultPageSettings.Margins.Left - (int)(ThinPen.Width * 2 + 0.5);
			else
				colWidth = this.DefaultPageSettings.PaperSize.Height - this.DefaultPageSettings.Margins.Right -
				this.DefaultPageSettings.Margins.Left - (int)(ThinPen.Width * 2 + 0.5);
			// Column width rules: 0 means an automatic share, a value below 1 is a fraction of the
			// printable width, and anything else is kept as given. The fractional and the given
			// widths are taken off the space left for the automatic columns.
			int autoCount = 0;
			// lastWidth starts as the whole printable width and ends as the part left for
			// automatic columns.
			float lastWidth = colWidth;
			foreach (ArrayList o in mReportColumn)
			{
				// Reads the given width at index 7, so the value an earlier print wrote to index 2
				// is never taken as input.
				float width = (float)o[7];
				// One must-total column is enough to turn on the total rows.
				if ((bool)o[3])
					mIsTotal = true;
				if (StaticVars.equalsFloat(width, 0))
					autoCount++;
				else if (width < 1)
				{
					o[2] = colWidth * width;
					lastWidth -= colWidth * width;
				}
				else
					lastWidth -= width;
			}

			// Example: printable width 700 with widths 0.2, 0, 0 and 100 gives 140 for the first
			// column, then (700 - 140 - 100) / 2 = 230 for each automatic column; the 100 stays as
			// it is.
			if (autoCount != 0)
			{
				lastWidth = lastWidth / autoCount;
				foreach (ArrayList o in mReportColumn)
				{
					float width = (float)o[7];
					if (StaticVars.equalsFloat(width, 0))
						o[2] = lastWidth;
				}
			}

			StaticVars.ResetTopBorder();

			ArrayList datalist = new ArrayList();

			// Grouping is on as soon as one group field has been added.
			mIsGroup = mGroupBy.Count > 0;

			// Without groups: report header, table titles bound to the whole source, then one
			// table of all rows.
			if (!mIsGroup)
			{
				builder.DefaultTablePen = ThinPen;
				ReportSectionText textrow = new ReportSectionText(mReportHeader + "\n\n", TextStyle.Normal);
				textrow.TextStyle = ReportHeaderTextStyle;
				textrow.UseFullWidth = true;
				textrow.HorizontalAlignment = HorizontalAlignment.Center;
				builder.AddSection(textrow);

				// The stored title sections themselves receive the whole source here.
				if (mTableTitle.Count > 0)
				{
					foreach (LayeredSections o in mTableTitle)
					{
						for (int j1 = 0; j1 < o.SectionCount; j1++)
						{
							((RepeatDataTextSection)o.GetSection(j1)).DataSource = mDataSource;
						}
						builder.AddSection(o);
					}
				}

				builder.AddDataSection(mDataSource, true);

				builder.CurrentSection.HorizontalAlignment = HorizontalAlignment.Center;
				{
					builder.CurrentSection.UseFullWidth = true;
					foreach (ArrayList o in mReportColumn)
					{
						// Widths come from index 2 as worked out above, and FixedWidth keeps them
						// as they are.
						builder.AddColumn((string)o[0], (string)o[1], (float)o[2], true, true);
						builder.CurrentColumn.DetailRowTextStyle = (TextStyle)o[4];
						builder.CurrentColumn.HeaderTextStyle = (TextStyle)o[5];
						builder.CurrentColumn.FixedWidth = true;
					}
				}
			}
			else
			{
				// One view per run of equal group values; an empty source ends the build with an
				// exception, so a grouped report needs at least one row.
				datalist = MakeGroup();

				if (datalist.Count <= 0)
				{
					throw new Exception("没有数据！", new Exception());
				}

				for (int j1 = 0; j1 < datalist.Count; j1++)
				{
					// The report header starts the first group, and every group when SeparateGroup
					// is set.
					if (SeparateGroup || j1 == 0)
					{
						builder.DefaultTablePen = ThinPen;
						ReportSectionText textrow = new ReportSectionText(mReportHeader + "\n\n", TextStyle.Normal);
						textrow.TextStyle = ReportHeaderTextStyle;
						textrow.UseFullWidth = true;
						textrow.HorizontalAlignment = HorizontalAlignment.Center;
						builder.AddSection(textrow);
					}

					DataView dataview = (DataView)datalist[j1];

					// Titles follow the same rule. Each group gets fresh copies bound to its own
					// view, so field values come from that group and the stored sections stay
					// unchanged.
					if ((mTableTitle.Count > 0) && mSeparateGroup || (mTableTitle.Count > 0) && (j1 == 0))
					{
						foreach (LayeredSections o in mTableTitle)
						{
							LayeredSections group = new LayeredSections(true, false);
							for (int j = 0; j < o.SectionCount; j++)
							{
								RepeatDataTextSection repeatdata = (RepeatDataTextSection)o.GetSection(j);
								RepeatDataTextSection GroupSection = new RepeatDataTextSection(repeatdata.TextTitle, repeatdata.TextField, repeatdata.TextStyle);
								GroupSection.DataSource = dataview;
								GroupSection.HorizontalAlignment = repeatdata.HorizontalAlignment;
								group.AddSection(GroupSection);
							}
							builder.AddSection(group);
						}
					}

					ReportSectionData reportdata = null;
					if (mShowGroupHeader)
					{
						DataTable dvtable = new DataTable();
						dvtable.Columns.Add("temp");
						DataRow datarow = dvtable.NewRow();
						string temphead = "";
						foreach (ArrayList o in mGroupBy)
						{
							// The values are read from the group's first row, which all rows of
							// the group share. Example: Dept "A" and Year 2020 give "A-2020-", and
							// the last dash is cut off below.
							temphead += dataview[0][(string)o[0]].ToString() + "-";
						}
						datarow["temp"] = temphead.Substring(0, temphead.Length - 1);
						dvtable.Rows.Add(datarow);

						DataView dvGroup = dvtable.DefaultView;

						reportdata = builder.AddDataSection(dvGroup, false);
						reportdata.ShowGroupHeader = true;
						reportdata.OuterPens = ThinPen;
						reportdata.HorizontalAlignment = HorizontalAlignment.Center;
						// The single cell spans the whole printable width.
						builder.AddColumn("temp", "temp", colWidth, true, true);
						builder.CurrentColumn.DetailRowTextStyle = mGroupHeaderTextStyle;
						builder.CurrentColumn.FixedWidth = true;
					}

					reportdata = builder.AddDataSection(dataview, true);

					builder.CurrentSection.HorizontalAlignment = HorizontalAlignment.Center;
					builder.CurrentSection.UseFullWidth = true;
					reportdata.OuterPens = ThinPen;
					foreach (ArrayList o in mReportColumn)
					{
						builder.AddColumn((string)o[0], (string)o[1], (float)o[2], true, true); //FieldName,HeadText,Width
						builder.CurrentColumn.DetailRowTextStyle = (TextStyle)o[4];
						builder.CurrentColumn.HeaderTextStyle = (TextStyle)o[5];
						builder.CurrentColumn.FixedWidth = true;
					}

					// Each group gets its own total row, summed over the group and labelled with
					// LittleTotalTitle.
					if (mIsTotal)
					{
						DataView dv = GetTotal(dataview, mLittleTotalTitle);
						reportdata = builder.AddDataSection(dv, false);
						reportdata.ShowGroupHeader = true;
						reportdata.OuterPens = ThinPen;

						reportdata.HorizontalAlignment = HorizontalAlignment.Center;
						// The widths pair by index with the columns of the view GetTotal returns,
						// so the total cells line up under the table columns.
						float[] tempwidth = GetTotalWidth();
						for (int j = 0; j < dv.Table.Columns.Count; j++)
						{
							ArrayList o = GetReportColumn(dv.Table.Columns[j].ColumnName);
							{
								builder.AddColumn(dv.Table.Columns[j].ColumnName, "", tempwidth[j], true, true); //FieldName,HeadText,Width
								if (o.Count > 0)
								{
									builder.CurrentColumn.DetailRowTextStyle = (TextStyle)o[4];
								}
								else
								{
									builder.CurrentColumn.DetailRowTextStyle = mTotalTextStyle;
								}
								builder.CurrentColumn.FixedWidth = true;
							}
						}
					}

					// With SeparateGroup each group gets its own tailor copies bound to its view;
					// otherwise tailors come once after everything.
					if ((mTableTailor.Count > 0) && mSeparateGroup)
					{
						foreach (LayeredSections o in mTableTailor)
						{
							LayeredSections group = new LayeredSections(true, false);
							for (int j = 0; j < o.SectionCount; j++)
							{
								RepeatDataTextSection repeatdata = (RepeatDataTextSection)o.GetSection(j);
								RepeatDataTextSection GroupSection = new RepeatDataTextSection(repeatdata.TextTitle, repeatdata.TextField, repeatdata.TextStyle);
								GroupSection.DataSource = dataview;
								GroupSection.HorizontalAlignment = repeatdata.HorizontalAlignment;
								group.AddSection(GroupSection);
							}
							builder.AddSection(group);
						}
					}

					// No break after the last group, so no empty page is added at the end.
					if (mSeparateGroup && mSeparateStartNewPage)
						if (j1 < datalist.Count - 1)
							builder.AddPageBreak();

				}
			}

			// Summed over the whole source and labelled with TotalTitle, after all groups or after
			// the single table.
			if (mIsTotal && !mSeparateGroup)
			{
				DataView dv = GetTotal(mDataSource, mTotalTitle);
				ReportSectionData reportdata = builder.AddDataSection(dv, false);
				reportdata.ShowGroupHeader = true;
				reportdata.OuterPens = ThinPen;

				reportdata.HorizontalAlignment = HorizontalAlignment.Center;
				float[] tempwidth = GetTotalWidth();
				for (int j = 0; j < dv.Table.Columns.Count; j++)
				{
					ArrayList o = GetReportColumn(dv.Table.Columns[j].ColumnName);
					{
						builder.AddColumn(dv.Table.Columns[j].ColumnName, "", tempwidth[j], true, true); //FieldName,HeadText,Width
						if (o.Count > 0)
						{
							builder.CurrentColumn.DetailRowTextStyle = (TextStyle)o[4];
						}
						else
						{
							builder.CurrentColumn.DetailRowTextStyle = mTotalTextStyle;
						}
						builder.CurrentColumn.FixedWidth = true;
					}
				}
			}

			// Tailors come once at the end unless grouped with SeparateGroup, where each group
			// already had them.
			if ((!mIsGroup && mTableTailor.Count > 0) || ((mTableTailor.Count > 0) && !mSeparateGroup))
			{
				foreach (LayeredSections o in mTableTailor)
				{
					for (int j = 0; j < o.SectionCount; j++)
					{
						((RepeatDataTextSection)o.GetSection(j)).DataSource = this.mDataSource;
					}
					builder.AddSection(o);
				}
			}
		}

		/// <summary>
		/// Runs at the start of every print, so settings changed between prints take effect.
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
            totalPages = 0;
            reset();
        }

        private void reset()
        {
            MakeDocument();
            currentPage = 0;
        }

        /// <summary>
        /// The number of the page being printed, starting at 1.
        /// </summary>
        public override int GetCurrentPage()
        {
            return currentPage;
        }

		/// <summary>
		/// Lays out one page: header from the top, footer from the bottom, body in the space left
		/// between them.
		/// </summary>
		protected override bool PrintAPage( PrintPageEventArgs e, bool sizeOnly )
		{
			Graphics g = e.Graphics;

			float x = e.MarginBounds.Left;
			// Under Mono the margin bounds of a landscape page are the portrait ones turned, so the
			// right and bottom limits are worked out from the turned paper and its margins.
			float r = (e.PageSettings.Landscape ? e.PageSettings.PaperSize.Height : e.PageSettings.PaperSize.Width) - e.PageSettings.Margins.Right;
			float y = e.MarginBounds.Top;
			float b = (e.PageSettings.Landscape ? e.PageSettings.PaperSize.Width : e.PageSettings.PaperSize.Height) - e.PageSettings.Margins.Bottom;
			float width = e.MarginBounds.Width;
			float height = e.MarginBounds.Height;
			Bounds bounds = new Bounds( x, y, r, b );

			if( PageHeader != null )
			{
				Bounds headerBounds = bounds;
				// A positive PageHeaderMaxHeight caps the area the header may use; the body starts
				// below the height the header actually took.
				if( PageHeaderMaxHeight > 0 )
					headerBounds.Limit.Y = headerBounds.Position.Y + PageHeaderMaxHeight;
				PageHeader.Print( this, g, headerBounds );
				bounds.Position.Y += PageHeader.Size.Height;
			}

			if( PageFooter != null )
			{
				Bounds footerBounds = bounds;
				// With a maximum footer height the footer area starts that far above the bottom
				// limit. Its size is measured first so GetBounds can place it by its alignments.
				if( PageFooterMaxHeight > 0 )
					footerBounds.Position.Y = footerBounds.Limit.Y - PageFooterMaxHeight;

				PageFooter.CalcSize( this, g, footerBounds );
				footerBounds = footerBounds.GetBounds( PageFooter.Size, PageFooter.HorizontalAlignment, PageFooter.VerticalAlignment );

				PageFooter.Print( this, g, footerBounds );
				// The body may only use the space above the footer.
				bounds.Limit.Y -= PageFooter.Size.Height;
			}

			if( Body != null )
			{
				Body.Print( this, g, bounds );
				// Continued tells whether the body still has content, and that decides whether
				// another page is printed.
				e.HasMorePages = Body.Continued;
			}
			else
				e.HasMorePages = false;

            
			return e.HasMorePages;
		}

		/// <summary>
		/// The page number is raised before printing, so GetCurrentPage returns the number of the
		/// page being drawn.
		/// </summary>
		protected override void OnPrintPage( PrintPageEventArgs e )
		{
            currentPage++;
			PrintAPage( e, false );
		}

		/// <summary>
		/// With ResetAfterPrint the built sections are dropped; OnBeginPrint rebuilds them for the
		/// next print.
		/// </summary>
		protected override void OnEndPrint( PrintEventArgs e )
		{
			if( ResetAfterPrint )
			{
				PageHeader = null;
				PageFooter = null;
				Body = null;

				PageHeaderMaxHeight = 0;
				PageFooterMaxHeight = 0;
			}
		}

		/// <summary>
		/// Sorts the source by the group fields, then copies each run of rows with equal group
		/// values into its own DataTable with the source's columns and returns the views in order.
		/// A missing or empty source gives an empty list.
		/// </summary>
		private ArrayList MakeGroup()
		{

			ArrayList datalist = new ArrayList();
			if (mDataSource == null)
				return datalist;

			// Example: groups Dept Asc and Year Desc give "Dept Asc,Year Desc,", whose trailing
			// comma is cut off below.
			string sorting = "";
			foreach (ArrayList o in mGroupBy)
			{
				if ((Sorts)o[1] == Sorts.Asc)
					sorting += (string)o[0] + " Asc,";
				else
					sorting += (string)o[0] + " Desc,";
			}

			DataView dataview = mDataSource;
			if (dataview.Count <= 0)
				return datalist;

			DataTable sourcetable = dataview.Table;
			// Setting Sort here changes the caller's view too, since it is the same object.
			dataview.Sort = sorting.Substring(0, sorting.Length - 1);

			// The key is the group field values, each ended by a "\0" so that "1"+"23" and
			// "12"+"3" stay apart.
			string temphead = "";
			foreach (ArrayList o in mGroupBy)
			{
				temphead += dataview[0][(string)o[0]].ToString() + "\0";
			}

			DataTable GroupTable = new DataTable();
			string tempgroup;
			for (int j = 0; j < dataview.Count; j++)
			{
				tempgroup = "";
				foreach (ArrayList o in mGroupBy)
				{
					tempgroup += dataview[j][(string)o[0]].ToString() + "\0";
				}
				// When the key changes, the finished group is stored and a new table started.
				// Example: sorted keys A, A, B give two views of two rows and one row.
				if (!temphead.Equals(tempgroup))
				{
					datalist.Add(GroupTable.DefaultView);
					GroupTable = new DataTable();
				}
				temphead = tempgroup;
				DataRow dr = GroupTable.NewRow();
				if (GroupTable.Columns.Count > 0)
				{
					for (int k = 0; k < sourcetable.Columns.Count; k++)
					{
						dr[k] = dataview[j][k];
					}
				}
				else
				{
					// Columns are created with the first row of each group, by index and with the
					// source column types.
					for (int k = 0; k < sourcetable.Columns.Count; k++)
					{
						GroupTable.Columns.Add(sourcetable.Columns[k].ColumnName, sourcetable.Columns[k].DataType);

						dr[k] = dataview[j][k];
					}
				}

				GroupTable.Rows.Add(dr);
			}
			// The last run is stored after the loop, since no key change follows it.
			datalist.Add(GroupTable.DefaultView);

			return datalist;
		}

		/// <summary>
		/// Builds a one-row table lining up with the report columns. Example: columns A, B, C, D, E
		/// with totals on B and E give the cells title, sum of B, empty, sum of E; the title stands
		/// for A and the empty cell for C and D together.
		/// </summary>
		private DataView GetTotal(DataView dvTotal, string title)
		{
			ArrayList objtotal = new ArrayList();
			ArrayList objtotaltype = new ArrayList();
			ArrayList objtotalname = new ArrayList();
			bool isstart = false;
			bool isframe = false;

			for (int i = 0; i < mReportColumn.Count; i++)
			{
				ArrayList o = (ArrayList)mReportColumn[i];
				if ((bool)o[3])
				{
					// With a total in the first column there is no leading cell for the label, so
					// the title is left out.
					if (i == 0)
						isstart = true;

					Double total = 0;
					for (int j = 0; j < dvTotal.Count; j++)
					{
						// Every value is parsed from its string form; a null cell adds nothing, as
						// in SQL's SUM.
						if (!(dvTotal[j][(string)o[0]] is DBNull))
							total += Double.Parse(dvTotal[j][(string)o[0]].ToString());
					}

					objtotalname.Add((string)o[0]);
					objtotaltype.Add(dvTotal.Table.Columns[(string)o[0]].DataType);
					objtotal.Add(total);
					isframe = true;
				}
				else
				{
					// Only the first non-total column after a total gets an empty cell; later ones
					// in the same run add nothing, since GetTotalWidth gives the whole run one
					// width.
					if (isframe)
					{
						objtotalname.Add((string)o[0]);
						objtotaltype.Add(Type.GetType("System.String"));
						objtotal.Add("");
					}

					isframe = false;
				}
			}

			DataTable dt = new DataTable();
			DataRow dr = dt.NewRow();

			if (!isstart)
			{
				// The leading text column named "totals" carries the title and stands for every
				// column before the first total.
				dt.Columns.Add("totals");
				dr["totals"] = title;
			}

			for (int j = 0; j < objtotal.Count; j++)
			{
				// Total columns take the source column's type and empty cells are strings; cells
				// are filled by position, shifted by one when the label column leads.
				dt.Columns.Add((string)objtotalname[j], (Type)objtotaltype[j]);
				if (isstart)
					dr[j] = objtotal[j];
				else
					dr[j + 1] = objtotal[j];
			}

			dt.Rows.Add(dr);
			return dt.DefaultView;
		}

		/// <summary>
		/// Example: widths 50, 80, 60, 40 and 70 with totals on the second and fifth columns give
		/// 50, 80, 100 and 70, one width per cell that GetTotal makes.
		/// </summary>
		private float[] GetTotalWidth()
		{
			ArrayList widthnodouble = new ArrayList();
			float tempwidth = 0;
			foreach (ArrayList o in mReportColumn)
			{
				if ((bool)o[3])
				{
					if (!StaticVars.equalsFloat(tempwidth, 0))
					{
						widthnodouble.Add(tempwidth);
					}
					widthnodouble.Add(o[2]);
					tempwidth = 0;
				}
				else
					tempwidth += (float)o[2];
			}
			// The run after the last total column is added at the end.
			if (!StaticVars.equalsFloat(tempwidth, 0))
			{
				widthnodouble.Add(tempwidth);
			}

			float[] widths = new float[widthnodouble.Count];
			for (int j = 0; j < widthnodouble.Count; j++)
			{
				widths[j] = float.Parse(widthnodouble[j].ToString());
			}

			return widths;
		}
	}
}
