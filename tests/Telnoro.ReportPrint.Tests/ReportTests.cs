// MainForm's report jobs (page setup, preview with each option, print from the preview), run as the
// program joins them, a Report built in code as MainForm builds it, and the rules of Caculate. Printed
// pages are read back from the PDF printer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using newTest;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telnoro.ReportPrint.Tests
{
	public class ReportTests
	{
		private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>
		/// Ticks MainForm's boxes, clicks Report类打印预览 and hands the shown preview dialog and
		/// its report to the check.
		/// </summary>
		private static void Preview(string boxes, Action<MainForm> setup, Action<Form, Report> check)
		{
			using (MainForm form = new MainForm())
			{
				foreach (string box in boxes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					((CheckBox)typeof(MainForm).GetField(box, Private).GetValue(form)).Checked = true;
				}
				setup(form);
				Form dialog = (Form)typeof(MainForm).GetField("printPreviewDialog1", Private).GetValue(form);
				Exception error = null;
				EventHandler shown = (s, e) =>
				{
					try
					{
						check(dialog, (Report)dialog.GetType().GetProperty("Document").GetValue(dialog));
					}
					catch (Exception ex)
					{
						error = ex;
					}
					dialog.Close();
				};
				dialog.Shown += shown;
				typeof(MainForm).GetMethod("button4_Click", Private).Invoke(form, new object[] { null, EventArgs.Empty });
				if (error != null)
				{
					throw error;
				}
			}
		}

		internal static int CountPages(PrintDocument document)
		{
			PreviewPrintController controller = new PreviewPrintController();
			document.PrintController = controller;
			document.Print();
			return controller.GetPreviewPageInfo().Length;
		}

		/// <summary>
		/// Runs the print and returns the text of the PDF it leaves in $HOME/PDF.
		/// </summary>
		internal static string PrintedText(Action print, string options = "-layout")
		{
			string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			Directory.CreateDirectory(dir);
			HashSet<string> before = new HashSet<string>(Directory.GetFiles(dir));
			print();
			for (int i = 0; i < 300; i++)
			{
				Thread.Sleep(200);
				string file = Directory.GetFiles(dir).FirstOrDefault(f => !before.Contains(f));
				if (file == null)
				{
					continue;
				}
				Process p = Process.Start(new ProcessStartInfo("pdftotext", options + " \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
				string text = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				if (p.ExitCode == 0 && text.Trim().Length > 0)
				{
					return text;
				}
			}
			throw new TimeoutException("no PDF came from the printer");
		}

		private static string PrintFromPreview(string boxes)
		{
			string text = null;
			Preview(boxes, f => { }, (dialog, report) => text = PrintedText(() =>
			{
				ToolBar bar = (ToolBar)dialog.Controls[0];
				typeof(ToolBar).GetMethod("OnButtonClick", Private).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.Buttons[0]) });
			}));
			return text;
		}

		private static int Count(string text, string part)
		{
			return Regex.Matches(text, Regex.Escape(part)).Count;
		}

		[Fact]
		public void PageSetupChoiceReachesThePreview()
		{
			// Margins of 4.5 inches above and below leave room for a few rows a page: five pages, not two.
			Preview("", f => ((ReportDocument)typeof(MainForm).GetField("reportDocument1", Private).GetValue(f)).DefaultPageSettings.Margins = new Margins(100, 100, 450, 450),
				(dialog, report) => Assert.Equal(5, CountPages(report)));
		}

		[Fact]
		public void PreviewPrintsTableOverTwoPagesWithTotals()
		{
			Preview("", f => { }, (dialog, report) => Assert.Equal(2, CountPages(report)));
			string text = PrintFromPreview("");
			Assert.Contains("Telnoro.ReportPrint组件测试", text);
			Assert.Equal(2, Count(text, "总奖金"));
			Assert.Equal(24, Count(text, "145.2"));
			Assert.Equal(24, Count(text, "12.10"));
			Assert.Matches(@"合计:\s+288\s+290.40\s+3484.8", text);
		}

		[Fact]
		public void GroupsAreSortedHeadedAndSubtotalled()
		{
			string text = PrintFromPreview("chkGroup,ckShowhead");
			Assert.True(text.IndexOf("Albert-Einstein") < text.IndexOf("Pablo-Picasso"));
			Assert.True(text.IndexOf("Pablo-Picasso") < text.IndexOf("Pablo-Chaplin"));
			Assert.Equal(15, Count(text, "小计:"));
			Assert.Matches(@"小计:\s+24\s+24.20\s+290.4", text);
			Assert.Equal(1, Count(text, "合计:"));
			Preview("chkGroup,cksep,cknew", f => { }, (dialog, report) => Assert.Equal(15, CountPages(report)));
		}

		[Fact]
		public void SeparatedGroupsRepeatTheHeadingAndDropTheGrandTotal()
		{
			string text = PrintFromPreview("chkGroup,cksep");
			Assert.Equal(15, Count(text, "Telnoro.ReportPrint组件测试"));
			Assert.Equal(0, Count(text, "合计:"));
		}

		[Fact]
		public void PageHeaderAndFooterCarryThePageNumber()
		{
			string text = PrintFromPreview("chkPageHeader");
			Assert.Equal(2, Count(text, "欢迎使用Telnoro.ReportPrint"));
			Assert.Contains("这是第-1-页", text);
			Assert.Contains("这是第-2-页", text);
		}

		[Fact]
		public void TextFieldsShowTheFirstRowAboveAndBelowTheTable()
		{
			string text = PrintFromPreview("chktxt");
			Assert.True(text.IndexOf("姓氏:Thedodore") < text.IndexOf("姓名二"));
			Assert.Contains("年龄:12", text);
			Assert.True(text.IndexOf("所在单位:示例科技公司") > text.LastIndexOf("合计:"));
		}

		[Fact]
		public void NullTotalsGroupKeysExpressionNamesAndWidthsAfterAPageChange()
		{
			DataTable t = new DataTable();
			t.Columns.Add("A");
			t.Columns.Add("B");
			t.Columns.Add("Price", typeof(double));
			t.Columns.Add("UnitPrice", typeof(double));
			t.Columns.Add("Karma", typeof(int));
			t.Rows.Add("1", "23", 10, 3, 5);
			t.Rows.Add("12", "3", 10, 3, DBNull.Value);
			Report report = new Report(t.DefaultView);
			report.AddReportColumn("A", "A", 0.2f);
			report.AddReportColumn("Karma", "Karma", 0.2f, true);
			// UnitPrice is not touched by the name Price.
			report.AddReportColumn("UnitPrice*2", "Cost", 0f, false, true);
			Assert.Equal(new object[] { 6.0, 6.0 }, t.Rows.Cast<DataRow>().Select(r => r["Cost"]));
			report.AddReportColumn("B", "B", 100f);
			report.AddGroup("A", Sorts.Asc);
			report.AddGroup("B", Sorts.Asc);
			report.SeparateGroup = true;
			report.SeparateStartNewPage = true;
			// Printed once in portrait, then again in landscape.
			CountPages(report);
			report.DefaultPageSettings.Landscape = true;
			report.DefaultPageSettings.Margins = new Margins(39, 98, 100, 157);
			// "1","23" and "12","3" are two groups, and Karma's NULL adds nothing to its subtotal.
			Assert.Equal(2, CountPages(report));
			// In landscape the automatic column takes what the fractions and the fixed 100 leave between the left and right margins.
			ArrayList cost = (ArrayList)((ArrayList)typeof(Report).GetField("mReportColumn", Private).GetValue(report))[2];
			Assert.Equal(0.6 * (report.DefaultPageSettings.PaperSize.Height - 98 - 39 - 2) - 100, (float)cost[2], 2);
			// Printed, the table starts at the left margin of the turned page, 28 points in.
			report.PrintController = new StandardPrintController();
			string words = PrintedText(() => report.Print(), "-bbox");
			Assert.InRange(double.Parse(Regex.Match(words, "xMin=\"([0-9.]+)\"[^>]*>1<").Groups[1].Value, CultureInfo.InvariantCulture), 28, 40);
		}

		[Theory]
		[InlineData("2+3*4", 14)]
		[InlineData("(2+3)*4", 20)]
		[InlineData("8-2-1", 5)]
		[InlineData("8/4/2", 1)]
		[InlineData("12*-1.5", -18)]
		public void CaculateFollowsPrecedence(string expression, double expected)
		{
			Assert.Equal(expected, new Caculate(expression).MakeCaculate(), 9);
		}

		[Theory]
		[InlineData("2+")]
		[InlineData("(1+2")]
		[InlineData("1+2)")]
		[InlineData("12*")]
		[InlineData("a*2")]
		public void CaculateRejectsBadExpressions(string expression)
		{
			Assert.ThrowsAny<Exception>(() => new Caculate(expression).MakeCaculate());
		}
	}
}
