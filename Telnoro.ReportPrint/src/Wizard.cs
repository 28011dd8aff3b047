/*
 * Hosts the four steps as hidden children of one panel and shows one at a time, moving by the
 * PreviousStep and NextStep names each step holds. Next asks the current step to validate first,
 * then shows the named step or closes on StepFinish. Steps find each other through GetStep and get
 * data through RequestData, which hands the query to the OnGetData handler.
 */
namespace Telnoro.ReportPrint
{
	using System;
	using System.Data;
	using System.Windows.Forms;

	/// <summary>
	/// The report wizard: 选择数据表, 选择数据列, 设置查询条件, 配置报表. The data comes from the
	/// OnGetData handler.
	/// </summary>
	public class Wizard : System.Windows.Forms.Form
	{
		public delegate void GetData(GetDataEventArg args);
		public event GetData OnGetData;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlStep;
		private System.Windows.Forms.Button btnPrevious;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel;
		private BaseStep currentStep=null;

		public Wizard()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			// Each step is found later by its Name among pnlStep's controls, so the names in
			// PreviousStep and NextStep must match these steps' Names.
			BaseStep[] steps={new StepTable(),new StepField(),new StepWhere(),new StepReport()};
			foreach(BaseStep step in steps)
			{
				step.Wizard=this;
				step.Dock=DockStyle.Fill;
				step.Visible=false;
				this.pnlStep.Controls.Add(step);
			}
		}

		#region Windows 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所必需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlStep = new System.Windows.Forms.Panel();
			this.btnPrevious = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(608, 24);
			this.lblTitle.TabIndex = 0;
			// 
			// pnlStep
			// 
			this.pnlStep.Location = new System.Drawing.Point(8, 32);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(608, 320);
			this.pnlStep.TabIndex = 1;
			// 
			// btnPrevious
			// 
			this.btnPrevious.Location = new System.Drawing.Point(344, 360);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(80, 23);
			this.btnPrevious.TabIndex = 2;
			this.btnPrevious.Text = "上一步";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(432, 360);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(80, 23);
			this.btnNext.TabIndex = 3;
			this.btnNext.Text = "下一步";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(536, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "取消";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// Wizard
			// 
			this.ClientSize = new System.Drawing.Size(624, 392);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnPrevious);
			this.Controls.Add(this.pnlStep);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Wizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "报表向导";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the wizard modally, from its first step.
		/// </summary>
		public void ShowWizard()
		{
			this.GoToStep("StepTable");
			this.ShowDialog();
		}

		/// <summary>
		/// The step of that Name ("StepTable", "StepField", "StepWhere", "StepReport"), or null.
		/// </summary>
		public BaseStep GetStep(string name)
		{
			return this.pnlStep.Controls[name] as BaseStep;
		}

		/// <summary>
		/// Asks the OnGetData handler; null when there is no handler or it gave no answer.
		/// </summary>
		internal DataSet RequestData(GetDataMode mode,string StrSQL)
		{
			GetDataEventArg args=new GetDataEventArg(mode,StrSQL);
			if(this.OnGetData!=null)
			{
				// Every handler gets the same args, so when several are attached the Data set last
				// is returned.
				this.OnGetData(args);
			}
			return args.Data;
		}

		internal void GoToStep(string name)
		{
			if(this.currentStep!=null)
			{
				this.currentStep.Visible=false;
			}
			this.currentStep=this.GetStep(name);
			this.lblTitle.Text=this.currentStep.StepTitle;
			// A step whose PreviousStep is empty is a first step, so Previous is disabled there.
			this.btnPrevious.Enabled=!this.currentStep.PreviousStep.Equals("");
			if(this.currentStep.NextStep.Equals("StepFinish"))
			{
				this.btnNext.Text="完成";
			}
			else
			{
				this.btnNext.Text="下一步";
			}
			this.currentStep.Visible=true;
			// Raised after the step is visible; StepWhere rebuilds its query text on it.
			this.currentStep.RaiseShowStep();
		}

		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			this.GoToStep(this.currentStep.PreviousStep);
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if(!this.currentStep.RaiseValidateStep())
			{
				return;
			}
			// "StepFinish" marks the last step: it names no step.
			if(this.currentStep.NextStep.Equals("StepFinish"))
			{
				this.Close();
			}
			else
			{
				this.GoToStep(this.currentStep.NextStep);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
