// Stand-in for System.Data.OleDb.OleDbConnection: Mono's class throws NotImplementedException in
// its constructor, so MainForm could not be created. It holds only what MainForm calls; nothing
// connects through it.
namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		private string connectionString = "";

		public string ConnectionString
		{
			get
			{
				return this.connectionString;
			}
			set
			{
				this.connectionString = value;
			}
		}
	}
}
