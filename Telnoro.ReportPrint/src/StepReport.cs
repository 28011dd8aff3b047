/*
 * A wizard step that gathers report options on tabbed pages and turns them into a Report over the
 * data fetched by the StepWhere step, either for preview or for printing when the wizard finishes.
 * StepReport_ShowStep loads that data and seeds the column options. The click handlers edit four
 * option collections and redraw their list boxes through RefreshJs, RefreshListYm and RefreshGp.
 * BuildReport reads those collections, together with the checkboxes on the base page, into a fresh
 * Report. Both the finish path (StepReport_ValidateStep) and the preview button call BuildReport,
 * so whatever the pages hold at that moment is printed.
 */
namespace Telnoro.ReportPrint
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Drawing.Design;
	using System.Drawing.Printing;

	/// <summary>
	/// Step of the wizard placed between StepWhere and StepFinish. It keeps the user's report
	/// choices in the option fields below between the events of a single wizard run.
	/// </summary>
	internal class StepReport : BaseStep
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtLeft;
		private System.Windows.Forms.TextBox txtCenter;
		private System.Windows.Forms.TextBox txtRight;
		private System.Windows.Forms.ListBox lstYM;
		private System.Windows.Forms.Button btnYmDel;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabPage pageBase;
		private System.Windows.Forms.TabPage pageYm;
		private System.Windows.Forms.TabPage pageJs;
		private System.Windows.Forms.TabPage pageWz;
		private System.Windows.Forms.TabPage pageFz;
		/// <summary>
		/// DataSet taken from StepWhere on each show. Every build reads its first table, and only
		/// that table.
		/// </summary>
		private System.Data.DataSet Data=null;
		/// <summary>
		/// Page header and footer texts keyed by the kind shown in cmbymKind. Each value is a
		/// three-item string array of left, centre and right text, so each kind has at most one
		/// entry.
		/// </summary>
		private Hashtable optionYeMei=new Hashtable();
		/// <summary>
		/// Ordered column options keyed by column name or expression. Each value is an ArrayList of
		/// title, width text, shown flag, total flag and type name, at positions 0 to 4.
		/// </summary>
		private HashtableEx optionJs=new HashtableEx();
		/// <summary>
		/// Ordered group fields keyed by column name. The value is true for ascending order and
		/// false for descending.
		/// </summary>
		private HashtableEx optionGp=new HashtableEx();
		/// <summary>
		/// Table title and tail entries in the order they were added, in step with the rows of
		/// lstWz. Each entry is the seven-item array built in btnWzAdd_Click.
		/// </summary>
		private ArrayList optionWz=new ArrayList();
		private System.Windows.Forms.TextBox txtTitle;
		private System.Windows.Forms.GroupBox ymGp2;
		private System.Windows.Forms.GroupBox ymGp1;
		private System.Windows.Forms.CheckBox chkSave;
		private System.Windows.Forms.CheckBox chkYs;
		private System.Windows.Forms.TabPage pageYs;
		private System.Windows.Forms.CheckBox chkFz;
		private System.Windows.Forms.CheckBox chkYm;
		private System.Windows.Forms.CheckBox chkWz;
		private System.Windows.Forms.CheckBox chkJs;
		private System.Windows.Forms.PrintPreviewDialog DiaPrintPreview;
		private System.Windows.Forms.PageSetupDialog DiaPageSetup;
		private System.Windows.Forms.GroupBox jsGp;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button button3;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckedListBox lstJs;
		private System.Windows.Forms.ComboBox cmbJs;
		private System.Windows.Forms.TextBox txtJsWidth;
		private System.Windows.Forms.TextBox txtJsTitle;
		private System.Windows.Forms.CheckBox chkjshj;
		private System.Windows.Forms.Button btnJsUp;
		private System.Windows.Forms.Button btnJsDown;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnYMAdd;
		private System.Windows.Forms.ComboBox cmbymKind;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox cmbGpFieldList;
		private System.Windows.Forms.ListBox lstGp;
		private System.Windows.Forms.Button btnGpAdd;
		private System.Windows.Forms.Button btnGpDelete;
		private System.Windows.Forms.CheckBox chkGpStartNew;
		private System.Windows.Forms.CheckBox chkGpSep;
		private System.Windows.Forms.CheckBox chkGpShowHeader;
		private System.Windows.Forms.Button btnGpUp;
		private System.Windows.Forms.Button btnGpDown;
		private System.Windows.Forms.GroupBox gpGp1;
		private System.Windows.Forms.GroupBox gpGp2;
		private System.Windows.Forms.RadioButton radioGpAsc;
		private System.Windows.Forms.RadioButton radioGpDesc;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.GroupBox wzGp2;
		private System.Windows.Forms.GroupBox wzGp1;
		private System.Windows.Forms.TextBox txtWzRight;
		private System.Windows.Forms.TextBox txtWzCenter;
		private System.Windows.Forms.TextBox txtWzLeft;
		private System.Windows.Forms.ComboBox cmbWzLeft;
		private System.Windows.Forms.ComboBox cmbWzCenter;
		private System.Windows.Forms.ComboBox cmbWzRight;
		private System.Windows.Forms.RadioButton radioWzHeader;
		private System.Windows.Forms.Button btnWzDel;
		private System.Windows.Forms.ListBox lstWz;
		private System.Windows.Forms.Button btnWzAdd;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Report produced by the latest BuildReport call. It is replaced on every build and is
		/// read by both printing and preview.
		/// </summary>
		private Report report;
		public StepReport()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();


		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a call with disposing true releases the designer container. Base cleanup runs
			// in every case.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所必需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StepReport));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.pageBase = new System.Windows.Forms.TabPage();
			this.button1 = new System.Windows.Forms.Button();
			this.chkSave = new System.Windows.Forms.CheckBox();
			this.button2 = new System.Windows.Forms.Button();
			this.chkYs = new System.Windows.Forms.CheckBox();
			this.chkFz = new System.Windows.Forms.CheckBox();
			this.chkYm = new System.Windows.Forms.CheckBox();
			this.chkWz = new System.Windows.Forms.CheckBox();
			this.chkJs = new System.Windows.Forms.CheckBox();
			this.txtTitle = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pageJs = new System.Windows.Forms.TabPage();
			this.btnJsUp = new System.Windows.Forms.Button();
			this.btnJsDown = new System.Windows.Forms.Button();
			this.lstJs = new System.Windows.Forms.CheckedListBox();
			this.jsGp = new System.Windows.Forms.GroupBox();
			this.chkjshj = new System.Windows.Forms.CheckBox();
			this.txtJsWidth = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cmbJs = new System.Windows.Forms.ComboBox();
			this.button3 = new System.Windows.Forms.Button();
			this.txtJsTitle = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.pageYm = new System.Windows.Forms.TabPage();
			this.ymGp2 = new System.Windows.Forms.GroupBox();
			this.btnYmDel = new System.Windows.Forms.Button();
			this.lstYM = new System.Windows.Forms.ListBox();
			this.ymGp1 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.cmbymKind = new System.Windows.Forms.ComboBox();
			this.btnYMAdd = new System.Windows.Forms.Button();
			this.txtRight = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtCenter = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtLeft = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pageWz = new System.Windows.Forms.TabPage();
			this.pageFz = new System.Windows.Forms.TabPage();
			this.gpGp1 = new System.Windows.Forms.GroupBox();
			this.chkGpStartNew = new System.Windows.Forms.CheckBox();
			this.chkGpSep = new System.Windows.Forms.CheckBox();
			this.chkGpShowHeader = new System.Windows.Forms.CheckBox();
			this.gpGp2 = new System.Windows.Forms.GroupBox();
			this.radioGpDesc = new System.Windows.Forms.RadioButton();
			this.radioGpAsc = new System.Windows.Forms.RadioButton();
			this.btnGpUp = new System.Windows.Forms.Button();
			this.btnGpDown = new System.Windows.Forms.Button();
			this.btnGpDelete = new System.Windows.Forms.Button();
			this.btnGpAdd = new System.Windows.Forms.Button();
			this.lstGp = new System.Windows.Forms.ListBox();
			this.cmbGpFieldList = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.pageYs = new System.Windows.Forms.TabPage();
			this.DiaPrintPreview = new System.Windows.Forms.PrintPreviewDialog();
			this.DiaPageSetup = new System.Windows.Forms.PageSetupDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.wzGp2 = new System.Windows.Forms.GroupBox();
			this.btnWzDel = new System.Windows.Forms.Button();
			this.lstWz = new System.Windows.Forms.ListBox();
			this.wzGp1 = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.btnWzAdd = new System.Windows.Forms.Button();
			this.txtWzRight = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtWzCenter = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.txtWzLeft = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.cmbWzLeft = new System.Windows.Forms.ComboBox();
			this.cmbWzCenter = new System.Windows.Forms.ComboBox();
			this.cmbWzRight = new System.Windows.Forms.ComboBox();
			this.radioWzHeader = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.tabControl1.SuspendLayout();
			this.pageBase.SuspendLayout();
			this.pageJs.SuspendLayout();
			this.jsGp.SuspendLayout();
			this.pageYm.SuspendLayout();
			this.ymGp2.SuspendLayout();
			this.ymGp1.SuspendLayout();
			this.pageWz.SuspendLayout();
			this.pageFz.SuspendLayout();
			this.gpGp1.SuspendLayout();
			this.gpGp2.SuspendLayout();
			this.wzGp2.SuspendLayout();
			this.wzGp1.SuspendLayout();
			this.SuspendLayout();
			// 
			// Description
			// 
			this.Description.Name = "Description";
			this.Description.Size = new System.Drawing.Size(456, 24);
			this.Description.Text = "配置报表选项，点击完成直接打印";
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.pageBase);
			this.tabControl1.Controls.Add(this.pageJs);
			this.tabControl1.Controls.Add(this.pageYm);
			this.tabControl1.Controls.Add(this.pageWz);
			this.tabControl1.Controls.Add(this.pageFz);
			this.tabControl1.Controls.Add(this.pageYs);
			this.tabControl1.Location = new System.Drawing.Point(8, 32);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(592, 280);
			this.tabControl1.TabIndex = 1;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// pageBase
			// 
			this.pageBase.Controls.Add(this.button1);
			this.pageBase.Controls.Add(this.chkSave);
			this.pageBase.Controls.Add(this.button2);
			this.pageBase.Controls.Add(this.chkYs);
			this.pageBase.Controls.Add(this.chkFz);
			this.pageBase.Controls.Add(this.chkYm);
			this.pageBase.Controls.Add(this.chkWz);
			this.pageBase.Controls.Add(this.chkJs);
			this.pageBase.Controls.Add(this.txtTitle);
			this.pageBase.Controls.Add(this.label1);
			this.pageBase.Location = new System.Drawing.Point(4, 21);
			this.pageBase.Name = "pageBase";
			this.pageBase.Size = new System.Drawing.Size(584, 255);
			this.pageBase.TabIndex = 0;
			this.pageBase.Text = "基本属性";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(472, 32);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 23);
			this.button1.TabIndex = 23;
			this.button1.Text = "页面设置";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// chkSave
			// 
			this.chkSave.Location = new System.Drawing.Point(88, 198);
			this.chkSave.Name = "chkSave";
			this.chkSave.Size = new System.Drawing.Size(152, 24);
			this.chkSave.TabIndex = 22;
			this.chkSave.Text = "是否保存报表定义";
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(472, 64);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(88, 23);
			this.button2.TabIndex = 21;
			this.button2.Text = "打印预览";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// chkYs
			// 
			this.chkYs.Location = new System.Drawing.Point(88, 168);
			this.chkYs.Name = "chkYs";
			this.chkYs.Size = new System.Drawing.Size(112, 24);
			this.chkYs.TabIndex = 19;
			this.chkYs.Text = "是否自定义样式";
			// 
			// chkFz
			// 
			this.chkFz.Location = new System.Drawing.Point(88, 138);
			this.chkFz.Name = "chkFz";
			this.chkFz.Size = new System.Drawing.Size(112, 24);
			this.chkFz.TabIndex = 17;
			this.chkFz.Text = "是否需要分组";
			// 
			// chkYm
			// 
			this.chkYm.Location = new System.Drawing.Point(88, 48);
			this.chkYm.Name = "chkYm";
			this.chkYm.Size = new System.Drawing.Size(128, 24);
			this.chkYm.TabIndex = 15;
			this.chkYm.Text = "是否使用页眉页脚";
			// 
			// chkWz
			// 
			this.chkWz.Location = new System.Drawing.Point(88, 108);
			this.chkWz.Name = "chkWz";
			this.chkWz.Size = new System.Drawing.Size(152, 24);
			this.chkWz.TabIndex = 13;
			this.chkWz.Text = "是否使用表格标题尾注";
			// 
			// chkJs
			// 
			this.chkJs.Checked = true;
			this.chkJs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkJs.Location = new System.Drawing.Point(88, 78);
			this.chkJs.Name = "chkJs";
			this.chkJs.Size = new System.Drawing.Size(136, 24);
			this.chkJs.TabIndex = 12;
			this.chkJs.Text = "只打印特定的数据列";
			// 
			// txtTitle
			// 
			this.txtTitle.Location = new System.Drawing.Point(88, 8);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(232, 21);
			this.txtTitle.TabIndex = 1;
			this.txtTitle.Text = "";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "报表标题：";
			// 
			// pageJs
			// 
			this.pageJs.Controls.Add(this.btnJsUp);
			this.pageJs.Controls.Add(this.btnJsDown);
			this.pageJs.Controls.Add(this.lstJs);
			this.pageJs.Controls.Add(this.jsGp);
			this.pageJs.Location = new System.Drawing.Point(4, 21);
			this.pageJs.Name = "pageJs";
			this.pageJs.Size = new System.Drawing.Size(584, 255);
			this.pageJs.TabIndex = 2;
			this.pageJs.Text = "报表列";
			// 
			// btnJsUp
			// 
			this.btnJsUp.Location = new System.Drawing.Point(528, 112);
			this.btnJsUp.Name = "btnJsUp";
			this.btnJsUp.Size = new System.Drawing.Size(40, 23);
			this.btnJsUp.TabIndex = 8;
			this.btnJsUp.Text = "上移";
			this.btnJsUp.Click += new System.EventHandler(this.btnJsUp_Click);
			// 
			// btnJsDown
			// 
			this.btnJsDown.Location = new System.Drawing.Point(528, 144);
			this.btnJsDown.Name = "btnJsDown";
			this.btnJsDown.Size = new System.Drawing.Size(40, 24);
			this.btnJsDown.TabIndex = 7;
			this.btnJsDown.Text = "下移";
			this.btnJsDown.Click += new System.EventHandler(this.btnJsDown_Click);
			// 
			// lstJs
			// 
			this.lstJs.Location = new System.Drawing.Point(8, 112);
			this.lstJs.Name = "lstJs";
			this.lstJs.Size = new System.Drawing.Size(512, 132);
			this.lstJs.TabIndex = 1;
			this.lstJs.SelectedIndexChanged += new System.EventHandler(this.lstJs_SelectedIndexChanged);
			this.lstJs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstJs_ItemCheck);
			// 
			// jsGp
			// 
			this.jsGp.Controls.Add(this.chkjshj);
			this.jsGp.Controls.Add(this.txtJsWidth);
			this.jsGp.Controls.Add(this.label7);
			this.jsGp.Controls.Add(this.cmbJs);
			this.jsGp.Controls.Add(this.button3);
			this.jsGp.Controls.Add(this.txtJsTitle);
			this.jsGp.Controls.Add(this.label6);
			this.jsGp.Controls.Add(this.label5);
			this.jsGp.Location = new System.Drawing.Point(8, 8);
			this.jsGp.Name = "jsGp";
			this.jsGp.Size = new System.Drawing.Size(568, 96);
			this.jsGp.TabIndex = 0;
			this.jsGp.TabStop = false;
			this.jsGp.Text = "增加列(列的宽度为小数则认为是相对宽度)";
			// 
			// chkjshj
			// 
			this.chkjshj.Location = new System.Drawing.Point(192, 69);
			this.chkjshj.Name = "chkjshj";
			this.chkjshj.TabIndex = 10;
			this.chkjshj.Text = "是否需要合计";
			// 
			// txtJsWidth
			// 
			this.txtJsWidth.Location = new System.Drawing.Point(72, 66);
			this.txtJsWidth.Name = "txtJsWidth";
			this.txtJsWidth.Size = new System.Drawing.Size(112, 21);
			this.txtJsWidth.TabIndex = 9;
			this.txtJsWidth.Text = "";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 72);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(66, 17);
			this.label7.TabIndex = 8;
			this.label7.Text = "列的宽度：";
			// 
			// cmbJs
			// 
			this.cmbJs.Location = new System.Drawing.Point(72, 16);
			this.cmbJs.Name = "cmbJs";
			this.cmbJs.Size = new System.Drawing.Size(384, 20);
			this.cmbJs.TabIndex = 7;
			this.cmbJs.Text = "直接选择或者使用字段名的四则运算表达式";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(480, 16);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(80, 23);
			this.button3.TabIndex = 6;
			this.button3.Text = "修改/增加";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// txtJsTitle
			// 
			this.txtJsTitle.Location = new System.Drawing.Point(72, 40);
			this.txtJsTitle.Name = "txtJsTitle";
			this.txtJsTitle.Size = new System.Drawing.Size(112, 21);
			this.txtJsTitle.TabIndex = 3;
			this.txtJsTitle.Text = "";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(66, 17);
			this.label6.TabIndex = 2;
			this.label6.Text = "列的标题：";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 17);
			this.label5.TabIndex = 0;
			this.label5.Text = "可用列：";
			// 
			// pageYm
			// 
			this.pageYm.Controls.Add(this.ymGp2);
			this.pageYm.Controls.Add(this.ymGp1);
			this.pageYm.Location = new System.Drawing.Point(4, 21);
			this.pageYm.Name = "pageYm";
			this.pageYm.Size = new System.Drawing.Size(584, 255);
			this.pageYm.TabIndex = 1;
			this.pageYm.Text = "页眉页脚";
			// 
			// ymGp2
			// 
			this.ymGp2.Controls.Add(this.btnYmDel);
			this.ymGp2.Controls.Add(this.lstYM);
			this.ymGp2.Location = new System.Drawing.Point(8, 136);
			this.ymGp2.Name = "ymGp2";
			this.ymGp2.Size = new System.Drawing.Size(568, 112);
			this.ymGp2.TabIndex = 1;
			this.ymGp2.TabStop = false;
			// 
			// btnYmDel
			// 
			this.btnYmDel.Location = new System.Drawing.Point(472, 16);
			this.btnYmDel.Name = "btnYmDel";
			this.btnYmDel.TabIndex = 4;
			this.btnYmDel.Text = "删除";
			this.btnYmDel.Click += new System.EventHandler(this.btnYmDel_Click);
			// 
			// lstYM
			// 
			this.lstYM.ItemHeight = 12;
			this.lstYM.Location = new System.Drawing.Point(72, 16);
			this.lstYM.Name = "lstYM";
			this.lstYM.Size = new System.Drawing.Size(392, 88);
			this.lstYM.TabIndex = 2;
			// 
			// ymGp1
			// 
			this.ymGp1.Controls.Add(this.label9);
			this.ymGp1.Controls.Add(this.cmbymKind);
			this.ymGp1.Controls.Add(this.btnYMAdd);
			this.ymGp1.Controls.Add(this.txtRight);
			this.ymGp1.Controls.Add(this.label4);
			this.ymGp1.Controls.Add(this.txtCenter);
			this.ymGp1.Controls.Add(this.label3);
			this.ymGp1.Controls.Add(this.txtLeft);
			this.ymGp1.Controls.Add(this.label2);
			this.ymGp1.Location = new System.Drawing.Point(8, 8);
			this.ymGp1.Name = "ymGp1";
			this.ymGp1.Size = new System.Drawing.Size(568, 128);
			this.ymGp1.TabIndex = 0;
			this.ymGp1.TabStop = false;
			this.ymGp1.Text = "内容";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(24, 96);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(42, 17);
			this.label9.TabIndex = 8;
			this.label9.Text = "类型：";
			// 
			// cmbymKind
			// 
			this.cmbymKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbymKind.Items.AddRange(new object[] {
															 "第一页页眉",
															 "第一页页脚",
															 "偶数页页眉",
															 "偶数页页脚",
															 "奇数页页眉",
															 "奇数页页脚"});
			this.cmbymKind.Location = new System.Drawing.Point(72, 94);
			this.cmbymKind.Name = "cmbymKind";
			this.cmbymKind.Size = new System.Drawing.Size(392, 20);
			this.cmbymKind.TabIndex = 7;
			// 
			// btnYMAdd
			// 
			this.btnYMAdd.Location = new System.Drawing.Point(472, 16);
			this.btnYMAdd.Name = "btnYMAdd";
			this.btnYMAdd.TabIndex = 6;
			this.btnYMAdd.Text = "增加";
			this.btnYMAdd.Click += new System.EventHandler(this.btnYMAdd_Click);
			// 
			// txtRight
			// 
			this.txtRight.Location = new System.Drawing.Point(72, 68);
			this.txtRight.Name = "txtRight";
			this.txtRight.Size = new System.Drawing.Size(392, 21);
			this.txtRight.TabIndex = 5;
			this.txtRight.Text = "";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(24, 72);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(42, 17);
			this.label4.TabIndex = 4;
			this.label4.Text = "右边：";
			// 
			// txtCenter
			// 
			this.txtCenter.Location = new System.Drawing.Point(72, 42);
			this.txtCenter.Name = "txtCenter";
			this.txtCenter.Size = new System.Drawing.Size(392, 21);
			this.txtCenter.TabIndex = 3;
			this.txtCenter.Text = "";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(24, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 17);
			this.label3.TabIndex = 2;
			this.label3.Text = "居中：";
			// 
			// txtLeft
			// 
			this.txtLeft.Location = new System.Drawing.Point(72, 16);
			this.txtLeft.Name = "txtLeft";
			this.txtLeft.Size = new System.Drawing.Size(392, 21);
			this.txtLeft.TabIndex = 1;
			this.txtLeft.Text = "";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(24, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "左边：";
			// 
			// pageWz
			// 
			this.pageWz.Controls.Add(this.wzGp2);
			this.pageWz.Controls.Add(this.wzGp1);
			this.pageWz.Location = new System.Drawing.Point(4, 21);
			this.pageWz.Name = "pageWz";
			this.pageWz.Size = new System.Drawing.Size(584, 255);
			this.pageWz.TabIndex = 5;
			this.pageWz.Text = "表格标题尾注";
			// 
			// pageFz
			// 
			this.pageFz.Controls.Add(this.gpGp1);
			this.pageFz.Controls.Add(this.gpGp2);
			this.pageFz.Location = new System.Drawing.Point(4, 21);
			this.pageFz.Name = "pageFz";
			this.pageFz.Size = new System.Drawing.Size(584, 255);
			this.pageFz.TabIndex = 3;
			this.pageFz.Text = "分组";
			// 
			// gpGp1
			// 
			this.gpGp1.Controls.Add(this.chkGpStartNew);
			this.gpGp1.Controls.Add(this.chkGpSep);
			this.gpGp1.Controls.Add(this.chkGpShowHeader);
			this.gpGp1.Location = new System.Drawing.Point(8, 8);
			this.gpGp1.Name = "gpGp1";
			this.gpGp1.Size = new System.Drawing.Size(568, 56);
			this.gpGp1.TabIndex = 1;
			this.gpGp1.TabStop = false;
			this.gpGp1.Text = "相关参数设置";
			// 
			// chkGpStartNew
			// 
			this.chkGpStartNew.Enabled = false;
			this.chkGpStartNew.Location = new System.Drawing.Point(320, 24);
			this.chkGpStartNew.Name = "chkGpStartNew";
			this.chkGpStartNew.Size = new System.Drawing.Size(176, 24);
			this.chkGpStartNew.TabIndex = 8;
			this.chkGpStartNew.Text = "是否每个分组开始新的页";
			// 
			// chkGpSep
			// 
			this.chkGpSep.Location = new System.Drawing.Point(192, 24);
			this.chkGpSep.Name = "chkGpSep";
			this.chkGpSep.Size = new System.Drawing.Size(128, 24);
			this.chkGpSep.TabIndex = 7;
			this.chkGpSep.Text = "是否分离每个分组";
			this.chkGpSep.CheckedChanged += new System.EventHandler(this.chkGpSep_CheckedChanged);
			// 
			// chkGpShowHeader
			// 
			this.chkGpShowHeader.Checked = true;
			this.chkGpShowHeader.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkGpShowHeader.Location = new System.Drawing.Point(72, 24);
			this.chkGpShowHeader.Name = "chkGpShowHeader";
			this.chkGpShowHeader.Size = new System.Drawing.Size(120, 24);
			this.chkGpShowHeader.TabIndex = 6;
			this.chkGpShowHeader.Text = "是否显示组头";
			// 
			// gpGp2
			// 
			this.gpGp2.Controls.Add(this.radioGpDesc);
			this.gpGp2.Controls.Add(this.radioGpAsc);
			this.gpGp2.Controls.Add(this.btnGpUp);
			this.gpGp2.Controls.Add(this.btnGpDown);
			this.gpGp2.Controls.Add(this.btnGpDelete);
			this.gpGp2.Controls.Add(this.btnGpAdd);
			this.gpGp2.Controls.Add(this.lstGp);
			this.gpGp2.Controls.Add(this.cmbGpFieldList);
			this.gpGp2.Controls.Add(this.label8);
			this.gpGp2.Location = new System.Drawing.Point(8, 72);
			this.gpGp2.Name = "gpGp2";
			this.gpGp2.Size = new System.Drawing.Size(568, 176);
			this.gpGp2.TabIndex = 0;
			this.gpGp2.TabStop = false;
			this.gpGp2.Text = "可用的数据列";
			// 
			// radioGpDesc
			// 
			this.radioGpDesc.Location = new System.Drawing.Point(384, 24);
			this.radioGpDesc.Name = "radioGpDesc";
			this.radioGpDesc.Size = new System.Drawing.Size(56, 24);
			this.radioGpDesc.TabIndex = 12;
			this.radioGpDesc.Text = "降序";
			// 
			// radioGpAsc
			// 
			this.radioGpAsc.Checked = true;
			this.radioGpAsc.Location = new System.Drawing.Point(336, 24);
			this.radioGpAsc.Name = "radioGpAsc";
			this.radioGpAsc.Size = new System.Drawing.Size(56, 24);
			this.radioGpAsc.TabIndex = 11;
			this.radioGpAsc.TabStop = true;
			this.radioGpAsc.Text = "升序";
			// 
			// btnGpUp
			// 
			this.btnGpUp.Location = new System.Drawing.Point(472, 88);
			this.btnGpUp.Name = "btnGpUp";
			this.btnGpUp.Size = new System.Drawing.Size(72, 23);
			this.btnGpUp.TabIndex = 10;
			this.btnGpUp.Text = "上移";
			this.btnGpUp.Click += new System.EventHandler(this.btnGpUp_Click);
			// 
			// btnGpDown
			// 
			this.btnGpDown.Location = new System.Drawing.Point(472, 120);
			this.btnGpDown.Name = "btnGpDown";
			this.btnGpDown.Size = new System.Drawing.Size(72, 24);
			this.btnGpDown.TabIndex = 9;
			this.btnGpDown.Text = "下移";
			this.btnGpDown.Click += new System.EventHandler(this.btnGpDown_Click);
			// 
			// btnGpDelete
			// 
			this.btnGpDelete.Location = new System.Drawing.Point(472, 56);
			this.btnGpDelete.Name = "btnGpDelete";
			this.btnGpDelete.TabIndex = 4;
			this.btnGpDelete.Text = "删除";
			this.btnGpDelete.Click += new System.EventHandler(this.btnGpDelete_Click);
			// 
			// btnGpAdd
			// 
			this.btnGpAdd.Location = new System.Drawing.Point(472, 24);
			this.btnGpAdd.Name = "btnGpAdd";
			this.btnGpAdd.TabIndex = 3;
			this.btnGpAdd.Text = "增加";
			this.btnGpAdd.Click += new System.EventHandler(this.btnGpAdd_Click);
			// 
			// lstGp
			// 
			this.lstGp.ItemHeight = 12;
			this.lstGp.Location = new System.Drawing.Point(72, 48);
			this.lstGp.Name = "lstGp";
			this.lstGp.Size = new System.Drawing.Size(360, 112);
			this.lstGp.TabIndex = 2;
			this.lstGp.SelectedIndexChanged += new System.EventHandler(this.lstGp_SelectedIndexChanged);
			// 
			// cmbGpFieldList
			// 
			this.cmbGpFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGpFieldList.Location = new System.Drawing.Point(72, 24);
			this.cmbGpFieldList.Name = "cmbGpFieldList";
			this.cmbGpFieldList.Size = new System.Drawing.Size(256, 20);
			this.cmbGpFieldList.TabIndex = 1;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(16, 32);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(54, 17);
			this.label8.TabIndex = 0;
			this.label8.Text = "选择列：";
			// 
			// pageYs
			// 
			this.pageYs.Location = new System.Drawing.Point(4, 21);
			this.pageYs.Name = "pageYs";
			this.pageYs.Size = new System.Drawing.Size(584, 255);
			this.pageYs.TabIndex = 6;
			this.pageYs.Text = "自定义样式";
			// 
			// DiaPrintPreview
			// 
			this.DiaPrintPreview.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.DiaPrintPreview.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.DiaPrintPreview.ClientSize = new System.Drawing.Size(400, 300);
			this.DiaPrintPreview.Enabled = true;
			this.DiaPrintPreview.Icon = ((System.Drawing.Icon)(resources.GetObject("DiaPrintPreview.Icon")));
			this.DiaPrintPreview.Location = new System.Drawing.Point(132, 174);
			this.DiaPrintPreview.MinimumSize = new System.Drawing.Size(375, 250);
			this.DiaPrintPreview.Name = "DiaPrintPreview";
			this.DiaPrintPreview.TransparencyKey = System.Drawing.Color.Empty;
			this.DiaPrintPreview.Visible = false;
			// 
			// DiaPageSetup
			// 
			this.DiaPageSetup.Document = this.printDocument1;
			// 
			// wzGp2
			// 
			this.wzGp2.Controls.Add(this.btnWzDel);
			this.wzGp2.Controls.Add(this.lstWz);
			this.wzGp2.Location = new System.Drawing.Point(8, 136);
			this.wzGp2.Name = "wzGp2";
			this.wzGp2.Size = new System.Drawing.Size(568, 112);
			this.wzGp2.TabIndex = 3;
			this.wzGp2.TabStop = false;
			// 
			// btnWzDel
			// 
			this.btnWzDel.Location = new System.Drawing.Point(480, 16);
			this.btnWzDel.Name = "btnWzDel";
			this.btnWzDel.TabIndex = 4;
			this.btnWzDel.Text = "删除";
			this.btnWzDel.Click += new System.EventHandler(this.btnWzDel_Click);
			// 
			// lstWz
			// 
			this.lstWz.ItemHeight = 12;
			this.lstWz.Location = new System.Drawing.Point(72, 16);
			this.lstWz.Name = "lstWz";
			this.lstWz.Size = new System.Drawing.Size(400, 88);
			this.lstWz.TabIndex = 2;
			// 
			// wzGp1
			// 
			this.wzGp1.Controls.Add(this.radioButton2);
			this.wzGp1.Controls.Add(this.radioWzHeader);
			this.wzGp1.Controls.Add(this.cmbWzRight);
			this.wzGp1.Controls.Add(this.cmbWzCenter);
			this.wzGp1.Controls.Add(this.cmbWzLeft);
			this.wzGp1.Controls.Add(this.label10);
			this.wzGp1.Controls.Add(this.btnWzAdd);
			this.wzGp1.Controls.Add(this.txtWzRight);
			this.wzGp1.Controls.Add(this.label11);
			this.wzGp1.Controls.Add(this.txtWzCenter);
			this.wzGp1.Controls.Add(this.label12);
			this.wzGp1.Controls.Add(this.txtWzLeft);
			this.wzGp1.Controls.Add(this.label13);
			this.wzGp1.Location = new System.Drawing.Point(8, 7);
			this.wzGp1.Name = "wzGp1";
			this.wzGp1.Size = new System.Drawing.Size(568, 129);
			this.wzGp1.TabIndex = 2;
			this.wzGp1.TabStop = false;
			this.wzGp1.Text = "内容(在内容中如果包含%D，则必须在对应的下拉框中选择数据字段)";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(24, 107);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(42, 17);
			this.label10.TabIndex = 8;
			this.label10.Text = "类型：";
			// 
			// btnWzAdd
			// 
			this.btnWzAdd.Location = new System.Drawing.Point(480, 19);
			this.btnWzAdd.Name = "btnWzAdd";
			this.btnWzAdd.TabIndex = 6;
			this.btnWzAdd.Text = "增加";
			this.btnWzAdd.Click += new System.EventHandler(this.btnWzAdd_Click);
			// 
			// txtWzRight
			// 
			this.txtWzRight.Location = new System.Drawing.Point(72, 72);
			this.txtWzRight.Name = "txtWzRight";
			this.txtWzRight.Size = new System.Drawing.Size(256, 21);
			this.txtWzRight.TabIndex = 5;
			this.txtWzRight.Text = "";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(24, 80);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(42, 17);
			this.label11.TabIndex = 4;
			this.label11.Text = "右边：";
			// 
			// txtWzCenter
			// 
			this.txtWzCenter.Location = new System.Drawing.Point(72, 46);
			this.txtWzCenter.Name = "txtWzCenter";
			this.txtWzCenter.Size = new System.Drawing.Size(256, 21);
			this.txtWzCenter.TabIndex = 3;
			this.txtWzCenter.Text = "";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(24, 53);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(42, 17);
			this.label12.TabIndex = 2;
			this.label12.Text = "居中：";
			// 
			// txtWzLeft
			// 
			this.txtWzLeft.Location = new System.Drawing.Point(72, 20);
			this.txtWzLeft.Name = "txtWzLeft";
			this.txtWzLeft.Size = new System.Drawing.Size(256, 21);
			this.txtWzLeft.TabIndex = 1;
			this.txtWzLeft.Text = "";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(24, 26);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(42, 17);
			this.label13.TabIndex = 0;
			this.label13.Text = "左边：";
			// 
			// cmbWzLeft
			// 
			this.cmbWzLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWzLeft.Location = new System.Drawing.Point(328, 20);
			this.cmbWzLeft.Name = "cmbWzLeft";
			this.cmbWzLeft.Size = new System.Drawing.Size(144, 20);
			this.cmbWzLeft.TabIndex = 9;
			// 
			// cmbWzCenter
			// 
			this.cmbWzCenter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWzCenter.Location = new System.Drawing.Point(328, 46);
			this.cmbWzCenter.Name = "cmbWzCenter";
			this.cmbWzCenter.Size = new System.Drawing.Size(144, 20);
			this.cmbWzCenter.TabIndex = 10;
			// 
			// cmbWzRight
			// 
			this.cmbWzRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWzRight.Location = new System.Drawing.Point(328, 72);
			this.cmbWzRight.Name = "cmbWzRight";
			this.cmbWzRight.Size = new System.Drawing.Size(144, 20);
			this.cmbWzRight.TabIndex = 11;
			// 
			// radioWzHeader
			// 
			this.radioWzHeader.Checked = true;
			this.radioWzHeader.Location = new System.Drawing.Point(72, 100);
			this.radioWzHeader.Name = "radioWzHeader";
			this.radioWzHeader.Size = new System.Drawing.Size(72, 24);
			this.radioWzHeader.TabIndex = 12;
			this.radioWzHeader.TabStop = true;
			this.radioWzHeader.Text = "表头";
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point(136, 100);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(72, 24);
			this.radioButton2.TabIndex = 13;
			this.radioButton2.Text = "表尾";
			// 
			// StepReport
			// 
			this.Controls.Add(this.tabControl1);
			this.Name = "StepReport";
			this.NextStep = "StepFinish";
			this.PreviousStep = "StepWhere";
			this.StepTitle = "第四步：配置报表";
			this.ShowStep += new System.EventHandler(this.StepReport_ShowStep);
			this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.StepReport_ValidateStep);
			this.Controls.SetChildIndex(this.tabControl1, 0);
			this.Controls.SetChildIndex(this.Description, 0);
			this.tabControl1.ResumeLayout(false);
			this.pageBase.ResumeLayout(false);
			this.pageJs.ResumeLayout(false);
			this.jsGp.ResumeLayout(false);
			this.pageYm.ResumeLayout(false);
			this.ymGp2.ResumeLayout(false);
			this.ymGp1.ResumeLayout(false);
			this.pageWz.ResumeLayout(false);
			this.pageFz.ResumeLayout(false);
			this.gpGp1.ResumeLayout(false);
			this.gpGp2.ResumeLayout(false);
			this.wzGp2.ResumeLayout(false);
			this.wzGp1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs each time the step is shown. It rebuilds the column options and the field lists
		/// from the current data. Page header, table title and group settings are not cleared, so
		/// they carry over when the user goes back and returns.
		/// </summary>
		private void StepReport_ShowStep(object sender, System.EventArgs e)
		{
			// The cast yields null when the step found is not a StepWhere, which this method
			// treats as fatal.
			StepWhere step=this.Wizard.GetStep("StepWhere") as StepWhere;
			if(step==null)
			{
				throw new ApplicationException("意外的错误向导不能正确运行");
			}
			this.Data=step.Data;
			this.cmbymKind.SelectedIndex=0;
			this.optionJs.Clear();
			this.cmbGpFieldList.Items.Clear();
			// One option per data column, with the caption as title, no width, shown, no total,
			// and the short type name.
			for(int i=0;i<this.Data.Tables[0].Columns.Count;i++)
			{
				ArrayList list=new ArrayList();
				list.Add(this.Data.Tables[0].Columns[i].Caption);
				list.Add("");
				list.Add(true);

				list.Add(false);

				string StrType=this.Data.Tables[0].Columns[i].DataType.ToString();
				// Keeps the text after the first dot of the type name. For example, "System.Int32"
				// gives "Int32"; a name with no dot is kept whole, because IndexOf returns -1 and
				// the start becomes 0.
				list.Add(StrType.Substring(StrType.IndexOf(".")+1));
				this.optionJs.Add(this.Data.Tables[0].Columns[i].ColumnName,list);
				this.cmbGpFieldList.Items.Add(this.Data.Tables[0].Columns[i].ColumnName);
			}
			// The %D field boxes list an empty choice, for a text with no field, then the columns.
			foreach(ComboBox cmb in new ComboBox[]{this.cmbWzLeft,this.cmbWzCenter,this.cmbWzRight})
			{
				cmb.Items.Clear();
				cmb.Items.Add("");
				foreach(object StrField in this.cmbGpFieldList.Items)
				{
					cmb.Items.Add(StrField);
				}
				cmb.SelectedIndex=0;
			}
			// RefreshJs must run after optionJs is filled, since it draws lstJs and cmbJs from it.
			this.RefreshJs();
			this.cmbGpFieldList.SelectedIndex=0;
		}

		private void btnYMAdd_Click(object sender, System.EventArgs e)
		{
			string[] newl={this.txtLeft.Text.Trim(),this.txtCenter.Text.Trim(),this.txtRight.Text.Trim()};
			// The kind text is the key, so adding a second header for a kind already present is
			// refused rather than overwritten.
			if(!this.optionYeMei.Contains(this.cmbymKind.Text))
			{
				this.optionYeMei.Add(this.cmbymKind.Text,newl);
				this.RefreshListYm();
			}
			else
			{
				MessageBox.Show("已经包含了这个值的设置，要替换必须首先删除这个值！");
			}
		}

		private void btnYmDel_Click(object sender, System.EventArgs e)
		{
			if(this.lstYM.SelectedIndex<0)
			{
				MessageBox.Show("选择一个需要删除的页眉或者页脚");
			}
			else
			{
				// Rows read "kind：left   centre   right" as written by RefreshListYm. The kind
				// texts hold no full-width colon, so the text before the first one is the key.
				string StrKey=this.lstYM.Items[this.lstYM.SelectedIndex].ToString();
				
				StrKey=StrKey.Substring(0,StrKey.IndexOf("："));
				this.optionYeMei.Remove(StrKey);
				this.RefreshListYm();
			}
		}

		private void btnWzAdd_Click(object sender, System.EventArgs e)
		{
			// An entry holds 表头 or 表尾, then the left, centre and right texts, each followed by
			// the field whose value replaces its %D.
			string[] newl={this.radioWzHeader.Checked?"表头":"表尾",this.txtWzLeft.Text.Trim(),this.cmbWzLeft.Text,this.txtWzCenter.Text.Trim(),this.cmbWzCenter.Text,this.txtWzRight.Text.Trim(),this.cmbWzRight.Text};
			this.optionWz.Add(newl);
			this.lstWz.Items.Add(newl[0]+"："+newl[1]+"["+newl[2]+"]   "+newl[3]+"["+newl[4]+"]   "+newl[5]+"["+newl[6]+"]");
		}

		private void btnWzDel_Click(object sender, System.EventArgs e)
		{
			if(this.lstWz.SelectedIndex<0)
			{
				MessageBox.Show("选择一个需要删除的表格标题或者尾注");
			}
			else
			{
				// The option is removed before the list row, while SelectedIndex still names the
				// row. Removing the row first would change the selection, and the two lists would
				// fall out of step.
				this.optionWz.RemoveAt(this.lstWz.SelectedIndex);
				this.lstWz.Items.RemoveAt(this.lstWz.SelectedIndex);
			}
		}

		/// <summary>
		/// Adds a new column expression or updates an existing column option from the editor
		/// fields, keeping the entry's place in the order.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			if(this.cmbJs.Text.Trim().Equals("直接选择或者输入字段名的四则运算表达式"))
			{
				MessageBox.Show("输入一个标准的四则表达式或者直接选择字段名称");
				return;
			}
			// Square brackets are refused because lstJs_ItemCheck and lstJs_SelectedIndexChanged
			// recover the key from the list text after its last "[".
			if(this.cmbJs.Text.IndexOf("[")>=0 || this.cmbJs.Text.IndexOf("]")>=0)
			{
				MessageBox.Show("四则表达式中不要使用中括号");
				return;
			}
			// An empty width is allowed and stays empty. Any other text must parse as a float, so
			// BuildReport's later float.Parse succeeds on it.
			if(!this.txtJsWidth.Text.Trim().Equals(""))
			{
				try
				{
					float.Parse(this.txtJsWidth.Text.Trim());
				}
				catch
				{
					MessageBox.Show("在宽度中请输入数值，可以是小数");
					return;
				}
			}
			string StrKey=this.cmbJs.Text.Trim();
			ArrayList list=new ArrayList();
			bool blnShow=true;
			// A new key is appended at the end with shown set true and type "Single". An existing
			// key keeps its index, shown flag and type; only its title, width and total flag come
			// from the editor.
			int IIndex=this.optionJs.Count;
			string StrType="Single";
			if(this.optionJs.Contains(StrKey))
			{
				IIndex=this.optionJs.GetIndex(StrKey);
				ArrayList tmplist=(ArrayList)this.optionJs[StrKey];
				blnShow=(bool)tmplist[2];
				StrType=(string)tmplist[4];
				this.optionJs.Remove(StrKey);
			}
			// With no title entered, the key itself becomes the column title.
			if(this.txtJsTitle.Text.Trim().Equals(""))
			{
				list.Add(StrKey);
			}
			else
			{
				list.Add(this.txtJsTitle.Text.Trim());
			}
			list.Add(this.txtJsWidth.Text);

			list.Add(blnShow);

			list.Add(this.chkjshj.Checked);

			list.Add(StrType);

			this.optionJs.Add(StrKey,list,IIndex);

			this.RefreshJs();
		}

		/// <summary>
		/// ItemCheck is raised before the check state changes. An index that is not yet in
		/// CheckedIndices is therefore about to be checked, and the shown flag is set to the new
		/// state.
		/// </summary>
		private void lstJs_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if(this.lstJs.SelectedIndex<0)
			{
				return;
			}
			string StrKey=this.lstJs.SelectedItem.ToString();
			// "[数据列:" is five characters long, so adding 5 to its position skips it. The next line
			// drops the closing "]". For example, "1.Name [类型:String]  [宽度:未指定]  [数据列:Name]"
			// yields "Name".
			StrKey=StrKey.Substring(StrKey.LastIndexOf("[")+5);
			StrKey=StrKey.Substring(0,StrKey.Length-1);
			ArrayList list=(ArrayList)this.optionJs[StrKey];
			if(!this.lstJs.CheckedIndices.Contains(this.lstJs.SelectedIndex))
			{
				//选择时
				list[2]=true;
			}
			else
			{
				//取消选择时
				list[2]=false;
			}
		}

		private void lstJs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.lstJs.SelectedIndex<0)
			{
				return;
			}
			string StrKey=this.lstJs.SelectedItem.ToString();
			StrKey=StrKey.Substring(StrKey.LastIndexOf("[")+5);
			StrKey=StrKey.Substring(0,StrKey.Length-1);
			ArrayList list=(ArrayList)this.optionJs[StrKey];
			// Loads the selected option into the editor so button3 can update it.
			this.cmbJs.Text=StrKey;
			this.txtJsTitle.Text=(string)list[0];
			this.txtJsWidth.Text=(string)list[1];
			this.chkjshj.Checked=(bool)list[3];
			// The first row cannot move up and the last cannot move down. With a single row, index
			// 0 matches first, so only Down is enabled.
			if(this.lstJs.SelectedIndex==0)
			{
				this.btnJsUp.Enabled=false;
				this.btnJsDown.Enabled=true;
			}
			else if(this.lstJs.SelectedIndex==(this.optionJs.Count-1))
			{
				this.btnJsUp.Enabled=true;
				this.btnJsDown.Enabled=false;
			}
			else
			{
				this.btnJsUp.Enabled=true;
				this.btnJsDown.Enabled=true;
			}
		}

		/// <summary>
		/// Redraws lstJs and cmbJs from optionJs in order, numbering rows from 1 and setting each
		/// check box from the shown flag.
		/// </summary>
		private void RefreshJs()
		{
			// The selection is saved before the lists are cleared. Clearing resets it, and the
			// saved index is restored at the end.
			int Pos=this.lstJs.SelectedIndex;
			this.cmbJs.Items.Clear();
			this.lstJs.Items.Clear();
			this.cmbJs.Items.Add("直接选择或者输入字段名的四则运算表达式");
			
			for(int i=0;i<this.optionJs.Count;i++)
			{
				string StrKey=(string) this.optionJs.GetKey(i);
				this.cmbJs.Items.Add(StrKey);
				ArrayList list=(ArrayList)this.optionJs[StrKey];
				if(((string)list[1]).Trim().Equals(""))
				{
					this.lstJs.Items.Add((i+1).ToString()+"."+list[0]+" [类型:"+(string)list[4]+"]  [宽度:未指定]  [数据列:"+StrKey+"]",(bool)list[2]);
				}
				else
				{
					this.lstJs.Items.Add((i+1).ToString()+"."+list[0]+" [类型:"+(string)list[4]+"]  [宽度:"+list[1]+"]  [数据列:"+StrKey+"]",(bool)list[2]);
				}
				
			}
			// Item 0 is the prompt text, so the editor is left showing the prompt with empty
			// fields.
			this.cmbJs.SelectedIndex=0;
			this.txtJsTitle.Text="";
			this.txtJsWidth.Text="";
			this.chkjshj.Checked=false;
			// Setting SelectedIndex fires lstJs_SelectedIndexChanged, which refills the editor
			// from that row. An index that no longer exists throws, and the throw is ignored.
			try
			{
				this.lstJs.SelectedIndex=Pos;
			}
			catch
			{}
		}

		private void btnJsUp_Click(object sender, System.EventArgs e)
		{
			if(this.lstJs.SelectedIndex<0)
			{
				MessageBox.Show("必须选择一个可以向上移动的列");
				return;
			}
			// The selection index doubles as the position in optionJs, since RefreshJs lists the
			// options in their stored order.
			this.optionJs.MoveUp(this.lstJs.SelectedIndex);
			this.RefreshJs();
		}

		private void btnJsDown_Click(object sender, System.EventArgs e)
		{
			if(this.lstJs.SelectedIndex<0)
			{
				MessageBox.Show("必须选择一个可以向上移动的列");
				return;
			}
			this.optionJs.MoveDown(this.lstJs.SelectedIndex);
			this.RefreshJs();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// The dialog edits printDocument1, whose page settings BuildReport copies into each
			// report.
			this.DiaPageSetup.ShowDialog();
		}

		private void StepReport_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// 完成 prints directly; a failed build, or an error while printing, keeps the wizard open.
			if(this.BuildReport())
			{
				try
				{
					this.report.Print();
				}
				catch(Exception error)
				{
					MessageBox.Show("打印报表出错！"+error.Message,"错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel=true;
				}
			}
			else
			{
				e.Cancel=true;
			}
		}

		/// <summary>
		/// Preview builds a fresh report and shows it only when every column and title was added
		/// without error.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			if(this.BuildReport())
			{
				this.DiaPrintPreview.Document=this.report;
				this.DiaPrintPreview.ShowDialog();
			}
		}

		/// <summary>
		/// The base-page checkboxes take effect on the other pages only when the tab changes, and
		/// only the pages for header/footer, columns and groups are switched. Enabling also turns
		/// on both Up and Down until a row is selected.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!this.chkYm.Checked)
			{
				this.ymGp1.Enabled=false;
				this.ymGp2.Enabled=false;
			}
			else
			{
				this.ymGp1.Enabled=true;
				this.ymGp2.Enabled=true;
			}
			if(!this.chkJs.Checked)
			{
				this.lstJs.Enabled=false;
				this.jsGp.Enabled=false;
				this.btnJsDown.Enabled=false;
				this.btnJsUp.Enabled=false;
			}
			else
			{
				this.lstJs.Enabled=true;
				this.jsGp.Enabled=true;
				this.btnJsDown.Enabled=true;
				this.btnJsUp.Enabled=true;
			}

			if(this.chkFz.Checked)
			{
				this.gpGp1.Enabled=true;
				this.gpGp2.Enabled=true;
			}
			else
			{
				this.gpGp1.Enabled=false;
				this.gpGp2.Enabled=false;
			}
		}
		/// <summary>
		/// Returns false when any column or table title fails. Each failure is reported and the
		/// rest are still tried, so one run shows every error.
		/// </summary>
		private bool BuildReport()
		{
			bool blnTmp=true;
			// A copy, because an expression column is added to the report's table: each build
			// starts again from the fetched data.
			report=new Report(this.Data.Tables[0].Copy().DefaultView);
			// This copy from printDocument1 is how the page setup dialog's settings reach the
			// report.
			report.DefaultPageSettings=printDocument1.DefaultPageSettings;
			report.ReportHeader=this.txtTitle.Text;
			if(this.chkYm.Checked)
			{
				// Kinds with no entry print blank, as each slot starts as three empty strings.
				string[] ymFirstHeader={"","",""};
				string[] ymFirstFooter={"","",""};
				string[] ymOddHeader={"","",""};
				string[] ymOddFooter={"","",""};
				string[] ymEvenHeader={"","",""};
				string[] ymEvenFooter={"","",""};
				foreach(string StrKey in this.optionYeMei.Keys)
				{
					switch (StrKey)
					{
						case "第一页页眉":
						{
							ymFirstHeader=(string[])this.optionYeMei[StrKey];
							break;
						}
						case "第一页页脚":
						{
							ymFirstFooter=(string[])this.optionYeMei[StrKey];
							break;
						}
						case "奇数页页眉":
						{
							ymOddHeader=(string[])this.optionYeMei[StrKey];
							break;
						}
						case "奇数页页脚":
						{
							ymOddFooter=(string[])this.optionYeMei[StrKey];
							break;
						}
						case "偶数页页眉":
						{
							ymEvenHeader=(string[])this.optionYeMei[StrKey];
							break;
						}
						case "偶数页页脚":
						{
							ymEvenFooter=(string[])this.optionYeMei[StrKey];
							break;
						}
					}
				}
				// The report takes the first-page texts, then even-page, then odd-page, each as
				// left, centre and right.
				report.AddPageHeader(ymFirstHeader[0],ymFirstHeader[1],ymFirstHeader[2],ymEvenHeader[0],ymEvenHeader[1],ymEvenHeader[2],ymOddHeader[0],ymOddHeader[1],ymOddHeader[2]);
				report.AddPageFooter(ymFirstFooter[0],ymFirstFooter[1],ymFirstFooter[2],ymEvenFooter[0],ymEvenFooter[1],ymEvenFooter[2],ymOddFooter[0],ymOddFooter[1],ymOddFooter[2]);
			}
			if(this.chkJs.Checked)
			{
				for(int i=0;i<this.optionJs.Count;i++)
				{
					string StrKey=(string)this.optionJs.GetKey(i);
					ArrayList list=(ArrayList)this.optionJs[StrKey];
					bool blnShow=(bool)list[2];
					if(blnShow)
					{
						// True when the key matches no column of the table, that is, when it is an
						// expression typed into cmbJs.
						bool blnDefaultField=true;
						for(int k=0;k<this.Data.Tables[0].Columns.Count;k++)
						{
							if(this.Data.Tables[0].Columns[k].ColumnName.Equals(StrKey))
							{
								blnDefaultField=false;
								break;
							}
						}
						string StrWidth=(string)list[1];
						// An empty width is passed as 0.
						float fltWidth=0;
						if(!StrWidth.Equals(""))
						{
							fltWidth=float.Parse(StrWidth);
						}
						try
						{
							report.AddReportColumn(StrKey,(string)list[0],fltWidth,(bool)list[3],blnDefaultField);
						}
						catch(Exception error)
						{
							MessageBox.Show("增加报表列出错！"+error.Message,"错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
							blnTmp=false;
						}
					}
				}
			}
			else
			{
				// Without column options, every table column is added in table order under its
				// caption.
				for(int i=0;i<this.Data.Tables[0].Columns.Count;i++)
				{
					report.AddReportColumn(this.Data.Tables[0].Columns[i].ColumnName,this.Data.Tables[0].Columns[i].Caption);
				}
			}
			if(this.chkWz.Checked)
			{
				foreach(string[] values in this.optionWz)
				{
					// A field that is not a column throws, and is reported like a failing column.
					try
					{
						if(values[0].Equals("表头"))
						{
							report.AddTableTitle(values[1],values[2],values[3],values[4],values[5],values[6]);
						}
						else
						{
							report.AddTableTailor(values[1],values[2],values[3],values[4],values[5],values[6]);
						}
					}
					catch(Exception error)
					{
						MessageBox.Show("增加表格标题尾注出错！"+error.Message,"错误",MessageBoxButtons.OK,MessageBoxIcon.Error);
						blnTmp=false;
					}
				}
			}

			//增加分组
			if(this.chkFz.Checked)
			{
				for(int i=0;i<this.optionGp.Count;i++)
				{
					string StrKey=(string)this.optionGp.GetKey(i);
					// The group order is the order of optionGp. The stored true selects ascending.
					report.AddGroup(StrKey,(bool)this.optionGp[StrKey]?Sorts.Asc:Sorts.Desc);
				}
				report.ShowGroupHeader=this.chkGpShowHeader.Checked;
				report.SeparateGroup=this.chkGpSep.Checked;
				// The new-page option is applied only when groups are separated, matching how
				// chkGpSep_CheckedChanged enables it.
				if(this.chkGpSep.Checked)
				{
					report.SeparateStartNewPage=this.chkGpStartNew.Checked;
				}
			}
			return blnTmp;
		}
		

		/// <summary>
		/// Lists one row per kind, in Hashtable order rather than the order they were added.
		/// </summary>
		private void RefreshListYm()
		{
			this.lstYM.Items.Clear();
			foreach (string StrKey in this.optionYeMei.Keys)
			{
				string[] values=(string[])this.optionYeMei[StrKey];
				string StrVal=StrKey+"："+values[0]+"   "+values[1]+"    "+values[2];
				this.lstYM.Items.Add(StrVal);
			}
		}

		private void chkGpSep_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.chkGpSep.Checked)
			{
				this.chkGpStartNew.Enabled=true;
			}
			else
			{
				this.chkGpStartNew.Enabled=false;
			}
		}

		private void btnGpAdd_Click(object sender, System.EventArgs e)
		{
			// Any earlier entry for the field is dropped before it is added again, so adding a
			// field twice updates its sort direction instead of leaving two entries. A failed
			// removal is ignored.
			try
			{
				this.optionGp.Remove(this.cmbGpFieldList.Text);
			}
			catch
			{}
			this.optionGp.Add(this.cmbGpFieldList.Text,this.radioGpAsc.Checked);
			this.RefreshGp();
		}
		private void RefreshGp()
		{
			this.lstGp.Items.Clear();
			for(int i=0;i<this.optionGp.Count;i++)
			{
				this.lstGp.Items.Add((string)this.optionGp.GetKey(i));
			}
		}

		private void btnGpDelete_Click(object sender, System.EventArgs e)
		{
			if(this.lstGp.SelectedIndex<0)
			{
				return;
			}
			// The row index is mapped back to the key by position, since RefreshGp lists keys in
			// optionGp order.
			this.optionGp.Remove(this.optionGp.GetKey(this.lstGp.SelectedIndex));
			this.RefreshGp();
		}

		private void btnGpUp_Click(object sender, System.EventArgs e)
		{
			if(this.lstGp.SelectedIndex<0)
			{
				return;
			}
			this.optionGp.MoveUp(this.lstGp.SelectedIndex);
			this.RefreshGp();
		}

		private void btnGpDown_Click(object sender, System.EventArgs e)
		{
			if(this.lstGp.SelectedIndex<0)
			{
				return;
			}
			this.optionGp.MoveDown(this.lstGp.SelectedIndex);
			this.RefreshGp();
		}

		private void lstGp_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.lstGp.SelectedIndex<0)
			{
				return;
			}
			string StrKey=(string)this.lstGp.Items[this.lstGp.SelectedIndex];
			bool blnAsc=(bool)this.optionGp[StrKey];
			this.cmbGpFieldList.Text=StrKey;
			// Clearing the Asc button does not check Desc by itself, so a descending group sets
			// Desc explicitly.
			this.radioGpAsc.Checked=blnAsc;
			if(!blnAsc)
			{
				this.radioGpDesc.Checked=true;
			}
			// Same first, last and middle rule as lstJs_SelectedIndexChanged, applied to the group
			// buttons.
			if(this.lstGp.SelectedIndex==0)
			{
				this.btnGpUp.Enabled=false;
				this.btnGpDown.Enabled=true;
			}
			else if(this.lstGp.SelectedIndex==(this.optionGp.Count-1))
			{
				this.btnGpUp.Enabled=true;
				this.btnGpDown.Enabled=false;
			}
			else
			{
				this.btnGpUp.Enabled=true;
				this.btnGpDown.Enabled=true;
			}
		}
	}
}
