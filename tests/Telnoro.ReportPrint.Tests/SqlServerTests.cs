// MainForm's data path (w_OnGetData) against the SQL Server stand-in (stubs/SqlServer), which the
// fixture starts when nothing answers on 127.0.0.1:1433 and stops afterwards.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using newTest;
using Xunit;

namespace Telnoro.ReportPrint.Tests
{
	/// <summary>
	/// xUnit creates this once for the test class through IClassFixture and disposes it after the
	/// class's tests. A server process is launched only when loopback port 1433 refuses a TCP
	/// connection, so an already running server is reused and left running.
	/// </summary>
	public class SqlServerFixture : IDisposable
	{
		/// <summary>
		/// Stays null when an existing server answered, which makes Dispose do nothing.
		/// </summary>
		private Process server;

		public SqlServerFixture()
		{
			if (Answering())
			{
				return;
			}
			// CodeBase, not Location: the test runner may run a shadow copy of this assembly.
			string dir = Path.GetDirectoryName(new Uri(typeof(SqlServerFixture).Assembly.CodeBase).LocalPath);
			// Walks up from the test assembly's folder until a folder holds
			// TelnoroReportPrint.sln.
			while (dir != null && !File.Exists(Path.Combine(dir, "TelnoroReportPrint.sln")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			string bin = Path.Combine(dir, "stubs", "SqlServer", "bin");
			// When several builds of SqlServer.dll exist under bin, the most recently written one
			// is run. First throws when there is none.
			string dll = Directory.GetFiles(bin, "SqlServer.dll", SearchOption.AllDirectories)
				.OrderByDescending(File.GetLastWriteTimeUtc).First();
			ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + dll + "\"");
			psi.UseShellExecute = false;
			// Both streams are redirected and read asynchronously, so the server's output is
			// drained continuously instead of going to the runner's console.
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			server = Process.Start(psi);
			server.BeginOutputReadLine();
			server.BeginErrorReadLine();
			// Polls up to 150 times, 200 ms apart (about 30 seconds), and returns even if the
			// server never answers.
			for (int i = 0; i < 150 && !Answering(); i++)
			{
				Thread.Sleep(200);
			}
		}

		/// <summary>
		/// A completed connect counts as answering, and nothing is sent. Any SocketException counts
		/// as not answering.
		/// </summary>
		private static bool Answering()
		{
			try
			{
				using (TcpClient c = new TcpClient())
				{
					c.Connect("127.0.0.1", 1433);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}

		public void Dispose()
		{
			// Only a process that this fixture started, and that is still running, is killed.
			if (server != null && !server.HasExited)
			{
				server.Kill();
			}
		}
	}

	public class SqlServerTests : IClassFixture<SqlServerFixture>
	{
		/// <summary>
		/// Invokes the private handler on a fresh MainForm and returns the DataSet it stored in
		/// args.Data. Exceptions from the handler arrive wrapped in TargetInvocationException.
		/// </summary>
		private static DataSet GetData(GetDataMode mode, string sql)
		{
			using (MainForm form = new MainForm())
			{
				GetDataEventArg args = new GetDataEventArg(mode, sql);
				typeof(MainForm).GetMethod("w_OnGetData", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(form, new object[] { args });
				return args.Data;
			}
		}

		[Fact]
		public void TablesModeFillsTableAndColumnNames()
		{
			DataSet ds = GetData(GetDataMode.Tables, null);
			// The names are sorted because the test does not depend on the order in which the
			// server lists them.
			string[] tables = ds.Tables["tname"].Rows.Cast<DataRow>().Select(r => (string)r["tname"]).OrderBy(s => s).ToArray();
			Assert.Equal(new[] { "forums", "posts", "users" }, tables);
			DataRow[] columns = ds.Tables["cname"].Rows.Cast<DataRow>().ToArray();
			Assert.Equal(17, columns.Length);
			Assert.Contains(columns, r => (string)r["cname"] == "Subject" && (string)r["tname"] == "posts");
			Assert.Contains(columns, r => (string)r["cname"] == "Country" && (string)r["tname"] == "users");
		}

		[Fact]
		public void DataModeFillsTypedRowsWithNulls()
		{
			DataSet ds = GetData(GetDataMode.Data, "select [posts].[Subject],[posts].[Views],[posts].[Views]*[posts].[Rating] score,"
				+ "[users].[Email] from [posts],[users] where [posts].[UserID]=[users].[UserID] order by [posts].[PostID]");
			DataTable t = ds.Tables["data"];
			// Row 0's score of 540.0 is Views 120 times that post's rating, so the rating is 4.5.
			// Rows 1 and 2 check that a null Email and a null product come back as DBNull.Value.
			Assert.Equal(6, t.Rows.Count);
			Assert.Equal("Welcome", t.Rows[0]["Subject"]);
			Assert.Equal(120, t.Rows[0]["Views"]);
			Assert.Equal(540.0, t.Rows[0]["score"]);
			Assert.Equal("alice@example.com", t.Rows[0]["Email"]);
			Assert.Equal(DBNull.Value, t.Rows[1]["Email"]);
			Assert.Equal(DBNull.Value, t.Rows[2]["score"]);
		}

		[Fact]
		public void BadSqlRaisesSqlExceptionWithSQLiteMessage()
		{
			string connectionString;
			using (MainForm form = new MainForm())
			{
				// The connection string comes from MainForm's private sqlConn, so this query
				// reaches the same server as the handler.
				FieldInfo f = typeof(MainForm).GetField("sqlConn", BindingFlags.Instance | BindingFlags.NonPublic);
				connectionString = ((SqlConnection)f.GetValue(form)).ConnectionString;
			}
			using (SqlConnection c = new SqlConnection(connectionString))
			{
				SqlDataAdapter sda = new SqlDataAdapter("select [x] from [nothere]", c);
				// Fill over a missing table must throw SqlException rather than return an empty
				// set, and the server's error text must appear in Message.
				SqlException ex = Assert.Throws<SqlException>(() => sda.Fill(new DataSet(), "data"));
				Assert.Contains("no such table: nothere", ex.Message);
			}
		}
	}
}
