namespace Telnoro.ReportPrint
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	internal class StepTable : BaseStep
	{
		private System.Windows.Forms.CheckedListBox lstTable;
		/// <summary>
		/// The OnGetData answer in mode Tables: table "tname" (tname) and table "cname" (cname, tname).
		/// </summary>
		internal System.Data.DataSet Catalog=null;

		public StepTable()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所必需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.lstTable = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(456, 24);
			this.Description.Text = "选择报表需要的数据表，可以选择多个";
			// 
			// lstTable
			// 
			this.lstTable.CheckOnClick = true;
			this.lstTable.Location = new System.Drawing.Point(8, 32);
			this.lstTable.Name = "lstTable";
			this.lstTable.Size = new System.Drawing.Size(592, 276);
			this.lstTable.TabIndex = 1;
			// 
			// StepTable
			// 
			this.Controls.Add(this.lstTable);
			this.Name = "StepTable";
			this.NextStep = "StepField";
			this.StepTitle = "第一步：选择数据表";
			this.ShowStep += new System.EventHandler(this.StepTable_ShowStep);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.StepTable_ValidateStep);
			this.Controls.SetChildIndex(this.lstTable, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The checked table names, in list order.
		/// </summary>
		internal string[] Tables
		{
			get
			{
				string[] names=new string[this.lstTable.CheckedItems.Count];
				this.lstTable.CheckedItems.CopyTo(names,0);
				return names;
			}
		}

		private void StepTable_ShowStep(object sender, System.EventArgs e)
		{
			// The tables are asked for once; while the list is empty (no answer yet) they are asked
			// for again each time the step is shown.
			if(this.lstTable.Items.Count>0)
			{
				return;
			}
			this.Catalog=this.Wizard.RequestData(GetDataMode.Tables,"");
			if(this.Catalog==null || !this.Catalog.Tables.Contains("tname") || !this.Catalog.Tables.Contains("cname"))
			{
				return;
			}
			foreach(DataRow row in this.Catalog.Tables["tname"].Rows)
			{
				this.lstTable.Items.Add(row["tname"].ToString());
			}
		}

		private void StepTable_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.lstTable.CheckedItems.Count==0)
			{
				MessageBox.Show("请至少选择一个数据表");
				e.Cancel=true;
			}
		}
	}
}
