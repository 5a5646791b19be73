using System;
using System.Data.OleDb;
using System.IO;
using Mono.Data.Sqlite;
using PointCheckPresent;

namespace SolutionTrackingTests
{
	/// <summary>
	/// Results databases made from the shipped schema, and connections to them.
	/// </summary>
	public static class TestDatabase
	{
		/// <summary>
		/// Case 1 runs passes 1 to 4 without integer solve; case 2 runs passes 1 to 3 before it
		/// and 1 to 2 after it. Case 1's quality SUL of POOL1 is stored at passes 1 and 3 only,
		/// its coefficient from POOL1 to DEST1 is 0.4 at every pass.
		/// </summary>
		public const string Sample =
			"INSERT INTO CaseResults (SolutionID, CaseID, RecursionPass, MipState, LPIterations, PropOutofTolerance, ObjectiveFunction) VALUES " +
			"(1, 1, 1, 0, 10, 5, 100.5), (1, 1, 2, 0, 20, 3, 101), (1, 1, 3, 0, 30, 1, 102), (1, 1, 4, 0, 40, 0, 103), " +
			"(1, 2, 1, 1, 11, 4, 90), (1, 2, 2, 1, 12, 2, 91), (1, 2, 3, 1, 13, 0, 92), (1, 2, 1, 2, 14, 1, 93), (1, 2, 2, 2, 15, 0, 94);" +
			"INSERT INTO QualityResults (SolutionID, CaseID, RecursionPass, MipState, RecursedPool, RecursedQuality, RecursedValue, PreRecursedValue) VALUES " +
			"(1, 1, 1, 0, 'POOL1', 'SUL', 1.0, 0.5), (1, 1, 3, 0, 'POOL1', 'SUL', 2.0, 1.0), " +
			"(1, 1, 4, 0, 'POOL1', 'API', 30, 20), (1, 1, 4, 0, 'POOL2', 'SUL', 8, 8);" +
			"INSERT INTO DistributionResults (SolutionID, CaseID, RecursionPass, MipState, RecursedPool, DistDest, DistValue) VALUES " +
			"(1, 1, 1, 0, 'POOL1', 'DEST1', 0.4), (1, 1, 2, 0, 'POOL1', 'DEST1', 0.4), (1, 1, 3, 0, 'POOL1', 'DEST1', 0.4), " +
			"(1, 1, 4, 0, 'POOL1', 'DEST1', 0.4), (1, 1, 4, 0, 'POOL1', 'DEST2', 0.25);" +
			"INSERT INTO Descriptions (Kind, Tag, Description) VALUES ('QualityStream', 'POOL1', 'Pool one'), " +
			"('QualityStream', 'POOL2', 'Pool two'), ('Quality', 'SUL', 'Sulphur'), ('Quality', 'API', 'Gravity'), " +
			"('DistributionStream', 'POOL1', 'Pool one'), ('DistributionDest', 'DEST1', 'Dest one'), ('DistributionDest', 'DEST2', 'Dest two');";

		public static string Create(string rows)
		{
			string path = Path.Combine(Path.GetTempPath(), "tracking-" + Guid.NewGuid().ToString("N") + ".db");
			string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PimsSolutionTracking", "Schema.sql"));
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
			{
				connection.Open();
				SqliteCommand command = connection.CreateCommand();
				command.CommandText = schema + rows;
				command.ExecuteNonQuery();
			}
			return path;
		}

		/// <summary>
		/// Gives the data source an OLE DB connection to the file.
		/// </summary>
		public static T Connect<T>(T source, string path) where T : AbstractDataSrc
		{
			source.DatabaseConnection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path);
			return source;
		}
	}
}
