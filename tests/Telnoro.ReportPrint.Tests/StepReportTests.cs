/*
 * Drives step 4 of the Wizard through its controls as a user would, and checks the Report that it
 * builds. Each test reaches step 4 through WizardTests.ToStep4, whose handler returns three rows
 * of Name, Age and Money, and then sets controls and clicks buttons found by name. Build calls the
 * step's private BuildReport and reads its report field. The assertions inspect the Report's
 * private lists of columns, page headers and footers, table titles and tails, and groups through
 * reflection. Each test ends by closing the wizard or by finishing it, which disposes it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telnoro.ReportPrint;
using Xunit;
using static Telnoro.ReportPrint.Tests.WizardTests;

namespace Telnoro.ReportPrint.Tests
{
	// Step 4 as the wizard shows it, over the rows of WizardTests' handler (Name, Age, Money).
	// Building a report reads the page settings, so these tests need a printer (see README.md).
	public class StepReportTests
	{
		// Tabs show their controls (a hidden button does not click) and enable them from the base tab.
		static void Tab(Wizard w, string page)
		{
			Find<TabControl>(w, "tabControl1").SelectedTab = Find<TabPage>(w, page);
		}

		/// <summary>
		/// A wrong name gives a null FieldInfo, and the call then throws NullReferenceException.
		/// </summary>
		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static Report Build(Wizard w)
		{
			StepReport step = (StepReport)w.GetStep("StepReport");
			// BuildReport must return true; a false return fails the test before the report field
			// is read.
			Assert.True((bool)typeof(StepReport).GetMethod("BuildReport", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(step, null));
			return (Report)Field(step, "report");
		}

		static IEnumerable<string> Columns(Report r)
		{
			// Each entry of mReportColumn is itself an ArrayList whose element 0 is the column
			// name. The tests below also read element 2 as the width and element 3 as the bool set
			// from chkjshj.
			return ((ArrayList)Field(r, "mReportColumn")).Cast<ArrayList>().Select(c => (string)c[0]);
		}

		[Fact]
		public void BaseTabGivesTheTitleAndWithoutChosenColumnsEveryColumn()
		{
			Wizard w = WizardTests.ToStep4("");
			Find<TextBox>(w, "txtTitle").Text = "销售报表";
			// With chkJs off, no column choice is applied, so all three fetched columns appear in
			// fetch order.
			Find<CheckBox>(w, "chkJs").Checked = false;
			Report r = Build(w);
			Assert.Equal("销售报表", r.ReportHeader);
			Assert.Equal(new[] { "Name", "Age", "Money" }, Columns(r));
			w.Close();
		}

		[Fact]
		public void ColumnsTabAddsAnExpressionHidesAndMovesColumns()
		{
			Wizard w = WizardTests.ToStep4("");
			Tab(w, "pageJs");
			Find<ComboBox>(w, "cmbJs").Text = "Age*Money";
			Find<TextBox>(w, "txtJsTitle").Text = "总额";
			Find<TextBox>(w, "txtJsWidth").Text = "0.2";
			Find<CheckBox>(w, "chkjshj").Checked = true;
			// button3 appends the expression Age*Money as column 总额, after the three fetched
			// columns in lstJs.
			Click(w, "button3");
			CheckedListBox lst = Find<CheckedListBox>(w, "lstJs");
			// lstJs holds Name, Age, Money, 总额. Unchecking Name hides it, and moving Money up
			// gives Name, Money, Age, 总额, so the report shows Money, Age, 总额.
			lst.SelectedIndex = 0;
			lst.SetItemChecked(0, false);
			lst.SelectedIndex = 2;
			Click(w, "btnJsUp");
			Report r = Build(w);
			Assert.Equal(new[] { "Money", "Age", "总额" }, Columns(r));
			ArrayList total = (ArrayList)((ArrayList)Field(r, "mReportColumn"))[2];
			Assert.Equal(0.2f, (float)total[2]);
			Assert.True((bool)total[3]);
			// 45.0 is Age 30 times Money 1.5 from the handler's first row.
			Assert.Equal(45.0, r.DataSource.Table.Rows[0]["总额"]);
			// A second build (打印预览, then 完成) starts again from the fetched rows.
			Assert.Equal(new[] { "Money", "Age", "总额" }, Columns(Build(w)));
			w.Close();
		}

		[Fact]
		public void HeaderFooterTabGivesEachKindItsPlace()
		{
			Wizard w = WizardTests.ToStep4("");
			Find<CheckBox>(w, "chkYm").Checked = true;
			Tab(w, "pageYm");
			// Each entry is kind, left text and right text. The 偶数页页眉 entry is added and then
			// deleted again, so the even-page header stays empty.
			foreach (string[] e in new[] { new[] { "第一页页眉", "首页左", "" }, new[] { "奇数页页脚", "", "第%p页" }, new[] { "偶数页页眉", "偶页左", "" } })
			{
				Find<ComboBox>(w, "cmbymKind").SelectedItem = e[0];
				Find<TextBox>(w, "txtLeft").Text = e[1];
				Find<TextBox>(w, "txtRight").Text = e[2];
				Click(w, "btnYMAdd");
			}
			ListBox lst = Find<ListBox>(w, "lstYM");
			// The entry is found by its kind rather than by its position in lstYM.
			lst.SelectedIndex = lst.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith("偶数页页眉"));
			Click(w, "btnYmDel");
			Report r = Build(w);
			// Per alignment (left, centre, right): first page, even pages, odd pages, alignment.
			ArrayList header = (ArrayList)Field(r, "mPageHeader");
			ArrayList footer = (ArrayList)Field(r, "mPageFooter");
			// Elements 0 to 2 are the left alignment's first, even and odd pages. Elements 8 to 10
			// of the footer are the right alignment's, and only the odd-page slot holds 第%p页.
			Assert.Equal(new object[] { "首页左", "", "" }, header.GetRange(0, 3).Cast<object>());
			Assert.Equal(new object[] { "", "", "第%p页" }, footer.GetRange(8, 3).Cast<object>());
			w.Close();
		}

		[Fact]
		public void TableTitleTabAddsTitlesAndTailsWithTheirFields()
		{
			Wizard w = WizardTests.ToStep4("");
			Find<CheckBox>(w, "chkWz").Checked = true;
			Tab(w, "pageWz");
			// The field combo starts with an empty entry for no field, followed by the fetched
			// columns.
			Assert.Equal(new object[] { "", "Name", "Age", "Money" }, Find<ComboBox>(w, "cmbWzLeft").Items.Cast<object>());
			foreach (string[] e in new[] { new[] { "表头", "姓名:%D", "Name" }, new[] { "表尾", "年龄:%D", "Age" }, new[] { "表头", "删去", "" } })
			{
				// radioButton2 selects a tail (表尾). The third entry is a title with no field,
				// which is deleted below through index 2.
				Find<RadioButton>(w, e[0] == "表头" ? "radioWzHeader" : "radioButton2").Checked = true;
				Find<TextBox>(w, "txtWzLeft").Text = e[1];
				Find<ComboBox>(w, "cmbWzLeft").SelectedItem = e[2];
				Click(w, "btnWzAdd");
			}
			ListBox lst = Find<ListBox>(w, "lstWz");
			lst.SelectedIndex = 2;
			Click(w, "btnWzDel");
			Assert.Equal(2, lst.Items.Count);
			Report r = Build(w);
			ArrayList titles = (ArrayList)Field(r, "mTableTitle");
			ArrayList tails = (ArrayList)Field(r, "mTableTailor");
			Assert.Single(titles);
			Assert.Single(tails);
			// A tail is a LayeredSections whose section 0 carries the text and the chosen field.
			RepeatDataTextSection left = (RepeatDataTextSection)((LayeredSections)tails[0]).GetSection(0);
			Assert.Equal("年龄:%D", left.TextTitle);
			Assert.Equal("Age", left.TextField);
			// With chkWz unchecked, a rebuilt report has no titles even though lstWz still holds
			// one.
			Find<CheckBox>(w, "chkWz").Checked = false;
			Assert.Empty((ArrayList)Field(Build(w), "mTableTitle"));
			w.Close();
		}

		[Fact]
		public void GroupTabKeepsOrderDirectionAndOptions()
		{
			Wizard w = WizardTests.ToStep4("");
			Find<CheckBox>(w, "chkFz").Checked = true;
			Tab(w, "pageFz");
			// Adds Name ascending, Age descending and Money ascending. Moving index 2 up gives
			// Name, Money, Age, and deleting index 0 leaves Money, Age.
			foreach (string field in new[] { "Name", "Age", "Money" })
			{
				Find<ComboBox>(w, "cmbGpFieldList").SelectedItem = field;
				Find<RadioButton>(w, field == "Age" ? "radioGpDesc" : "radioGpAsc").Checked = true;
				Click(w, "btnGpAdd");
			}
			ListBox lst = Find<ListBox>(w, "lstGp");
			lst.SelectedIndex = 2;
			Click(w, "btnGpUp");
			lst.SelectedIndex = 0;
			Click(w, "btnGpDelete");
			Assert.Equal(new object[] { "Money", "Age" }, lst.Items.Cast<object>());
			Find<CheckBox>(w, "chkGpShowHeader").Checked = false;
			Find<CheckBox>(w, "chkGpSep").Checked = true;
			Find<CheckBox>(w, "chkGpStartNew").Checked = true;
			Report r = Build(w);
			Assert.Equal(new[] { "Money Asc", "Age Desc" }, ((ArrayList)Field(r, "mGroupBy")).Cast<ArrayList>().Select(g => g[0] + " " + g[1]));
			Assert.False(r.ShowGroupHeader);
			Assert.True(r.SeparateGroup);
			Assert.True(r.SeparateStartNewPage);
			// Grouping starts on Money, and the three rows have distinct Money values (1.5, 2.5,
			// 3.0). A new page per group therefore gives three pages.
			Assert.Equal(3, ReportTests.CountPages(r));
			w.Close();
		}

		[Fact]
		public void FinishPrintsAndClosesButAFailedBuildStays()
		{
			// The condition 1=0 makes the handler return the columns with no rows.
			Wizard w = WizardTests.ToStep4("1=0");
			Tab(w, "pageJs");
			Find<ComboBox>(w, "cmbJs").Text = "Name";
			Find<CheckBox>(w, "chkjshj").Checked = true;
			Click(w, "button3");
			// A total over a text column fails the build.
			Assert.Equal(1, WizardTests.CountMessages(() => Click(w, "btnNext")));
			Assert.False(w.IsDisposed);
			Find<CheckBox>(w, "chkJs").Checked = false;
			// Grouping over no rows fails the print with 没有数据！; nothing is printed.
			Find<CheckBox>(w, "chkFz").Checked = true;
			Tab(w, "pageFz");
			Find<ComboBox>(w, "cmbGpFieldList").SelectedItem = "Name";
			Click(w, "btnGpAdd");
			Assert.Equal(1, WizardTests.CountMessages(() => Click(w, "btnNext")));
			Assert.False(w.IsDisposed);
			// Back on step 3, clearing the condition fetches the three rows again. The first 下一步
			// returns to step 4, and the second presses 完成, which prints and disposes the wizard.
			Click(w, "btnPrevious");
			Find<TextBox>(w, "txtWhere").Text = "";
			Click(w, "btnNext");
			Click(w, "btnNext");
			Assert.True(w.IsDisposed);
		}
	}
}
