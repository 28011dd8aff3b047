namespace Telnoro.ReportPrint
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// A step of the Wizard, found by its Name. NextStep and PreviousStep name the steps around it;
	/// NextStep "StepFinish" makes it the last one.
	/// </summary>
	public class BaseStep : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.Label Description;
		private string stepTitle="";
		private string nextStep="";
		private string previousStep="";
		private Wizard wizard=null;

		/// <summary>
		/// Raised each time the wizard shows the step.
		/// </summary>
		public event EventHandler ShowStep;

		/// <summary>
		/// Raised before the wizard leaves the step forward; a step that is not ready says why and
		/// sets Cancel, and the wizard stays on it.
		/// </summary>
		public event CancelEventHandler ValidateStep;

		public BaseStep()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.Description = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Location = new System.Drawing.Point(8, 8);
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(592, 24);
			this.Description.TabIndex = 0;
			// 
			// BaseStep
			// 
			this.Controls.Add(this.Description);
			this.Name = "BaseStep";
			this.Size = new System.Drawing.Size(608, 320);
			this.ResumeLayout(false);

		}
		#endregion

		public string StepTitle
		{
			get
			{
				return this.stepTitle;
			}
			set
			{
				this.stepTitle=value;
			}
		}

		public string NextStep
		{
			get
			{
				return this.nextStep;
			}
			set
			{
				this.nextStep=value;
			}
		}

		public string PreviousStep
		{
			get
			{
				return this.previousStep;
			}
			set
			{
				this.previousStep=value;
			}
		}

		public Wizard Wizard
		{
			get
			{
				return this.wizard;
			}
			internal set
			{
				this.wizard=value;
			}
		}

		internal void RaiseShowStep()
		{
			if(this.ShowStep!=null)
			{
				this.ShowStep(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns false when a handler of ValidateStep cancelled.
		/// </summary>
		internal bool RaiseValidateStep()
		{
			CancelEventArgs e=new CancelEventArgs();
			if(this.ValidateStep!=null)
			{
				this.ValidateStep(this,e);
			}
			return !e.Cancel;
		}
	}
}
