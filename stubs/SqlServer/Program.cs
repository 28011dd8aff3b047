// Stand-in for SQL Server (development and tests only, not part of the product): a minimal TDS 7.x
// server on 127.0.0.1:1433 with just what Mono's managed SqlClient uses (PRELOGIN without
// encryption, LOGIN7 accepting any login, SQL batches). Each batch runs on SQLite over the in-memory
// sample database AspNetForums, loaded from AspNetForums.sql beside this program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

/// <summary>
/// Answers a SQL Server client over TDS but runs each batch on SQLite, so the SQL is SQLite's
/// dialect. One shared in-memory database serves every connection, one batch at a time under
/// dbLock.
/// </summary>
static class Program
{
	static SqliteConnection db;
	static readonly object dbLock = new object();

	static void Main(string[] args)
	{
		db = new SqliteConnection("Data Source=AspNetForums;Mode=Memory;Cache=Shared");
		db.Open();
		using (SqliteCommand cmd = db.CreateCommand())
		{
			cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AspNetForums.sql"));
			cmd.ExecuteNonQuery();
		}
		int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("SqlServer stand-in listening on 127.0.0.1:" + port);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				new Session(client.GetStream()).Run();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("connection ended: " + ex.Message);
			}
		}
	}

	// Runs one batch on SQLite; the answer is built whole so that a failure replaces it.
	public static void Execute(string sql, Tds t)
	{
		lock (dbLock)
		{
			using (SqliteCommand cmd = db.CreateCommand())
			{
				cmd.CommandText = sql;
				using (SqliteDataReader r = cmd.ExecuteReader())
				{
					do
					{
						if (r.FieldCount == 0)
						{
							continue;
						}
						List<object[]> rows = new List<object[]>();
						while (r.Read())
						{
							object[] v = new object[r.FieldCount];
							r.GetValues(v);
							rows.Add(v);
						}
						t.Result(r, rows);
					}
					while (r.NextResult());
					t.Done(r.RecordsAffected >= 0 ? 0x10 : 0, Math.Max(r.RecordsAffected, 0));
				}
			}
		}
	}
}

// Builds the token stream of one answer.
class Tds
{
	const int Int = 0, BigInt = 1, Float = 2, NVarChar = 3;
	static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
	public readonly MemoryStream Buf = new MemoryStream();
	readonly BinaryWriter w;
	readonly bool v72;

	public Tds(uint version)
	{
		w = new BinaryWriter(Buf);
		v72 = version >= 0x72000000;
	}

	public void BVarChar(string s)
	{
		w.Write((byte)s.Length);
		w.Write(Encoding.Unicode.GetBytes(s));
	}

	void EnvChange(byte type, string now)
	{
		w.Write((byte)0xE3);
		w.Write((ushort)(3 + 2 * now.Length));
		w.Write(type);
		BVarChar(now);
		w.Write((byte)0);
	}

	public void LoginAck(uint version, string database, int packetSize)
	{
		EnvChange(1, database);
		w.Write((byte)0xE3);
		w.Write((ushort)8);
		w.Write((byte)7);
		w.Write((byte)5);
		w.Write(collation);
		w.Write((byte)0);
		string prog = "SQLite stand-in";
		w.Write((byte)0xAD);
		w.Write((ushort)(10 + 2 * prog.Length));
		w.Write((byte)1);
		w.Write(new[] { (byte)(version >> 24), (byte)(version >> 16), (byte)(version >> 8), (byte)version });
		BVarChar(prog);
		w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
		EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture));
		Done(0, 0);
	}

	public void ResetAck()
	{
		w.Write(new byte[] { 0xE3, 3, 0, 18, 0, 0 });
	}

	public void Done(int status, long count)
	{
		w.Write((byte)0xFD);
		w.Write((ushort)status);
		w.Write((ushort)0);
		if (v72)
		{
			w.Write(count);
		}
		else
		{
			w.Write((uint)count);
		}
	}

	public void Error(string message)
	{
		if (message.Length > 4000)
		{
			message = message.Substring(0, 4000);
		}
		string server = "localhost";
		w.Write((byte)0xAA);
		w.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + (v72 ? 4 : 2)));
		w.Write(50000);
		w.Write((byte)1);
		w.Write((byte)16);
		w.Write((ushort)message.Length);
		w.Write(Encoding.Unicode.GetBytes(message));
		BVarChar(server);
		w.Write((byte)0);
		if (v72)
		{
			w.Write(1);
		}
		else
		{
			w.Write((ushort)1);
		}
		Done(0x02, 0);
	}

	// One result set: the column types come from the values SQLite returned (or else the declared type).
	public void Result(SqliteDataReader r, List<object[]> rows)
	{
		int n = r.FieldCount;
		int[] kinds = new int[n];
		// Columns go out only as int, bigint, float or nvarchar(4000), typed from the returned
		// values or, for an all-null column, from the declared type name; SQL Server sends the
		// column's declared type.
		for (int i = 0; i < n; i++)
		{
			int k = -1;
			foreach (object[] row in rows)
			{
				object v = row[i];
				if (v is long l)
				{
					k = Math.Max(k, l >= int.MinValue && l <= int.MaxValue ? Int : BigInt);
				}
				else if (v is double)
				{
					k = Math.Max(k, Float);
				}
				else if (!(v is DBNull))
				{
					k = NVarChar;
				}
			}
			if (k < 0)
			{
				string decl = (r.GetDataTypeName(i) ?? "").ToUpperInvariant();
				k = decl.Contains("INT") ? Int : decl.Contains("REAL") || decl.Contains("FLOA") || decl.Contains("DOUB") ? Float : NVarChar;
			}
			kinds[i] = k;
		}
		w.Write((byte)0x81);
		w.Write((ushort)n);
		for (int i = 0; i < n; i++)
		{
			if (v72)
			{
				w.Write(0);
			}
			else
			{
				w.Write((ushort)0);
			}
			w.Write((ushort)1);
			switch (kinds[i])
			{
				case Int:
					w.Write(new byte[] { 0x26, 4 });
					break;
				case BigInt:
					w.Write(new byte[] { 0x26, 8 });
					break;
				case Float:
					w.Write(new byte[] { 0x6D, 8 });
					break;
				default:
					w.Write((byte)0xE7);
					w.Write((ushort)8000);
					w.Write(collation);
					break;
			}
			string name = r.GetName(i);
			BVarChar(name.Length > 128 ? name.Substring(0, 128) : name);
		}
		foreach (object[] row in rows)
		{
			w.Write((byte)0xD1);
			for (int i = 0; i < n; i++)
			{
				object v = row[i];
				if (kinds[i] == NVarChar)
				{
					if (v is DBNull)
					{
						w.Write((ushort)0xFFFF);
						continue;
					}
					string s = Convert.ToString(v, CultureInfo.InvariantCulture);
					byte[] b = Encoding.Unicode.GetBytes(s.Length > 4000 ? s.Substring(0, 4000) : s);
					w.Write((ushort)b.Length);
					w.Write(b);
				}
				else if (v is DBNull)
				{
					w.Write((byte)0);
				}
				else if (kinds[i] == Int)
				{
					w.Write((byte)4);
					w.Write((int)(long)v);
				}
				else if (kinds[i] == BigInt)
				{
					w.Write((byte)8);
					w.Write((long)v);
				}
				else
				{
					w.Write((byte)8);
					w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture));
				}
			}
		}
		Done(0x11, rows.Count);
	}
}

// One client connection: reads TDS messages and answers each.
class Session
{
	readonly Stream s;
	uint version = 0x74000004;
	int packetSize = 4096;
	byte packetId;

	public Session(Stream s)
	{
		this.s = s;
	}

	public void Run()
	{
		while (true)
		{
			byte type, status;
			byte[] msg = Read(out type, out status);
			if (msg == null)
			{
				return;
			}
			Tds t = new Tds(version);
			if ((status & 0x08) != 0)
			{
				t.ResetAck();
			}
			switch (type)
			{
				case 0x12:
					// PRELOGIN: VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off)
					Send(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
						15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 });
					continue;
				case 0x10:
					t = Login(msg);
					break;
				case 0x01:
					int skip = version >= 0x72000000 ? BitConverter.ToInt32(msg, 0) : 0;
					string sql = Encoding.Unicode.GetString(msg, skip, msg.Length - skip);
					try
					{
						Tds answer = new Tds(version);
						Program.Execute(sql, answer);
						answer.Buf.WriteTo(t.Buf);
					}
					catch (Exception ex)
					{
						t.Error(ex.Message);
					}
					break;
				case 0x06:
					t.Done(0x20, 0);
					break;
				// Only PRELOGIN, LOGIN7, SQL batch and attention are handled; an RPC request,
				// which SQL Server accepts, gets this error.
				default:
					t.Error("The SQL Server stand-in does not handle TDS message type " + type + ".");
					break;
			}
			Send(t.Buf.ToArray());
		}
	}

	Tds Login(byte[] m)
	{
		version = BitConverter.ToUInt32(m, 4);
		// LOGINACK names TDS 7.0 and 7.1 differently from LOGIN7.
		uint ack = version == 0x70000000 ? 0x07000000u : version == 0x71000000 ? 0x07010000u : version;
		int size = BitConverter.ToInt32(m, 8);
		packetSize = size >= 512 && size <= 32767 ? size : 4096;
		int off = BitConverter.ToUInt16(m, 68), len = BitConverter.ToUInt16(m, 70);
		// The requested database name is echoed in the ENVCHANGE without checking that it exists,
		// whereas SQL Server refuses a login to an unknown database.
		string database = len > 0 ? Encoding.Unicode.GetString(m, off, 2 * len) : "AspNetForums";
		Tds t = new Tds(version);
		t.LoginAck(ack, database, packetSize);
		return t;
	}

	byte[] Read(out byte type, out byte status)
	{
		MemoryStream msg = new MemoryStream();
		byte[] h = new byte[8];
		type = status = 0;
		do
		{
			if (!Fill(h, h.Length, msg.Length == 0))
			{
				return null;
			}
			type = h[0];
			status |= h[1];
			byte[] body = new byte[((h[2] << 8) | h[3]) - 8];
			Fill(body, body.Length, false);
			msg.Write(body, 0, body.Length);
		}
		while ((h[1] & 0x01) == 0);
		return msg.ToArray();
	}

	bool Fill(byte[] b, int n, bool eofOk)
	{
		for (int got = 0; got < n; )
		{
			int k = s.Read(b, got, n - got);
			if (k == 0)
			{
				if (eofOk && got == 0)
				{
					return false;
				}
				throw new EndOfStreamException("client closed the connection");
			}
			got += k;
		}
		return true;
	}

	void Send(byte[] data)
	{
		int max = packetSize - 8, off = 0;
		do
		{
			int n = Math.Min(max, data.Length - off);
			bool last = off + n == data.Length;
			s.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 52, ++packetId, 0 }, 0, 8);
			s.Write(data, off, n);
			off += n;
		}
		while (off < data.Length);
		s.Flush();
	}
}
