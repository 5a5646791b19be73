using System.Data;
using System.Data.OleDb;

namespace PointCheckPresent
{
	/// <summary>
	/// Base of the data sources: one connection to the results database, which data sources pass
	/// on to each other through DatabaseConnection.
	/// </summary>
	public abstract class AbstractDataSrc
	{
		protected OleDbConnection conn;

		public OleDbConnection DatabaseConnection
		{
			get {return conn;}
			set {conn = value;}
		}

		/// <summary>
		/// Opens the connection; false when there is none or it cannot be opened.
		/// </summary>
		public bool Connect()
		{
			if (conn == null)
				return false;

			try
			{
				conn.Open();
			}
			catch (OleDbException)
			{
				return false;
			}
			return true;
		}

		public void Close()
		{
			if (conn != null && conn.State != ConnectionState.Closed)
				conn.Close();
		}
	}
}
