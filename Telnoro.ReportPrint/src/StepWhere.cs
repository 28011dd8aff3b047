/*
 * Third wizard step. It joins StepField's columns, StepTable's tables and the typed condition into
 * a read-only select, rebuilt when the step shows and on each edit. Moving on sends that text
 * through the wizard's RequestData and keeps the answer in Data for StepReport. If no table comes
 * back, the move is cancelled.
 */
namespace Telnoro.ReportPrint
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	internal class StepWhere : BaseStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtWhere;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtSql;
		/// <summary>
		/// The rows of the query, kept when the last query gave back a table; StepReport reads them.
		/// </summary>
		public System.Data.DataSet Data=null;

		public StepWhere()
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtWhere = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtSql = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(456, 24);
			this.Description.Text = "输入SQL语法的查询条件，例如 [表].[列]>0，不输入则取出全部数据";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 17);
			this.label1.TabIndex = 1;
			this.label1.Text = "查询条件：";
			// 
			// txtWhere
			// 
			this.txtWhere.Location = new System.Drawing.Point(80, 32);
			this.txtWhere.Multiline = true;
			this.txtWhere.Name = "txtWhere";
			this.txtWhere.Size = new System.Drawing.Size(520, 120);
			this.txtWhere.TabIndex = 2;
			this.txtWhere.Text = "";
			this.txtWhere.TextChanged += new System.EventHandler(this.RefreshSql);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 168);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(66, 17);
			this.label2.TabIndex = 3;
			this.label2.Text = "查询语句：";
			// 
			// txtSql
			// 
			this.txtSql.Location = new System.Drawing.Point(80, 160);
			this.txtSql.Multiline = true;
			this.txtSql.Name = "txtSql";
			this.txtSql.ReadOnly = true;
			this.txtSql.Size = new System.Drawing.Size(520, 148);
			this.txtSql.TabIndex = 4;
			this.txtSql.Text = "";
			// 
			// StepWhere
			// 
			this.Controls.Add(this.txtSql);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtWhere);
			this.Controls.Add(this.label1);
			this.Name = "StepWhere";
			this.NextStep = "StepReport";
			this.PreviousStep = "StepField";
			this.StepTitle = "第三步：设置查询条件";
			this.ShowStep += new System.EventHandler(this.RefreshSql);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.StepWhere_ValidateStep);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.txtWhere, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.txtSql, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// select [t].[c],... from [t],... where condition, from the columns and tables checked in the
		/// steps before; no where part when the condition is empty.
		/// </summary>
		private void RefreshSql(object sender, System.EventArgs e)
		{
			string[] fields=((StepField)this.Wizard.GetStep("StepField")).Fields;
			string[] tables=((StepTable)this.Wizard.GetStep("StepTable")).Tables;
			// Fields are joined as they come, while tables get brackets here: tables A and B with
			// field [A].[x] give select [A].[x] from [A],[B].
			string StrSQL="select "+String.Join(",",fields)+" from ["+String.Join("],[",tables)+"]";
			if(!this.txtWhere.Text.Trim().Equals(""))
			{
				StrSQL+=" where "+this.txtWhere.Text.Trim();
			}
			this.txtSql.Text=StrSQL;
		}

		private void StepWhere_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DataSet ds=this.Wizard.RequestData(GetDataMode.Data,this.txtSql.Text);
			// A handler that fails answers with no table (MainForm's gives an empty DataSet).
			if(ds==null || ds.Tables.Count==0)
			{
				MessageBox.Show("没有取得数据，请检查查询条件");
				e.Cancel=true;
				return;
			}
			// Reached only on success, so a failed query leaves the DataSet of an earlier pass in
			// place.
			this.Data=ds;
		}
	}
}
