// Stand-in for System.Windows.Forms.PrintPreviewDialog: under Mono the dialog's print button only
// writes "do print here" to the console. This is Mono's own dialog with that button printing the
// previewed document to the default printer. Compiled into newTest and Telnoro.ReportPrint, where
// the type in the project's source wins over the framework's (warning CS0436).
extern alias swf;

namespace System.Windows.Forms
{
	internal class PrintPreviewDialog : swf::System.Windows.Forms.PrintPreviewDialog
	{
		public PrintPreviewDialog()
		{
			((ToolBar)Controls[0]).ButtonClick += new ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
		}

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Mono tags its buttons with their index; 0 is the print button.
			if (e.Button.Tag is int && (int)e.Button.Tag == 0)
			{
				// The preview leaves its own controller on the document; print to the printer.
				this.Document.PrintController = new System.Drawing.Printing.StandardPrintController();
				this.Document.Print();
			}
		}
	}
}
