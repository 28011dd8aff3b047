/*
 * A WinForms test form for the Telnoro.ReportPrint component. Clicking "Report类打印预览" builds a
 * Report from the sample people data and opens it in print preview. The check boxes choose
 * grouping, group separation, page header and footer, and the text around the table. Paper and
 * margin choices made in the page setup dialog are kept in reportDocument1 and copied into each
 * new Report. The "自定义" button opens a Wizard, and w_OnGetData answers its data requests by
 * querying sqlConn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Data;

using System.Data.SqlClient;
using System.Data.OleDb;
using Telnoro.ReportPrint;

namespace newTest
{
	/// <summary>
	/// MainForm 的摘要说明。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		/// <summary>
		/// Only a holder of page settings here: pageSetupDialog1 edits it, and button4_Click copies
		/// its DefaultPageSettings into each Report.
		/// </summary>
		private Telnoro.ReportPrint.ReportDocument reportDocument1;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnPageSettings;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox ckShowhead;
		private System.Windows.Forms.CheckBox cksep;
		private System.Windows.Forms.CheckBox cknew;
		private System.Windows.Forms.CheckBox chkGroup;
		private System.Windows.Forms.CheckBox chkPageHeader;
		private System.Windows.Forms.CheckBox chktxt;
		private System.Windows.Forms.Button button1;
		private System.Data.OleDb.OleDbConnection oleDbConnection1;
		/// <summary>
		/// Both branches of w_OnGetData open and close this connection around their fills, so it is
		/// closed between wizard requests when no error occurs.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConn;
		private System.Windows.Forms.Button button4;

		public MainForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// The designer does not create the ReportDocument: the one made here is shared by the
			// page setup dialog and button4_Click, so both use one settings object.
			reportDocument1 = new ReportDocument();
			// PageSetupDialog requires a Document or PageSettings before ShowDialog; without this
			// line the dialog throws.
			pageSetupDialog1.Document = reportDocument1 ;
		}
		

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.chktxt = new System.Windows.Forms.CheckBox();
			this.chkPageHeader = new System.Windows.Forms.CheckBox();
			this.chkGroup = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cknew = new System.Windows.Forms.CheckBox();
			this.cksep = new System.Windows.Forms.CheckBox();
			this.ckShowhead = new System.Windows.Forms.CheckBox();
			this.button4 = new System.Windows.Forms.Button();
			this.btnPageSettings = new System.Windows.Forms.Button();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.oleDbConnection1 = new System.Data.OleDb.OleDbConnection();
			this.sqlConn = new System.Data.SqlClient.SqlConnection();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.chktxt);
			this.groupBox1.Controls.Add(this.chkPageHeader);
			this.groupBox1.Controls.Add(this.chkGroup);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.cknew);
			this.groupBox1.Controls.Add(this.cksep);
			this.groupBox1.Controls.Add(this.ckShowhead);
			this.groupBox1.Controls.Add(this.button4);
			this.groupBox1.Controls.Add(this.btnPageSettings);
			this.groupBox1.Location = new System.Drawing.Point(29, 17);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(403, 239);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "简单测试";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(304, 24);
			this.button1.Name = "button1";
			this.button1.TabIndex = 12;
			this.button1.Text = "自定义";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// chktxt
			// 
			this.chktxt.Location = new System.Drawing.Point(16, 176);
			this.chktxt.Name = "chktxt";
			this.chktxt.Size = new System.Drawing.Size(264, 24);
			this.chktxt.TabIndex = 11;
			this.chktxt.Text = "是否显示表格上下的文本字段";
			// 
			// chkPageHeader
			// 
			this.chkPageHeader.Location = new System.Drawing.Point(16, 152);
			this.chkPageHeader.Name = "chkPageHeader";
			this.chkPageHeader.Size = new System.Drawing.Size(264, 24);
			this.chkPageHeader.TabIndex = 10;
			this.chkPageHeader.Text = "是否打印页眉页脚";
			// 
			// chkGroup
			// 
			this.chkGroup.Location = new System.Drawing.Point(16, 56);
			this.chkGroup.Name = "chkGroup";
			this.chkGroup.Size = new System.Drawing.Size(264, 24);
			this.chkGroup.TabIndex = 9;
			this.chkGroup.Text = "是否分组";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 208);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(239, 17);
			this.label1.TabIndex = 8;
			this.label1.Text = "参数的设置和使用请察看打印预览的源代码";
			// 
			// cknew
			// 
			this.cknew.Location = new System.Drawing.Point(16, 128);
			this.cknew.Name = "cknew";
			this.cknew.Size = new System.Drawing.Size(264, 24);
			this.cknew.TabIndex = 6;
			this.cknew.Text = "是否每个分组都开始新的一页";
			// 
			// cksep
			// 
			this.cksep.Location = new System.Drawing.Point(16, 104);
			this.cksep.Name = "cksep";
			this.cksep.Size = new System.Drawing.Size(264, 24);
			this.cksep.TabIndex = 5;
			this.cksep.Text = "是否分离每个分组";
			// 
			// ckShowhead
			// 
			this.ckShowhead.Location = new System.Drawing.Point(16, 80);
			this.ckShowhead.Name = "ckShowhead";
			this.ckShowhead.Size = new System.Drawing.Size(264, 24);
			this.ckShowhead.TabIndex = 4;
			this.ckShowhead.Text = "是否显示分组标题";
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(136, 24);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(144, 23);
			this.button4.TabIndex = 3;
			this.button4.Text = "Report类打印预览";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// btnPageSettings
			// 
			this.btnPageSettings.Location = new System.Drawing.Point(16, 24);
			this.btnPageSettings.Name = "btnPageSettings";
			this.btnPageSettings.Size = new System.Drawing.Size(106, 25);
			this.btnPageSettings.TabIndex = 2;
			this.btnPageSettings.Text = "页面设置";
			this.btnPageSettings.Click += new System.EventHandler(this.btnPageSettings_Click);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(308, 2647);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.Visible = false;
			// 
			// oleDbConnection1
			// 
			this.oleDbConnection1.ConnectionString = @"Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Database Password=;Data S" +
				@"ource=""C:\Program Files\ComponentOne Studio.NET\Common\Nwind.mdb"";Password=;Jet OLED" +
				@"B:Engine Type=5;Jet OLEDB:Global Bulk Transactions=1;Provider=""Microsoft.Jet.OLE" +
				@"DB.4.0"";Jet OLEDB:System database=;Jet OLEDB:SFP=False;Extended Properties=;Mode=" +
				@"Share Deny None;Jet OLEDB:New Database Password=;Jet OLEDB:Create System Database" +
				@"=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Repl" +
				@"ica Repair=False;User ID=Admin;Jet OLEDB:Encrypt Database=False";
			// 
			// sqlConn
			// 
			this.sqlConn.ConnectionString = "workstation id=DEMO-PC;packet size=4096;user id=sa;data source=localhost;persis" +
				"t security info=True;initial catalog=AspNetForums;password=<password>";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(448, 270);
			this.Controls.Add(this.groupBox1);
			this.Name = "MainForm";
			this.Text = "Telnoro.ReportPrint测试";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		private void btnPageSettings_Click(object sender, System.EventArgs e)
		{
			// The dialog result is ignored; reports see the settings only when button4_Click next
			// reads reportDocument1.
			this.pageSetupDialog1.ShowDialog();
		}

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			System.Windows.Forms.Form w = new MainForm();
			// Blocks until the form closes; the STAThread attribute gives the dialogs the
			// single-threaded apartment they need.
			System.Windows.Forms.Application.Run(w);
		}

		

		/// <summary>
		/// Builds a new Report on every click, so options chosen in the check boxes apply only to
		/// the next preview.
		/// </summary>
		private void button4_Click(object sender, System.EventArgs e)
		{
			// GetDataView builds a new table on each call, so every preview starts from fresh
			// sample rows.
			Report report = new Report(SampleReportMaker1.GetDataView());
			TextStyle ts = new TextStyle(TextStyle.Normal);
			ts.Bold =true;
			ts.StringAlignment =  StringAlignment.Far;
			ts.Brush = Brushes.Red;
			// Column widths are fractions: 0.2+0.2+0.2+0.1+0.15+0.15 = 1.0 of the printable width.
			report.AddReportColumn("FirstName","姓名",0.2f,false);
			report.AddReportColumn("LastName","姓名二",0.2f);
			report.AddReportColumn("Birthdate","生日",0.2f,false);
			report.AddReportColumn("age","工龄",0.1f,true);
			// One bold, right-aligned red style object is passed for both style arguments.
			report.AddReportColumn("money","年度奖金",0.15f,true,ts,ts);
			// The field name is an expression over two numeric columns; with the sample data each
			// row gives 12 * 12.1 = 145.2.
			report.AddReportColumn("age*money","总奖金",0.15f,true,ts,ts,true);
			if(this.chkGroup.Checked)
			{
				// Groups are added in order, FirstName first, so LastName sorts descending within
				// each first name.
				report.AddGroup("FirstName",Sorts.Asc);
				report.AddGroup("LastName",Sorts.Desc);
				// These three flags are set only when grouping is on; otherwise the Report keeps
				// its own defaults.
				report.ShowGroupHeader = this.ckShowhead.Checked;
				report.SeparateGroup = this.cksep.Checked  ;
				report.SeparateStartNewPage =this.cknew.Checked   ;
			}
			report.ReportHeader = "Telnoro.ReportPrint组件测试";
			TextStyle ts2 = new TextStyle(TextStyle.Normal);
			ts2.Bold = true;
			ts2.MarginTop=20;
			ts2.MarginBottom=20;
			report.ReportHeaderTextStyle =ts2;
			if(this.chkPageHeader.Checked)
			{
				// Header and footer styles are resized only after these calls, and only when page
				// headers are enabled.
				report.AddPageHeader("报表的页眉测试","这是中间的文本","欢迎使用Telnoro.ReportPrint");
				report.AddPageFooter("这是第-%p-页",Telnoro.ReportPrint.HorizontalAlignment.Center);
				report.PageHeaderTextStyle.Size=9;
				report.PageFooterTextStyle.Size=9;
			}
			if(this.chktxt.Checked)
			{
				report.AddTableTitle("姓氏:%D","FirstName","","","","");
				report.AddTableTitle("名称:%D","LastName","","","年龄:%D","age");
				report.AddTableTailor("所在单位:%D","unit","","","Telnoro.ReportPrint","");
			}

			// Copies the settings edited through the page setup dialog, so the preview uses the
			// chosen paper and margins.
			report.DefaultPageSettings = this.reportDocument1.DefaultPageSettings ;
			// The Document is replaced on every click, so the dialog always previews the report
			// just built.
			this.printPreviewDialog1.Document = report;
			this.printPreviewDialog1.ShowDialog();
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			
			Wizard w = new Wizard();
			// The handler is attached before ShowWizard so that requests the wizard raises while
			// it is shown reach w_OnGetData.
			w.OnGetData +=new Wizard.GetData(w_OnGetData);
			w.ShowWizard();
		}
		/// <summary>
		/// Mode Tables fills "tname" with user table names and "cname" with column/table pairs; any
		/// other mode runs args.StrSQL into "data".
		/// </summary>
		private void w_OnGetData(GetDataEventArg args)
		{
			// Created before the branch so that args.Data is always assigned a DataSet, even when
			// every query fails.
			DataSet ds = new DataSet();

			if(args.Mode == GetDataMode.Tables)
			{
				try
				{
					// Open is inside the try, so a connection failure is reported through the
					// message box instead of escaping the handler.
					this.sqlConn.Open();
					// In SQL Server, sysobjects rows with type 'U' are user tables, and the alias
					// makes the result column "tname".
					string sql = "select [name] tname from sysobjects where type='U'";
					SqlDataAdapter sda  = new SqlDataAdapter(sql,this.sqlConn );
					sda.Fill(ds,"tname");

					// Joins column rows to their table by id, which gives one row per column of a
					// user table, named cname and tname.
					sql = "select c.[name] cname,t.[name] tname from syscolumns c,sysobjects t where t.id=c.id and c.id in (select id from sysobjects where type='u')";
					sda  = new SqlDataAdapter(sql,this.sqlConn );
					sda.Fill(ds,"cname");
					// Reached only when both fills succeed; otherwise the catch closes the
					// connection.
					this.sqlConn.Close();
				}
				catch(System.Exception ex)
				{
					// Close only when open, since Open itself may be what failed.
					if(this.sqlConn.State == ConnectionState.Open)
					{
						this.sqlConn.Close();
					}
					MessageBox.Show(ex.Message);
				}
			}
			else
			{
				try
				{
					this.sqlConn.Open();
					SqlDataAdapter sda = new SqlDataAdapter(args.StrSQL,this.sqlConn);
					// Runs the wizard's query text as given and stores the rows in a table named
					// "data".
					sda.Fill(ds,"data");
					this.sqlConn.Close();
				}
				catch(System.Exception ex)
				{
					if(this.sqlConn.State == ConnectionState.Open)
					{
						this.sqlConn.Close();
					}
					MessageBox.Show(ex.Message);
				}
			}
			// Reached even after an error, so the wizard receives an empty or partly filled
			// DataSet rather than null.
			args.Data = ds;
		}

	}
}
