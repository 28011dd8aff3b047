/*
 * A wizard step listing, as "[table].[column]", the columns of the tables checked in StepTable,
 * read from StepTable's Catalog. Fields returns the checked names in list order. The step will not
 * go forward while no column is checked.
 */
namespace Telnoro.ReportPrint
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	internal class StepField : BaseStep
	{
		private System.Windows.Forms.CheckedListBox lstField;

		public StepField()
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
			this.lstField = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(456, 24);
			this.Description.Text = "选择报表需要的数据列，可以选择多个";
			// 
			// lstField
			// 
			this.lstField.CheckOnClick = true;
			this.lstField.Location = new System.Drawing.Point(8, 32);
			this.lstField.Name = "lstField";
			this.lstField.Size = new System.Drawing.Size(592, 276);
			this.lstField.TabIndex = 1;
			// 
			// StepField
			// 
			this.Controls.Add(this.lstField);
			this.Name = "StepField";
			this.NextStep = "StepWhere";
			this.PreviousStep = "StepTable";
			this.StepTitle = "第二步：选择数据列";
			this.ShowStep += new System.EventHandler(this.StepField_ShowStep);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.StepField_ValidateStep);
			this.Controls.SetChildIndex(this.lstField, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The checked columns as "[table].[column]", in list order.
		/// </summary>
		internal string[] Fields
		{
			get
			{
				string[] names=new string[this.lstField.CheckedItems.Count];
				this.lstField.CheckedItems.CopyTo(names,0);
				return names;
			}
		}

		private void StepField_ShowStep(object sender, System.EventArgs e)
		{
			// The list is rebuilt from the tables checked now; a column checked before stays checked.
			StepTable step=(StepTable)this.Wizard.GetStep("StepTable");
			ArrayList tables=new ArrayList(step.Tables);
			// Fields is read before Items.Clear, because clearing the list also drops its check
			// marks.
			ArrayList chosen=new ArrayList(this.Fields);
			this.lstField.Items.Clear();
			foreach(DataRow row in step.Catalog.Tables["cname"].Rows)
			{
				// Only columns whose tname is a checked table are listed, in catalog order.
				if(tables.Contains(row["tname"].ToString()))
				{
					string StrField="["+row["tname"]+"].["+row["cname"]+"]";
					// The second argument sets the check mark, restoring a column checked on an
					// earlier visit.
					this.lstField.Items.Add(StrField,chosen.Contains(StrField));
				}
			}
		}

		private void StepField_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.lstField.CheckedItems.Count==0)
			{
				MessageBox.Show("请至少选择一个数据列");
				// Cancel keeps the wizard on this step.
				e.Cancel=true;
			}
		}
	}
}
