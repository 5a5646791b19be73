// Stand-in for System.Data.OleDb, whose Access provider is Windows-only and which Mono does not
// implement. It keeps the OLE DB connection string ("Provider=...;Data Source=<file>") and hands
// on to the SQLite file named by Data Source through Mono.Data.Sqlite. Only the members the
// project calls are here; every SQLite error reaches the caller as an OleDbException.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbException : DbException
	{
		public OleDbException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	public sealed class OleDbConnection
	{
		private string connectionString;
		private SqliteConnection connection;

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public ConnectionState State
		{
			get { return this.connection == null ? ConnectionState.Closed : this.connection.State; }
		}

		internal SqliteConnection Connection
		{
			get { return this.connection; }
		}

		/// <summary>
		/// Refuses a file that does not exist, as the Access provider does, rather than letting
		/// SQLite create an empty one.
		/// </summary>
		public void Open()
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = this.connectionString;
			object file;
			if(!builder.TryGetValue("Data Source", out file) || !File.Exists((string)file))
			{
				throw new OleDbException("Could not find file '" + file + "'.", null);
			}
			try
			{
				this.connection = new SqliteConnection("Data Source=" + file);
				this.connection.Open();
			}
			catch(SqliteException ex)
			{
				this.connection = null;
				throw new OleDbException(ex.Message, ex);
			}
		}

		public void Close()
		{
			if(this.connection != null)
			{
				this.connection.Close();
				this.connection = null;
			}
		}
	}

	public sealed class OleDbCommand
	{
		private SqliteCommand command;
		private OleDbParameterCollection parameters;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			this.command = new SqliteCommand(commandText, connection.Connection);
			this.parameters = new OleDbParameterCollection(this.command);
		}

		public OleDbParameterCollection Parameters
		{
			get { return this.parameters; }
		}

		public OleDbDataReader ExecuteReader()
		{
			try
			{
				return new OleDbDataReader(this.command.ExecuteReader());
			}
			catch(SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
		}
	}

	/// <summary>
	/// As in OLE DB, parameters fill the command's ? placeholders in the order they are added;
	/// their names are not used.
	/// </summary>
	public sealed class OleDbParameterCollection
	{
		private SqliteCommand command;

		internal OleDbParameterCollection(SqliteCommand command)
		{
			this.command = command;
		}

		public void AddWithValue(string parameterName, object value)
		{
			SqliteParameter parameter = new SqliteParameter();
			parameter.Value = value;
			this.command.Parameters.Add(parameter);
		}
	}

	public sealed class OleDbDataReader
	{
		private SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public object this[string name]
		{
			get { return this.reader[name]; }
		}

		public bool Read()
		{
			try
			{
				return this.reader.Read();
			}
			catch(SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
		}

		public void Close()
		{
			this.reader.Close();
		}
	}
}
