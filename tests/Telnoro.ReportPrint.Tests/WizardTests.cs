/*
 * Drives the Wizard's first three steps and its navigation against an OnGetData handler that
 * answers from fixed tables, and holds the helpers that the step 4 tests reuse. Open clears the
 * recorded requests, hooks Answer, shows the wizard and goes to StepTable, so Asked holds only the
 * requests of that wizard. ToStep4 checks the Users table, all its columns and a condition,
 * pressing 下一步 after each. Find and Click reach controls by name, and CountMessages closes message
 * boxes while it counts them. The last test checks that HashtableEx keeps the order of its entries
 * through insert, move, remove and clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Telnoro.ReportPrint;
using Xunit;

namespace Telnoro.ReportPrint.Tests
{
	public class WizardTests
	{
		// The OnGetData requests of the last wizard opened by Open.
		internal static List<GetDataEventArg> Asked = new List<GetDataEventArg>();

		// Answers as MainForm's handler does: "tname" and "cname" for Tables, "data" for a query,
		// no rows for the condition 1=0, and an empty DataSet for a query the server refuses (here: one holding "bad").
		static void Answer(GetDataEventArg args)
		{
			Asked.Add(args);
			DataSet ds = new DataSet();
			if (args.Mode == GetDataMode.Tables)
			{
				DataTable t = ds.Tables.Add("tname");
				t.Columns.Add("tname");
				// Users is added before Posts, so index 0 of lstTable is Users and index 1 is
				// Posts.
				t.Rows.Add("Users");
				t.Rows.Add("Posts");
				DataTable c = ds.Tables.Add("cname");
				c.Columns.Add("cname");
				c.Columns.Add("tname");
				// Subject belongs to Posts and sits between the columns of Users, so step 2
				// listing only Name, Age and Money shows that it filters by the chosen tables.
				foreach (string[] r in new[] { new[] { "Name", "Users" }, new[] { "Subject", "Posts" }, new[] { "Age", "Users" }, new[] { "Money", "Users" } })
					c.Rows.Add(r[0], r[1]);
			}
			else if (!args.StrSQL.Contains("bad"))
			{
				DataTable d = ds.Tables.Add("data");
				d.Columns.Add("Name", typeof(string));
				d.Columns.Add("Age", typeof(int));
				d.Columns.Add("Money", typeof(double));
				// With 1=0 the three typed columns are still created but no rows are added, so
				// later steps still see the schema.
				if (!args.StrSQL.Contains("1=0"))
				{
					// The step 4 tests compute from these values: for example, Age 30 times Money
					// 1.5 on the first row gives 45.
					d.Rows.Add("张三", 30, 1.5);
					d.Rows.Add("李四", 20, 2.5);
					d.Rows.Add("王五", 25, 3.0);
				}
			}
			args.Data = ds;
		}

		internal static Wizard Open()
		{
			Asked.Clear();
			Wizard w = new Wizard();
			w.OnGetData += Answer;
			w.Show();
			w.GoToStep("StepTable");
			return w;
		}

		internal static T Find<T>(Control c, string name) where T : Control
		{
			// Searches every descendant. Index 0 throws IndexOutOfRangeException when no control
			// has that name, and the cast throws when the control is of another type.
			return (T)c.Controls.Find(name, true)[0];
		}

		internal static void Click(Wizard w, string button)
		{
			// PerformClick raises Click only when the button can be selected, so a hidden or
			// disabled button does nothing here.
			Find<Button>(w, button).PerformClick();
		}

		internal static string Title(Wizard w)
		{
			return Find<Label>(w, "lblTitle").Text;
		}

		// Step 1 with Users, step 2 with all its columns, step 3 with the condition; 下一步 after each.
		internal static Wizard ToStep4(string condition)
		{
			Wizard w = Open();
			Find<CheckedListBox>(w, "lstTable").SetItemChecked(0, true);
			Click(w, "btnNext");
			CheckedListBox fields = Find<CheckedListBox>(w, "lstField");
			for (int i = 0; i < fields.Items.Count; i++)
				fields.SetItemChecked(i, true);
			Click(w, "btnNext");
			Find<TextBox>(w, "txtWhere").Text = condition;
			Click(w, "btnNext");
			return w;
		}

		// Runs act, closing each MessageBox it shows; returns how many were shown.
		internal static int CountMessages(Action act)
		{
			int shown = 0;
			// A Windows Forms Timer ticks through the UI thread's message loop, which keeps
			// running while a modal MessageBox shown by act is open. The tick can therefore close
			// the box and let act return.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// The open forms are copied first because closing a form changes
				// Application.OpenForms during the loop.
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (f.GetType().Name.StartsWith("MessageBox"))
					{
						f.Close();
						shown++;
					}
			};
			timer.Start();
			try
			{
				act();
			}
			finally
			{
				// Disposing stops the timer, so a box shown after act returns is neither closed
				// nor counted.
				timer.Dispose();
			}
			return shown;
		}

		[Fact]
		public void Step1ListsTheTablesOfModeTables()
		{
			Wizard w = Open();
			Assert.Equal("第一步：选择数据表", Title(w));
			Assert.Equal(GetDataMode.Tables, Asked.Single().Mode);
			Assert.Equal(new object[] { "Users", "Posts" }, Find<CheckedListBox>(w, "lstTable").Items.Cast<object>());
			Assert.False(Find<Button>(w, "btnPrevious").Enabled);
			w.Close();
		}

		[Fact]
		public void Step2ListsOnlyTheColumnsOfTheChosenTables()
		{
			Wizard w = Open();
			Find<CheckedListBox>(w, "lstTable").SetItemChecked(0, true);
			Click(w, "btnNext");
			Assert.Equal("第二步：选择数据列", Title(w));
			Assert.Equal(new object[] { "[Users].[Name]", "[Users].[Age]", "[Users].[Money]" }, Find<CheckedListBox>(w, "lstField").Items.Cast<object>());
			w.Close();
		}

		[Fact]
		public void Step3RunsTheQueryItShowsAndStep4GetsTheRows()
		{
			Wizard w = ToStep4("[Users].[Age]>1");
			string sql = "select [Users].[Name],[Users].[Age],[Users].[Money] from [Users] where [Users].[Age]>1";
			Assert.Equal(sql, Find<TextBox>(w, "txtSql").Text);
			Assert.Equal(GetDataMode.Data, Asked.Last().Mode);
			Assert.Equal(sql, Asked.Last().StrSQL);
			Assert.Equal("第四步：配置报表", Title(w));
			Assert.Equal("完成", Find<Button>(w, "btnNext").Text);
			// Answer only reacts to 1=0 and bad, so the condition [Users].[Age]>1 still yields all
			// three rows.
			Assert.Equal(3, ((StepWhere)w.GetStep("StepWhere")).Data.Tables[0].Rows.Count);
			Assert.Equal(new object[] { "Name", "Age", "Money" }, Find<ComboBox>(w, "cmbGpFieldList").Items.Cast<object>());
			Click(w, "btnPrevious");
			Find<TextBox>(w, "txtWhere").Text = "";
			Assert.Equal("select [Users].[Name],[Users].[Age],[Users].[Money] from [Users]", Find<TextBox>(w, "txtSql").Text);
			w.Close();
		}

		[Fact]
		public void BackKeepsTheChoices()
		{
			Wizard w = ToStep4("[Users].[Age]>1");
			Click(w, "btnPrevious");
			Click(w, "btnPrevious");
			Assert.Equal("第二步：选择数据列", Title(w));
			Assert.Equal(3, Find<CheckedListBox>(w, "lstField").CheckedItems.Count);
			Click(w, "btnPrevious");
			Assert.Equal(new object[] { "Users" }, Find<CheckedListBox>(w, "lstTable").CheckedItems.Cast<object>());
			Click(w, "btnNext");
			Click(w, "btnNext");
			Assert.Equal("[Users].[Age]>1", Find<TextBox>(w, "txtWhere").Text);
			w.Close();
		}

		[Fact]
		public void CancelClosesTheWizard()
		{
			Wizard w = Open();
			Click(w, "btnCancel");
			Assert.True(w.IsDisposed);
		}

		[Fact]
		public void NoTableOrNoColumnChosenShowsAMessageAndStays()
		{
			Wizard w = Open();
			Assert.Equal(1, CountMessages(() => Click(w, "btnNext")));
			Assert.Equal("第一步：选择数据表", Title(w));
			// Index 1 is Posts, whose only column is Subject. Leaving it unchecked makes step 2
			// refuse to go on.
			Find<CheckedListBox>(w, "lstTable").SetItemChecked(1, true);
			Click(w, "btnNext");
			Assert.Equal(1, CountMessages(() => Click(w, "btnNext")));
			Assert.Equal("第二步：选择数据列", Title(w));
			w.Close();
		}

		[Fact]
		public void ARefusedConditionShowsAMessageAndStays()
		{
			Wizard w = Open();
			Find<CheckedListBox>(w, "lstTable").SetItemChecked(0, true);
			Click(w, "btnNext");
			Find<CheckedListBox>(w, "lstField").SetItemChecked(0, true);
			Click(w, "btnNext");
			Find<TextBox>(w, "txtWhere").Text = "bad";
			Assert.Equal(1, CountMessages(() => Click(w, "btnNext")));
			Assert.Equal("第三步：设置查询条件", Title(w));
			// The handler answers a query holding bad with a DataSet that has no tables, and the
			// step then keeps Data null.
			Assert.Null(((StepWhere)w.GetStep("StepWhere")).Data);
			w.Close();
		}

		[Fact]
		public void HashtableExKeepsItsOrder()
		{
			HashtableEx h = new HashtableEx();
			h.Add("a", 1);
			h.Add("b", 2);
			h.Add("c", 3);
			// The three-argument Add inserts x at index 1, giving axbc. MoveUp(0) and MoveDown(3)
			// act on the ends and change nothing. MoveUp(2) swaps b and x, giving abxc, and
			// MoveDown(0) swaps a and b, giving baxc.
			h.Add("x", 0, 1);
			Func<string> keys = () => string.Concat(Enumerable.Range(0, h.Count).Select(i => h.GetKey(i)));
			Assert.Equal("axbc", keys());
			h.MoveUp(0);
			h.MoveDown(3);
			Assert.Equal("axbc", keys());
			h.MoveUp(2);
			h.MoveDown(0);
			Assert.Equal("baxc", keys());
			h.Remove("x");
			Assert.Equal("bac", keys());
			Assert.Equal(1, h.GetIndex("a"));
			Assert.Equal(3, h["c"]);
			// After Clear, the order starts over, so d is the only key and sits at index 0.
			h.Clear();
			h.Add("d", 4);
			Assert.Equal("d", keys());
		}
	}
}
