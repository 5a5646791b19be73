using System;
using System.Data.OleDb;
using System.Collections;
using PointCheckPresent;

namespace PimsSolutionTracking
{
	/// <summary>
	/// Reads what the viewer needs besides the result rows: the descriptions of models, periods,
	/// pools, qualities and streams, and the passes each case ran.
	/// </summary>
	public class GeneralInfoDataSrc : AbstractDataSrc
	{
		private Hashtable modelDescriptions = new Hashtable();
		private Hashtable periodDescriptions = new Hashtable();
		private Hashtable qualityStreamDescriptions = new Hashtable();
		private Hashtable qualityDescriptions = new Hashtable();
		private Hashtable distributionFromStreamDescriptions = new Hashtable();
		private Hashtable distributionToStreamDescriptions = new Hashtable();

		public Hashtable ModelDescriptions
		{
			get {return modelDescriptions;}
		}

		public Hashtable PeriodDescriptions
		{
			get {return periodDescriptions;}
		}

		public Hashtable QualityStreamDescriptions
		{
			get {return qualityStreamDescriptions;}
		}

		public Hashtable QualityDescriptions
		{
			get {return qualityDescriptions;}
		}

		public Hashtable DistributionFromStreamDescriptions
		{
			get {return distributionFromStreamDescriptions;}
		}

		public Hashtable DistributionToStreamDescriptions
		{
			get {return distributionToStreamDescriptions;}
		}

		/// <summary>
		/// Fills the table of that kind, tag to description; false when it cannot be read.
		/// </summary>
		public bool ReadDescriptions(DescriptionOptionType option)
		{
			Hashtable descriptions = new Hashtable();
			bool read = Query("SELECT Tag, Description FROM Descriptions WHERE Kind = ?",
				delegate(OleDbDataReader r)
				{
					descriptions[Convert.ToString(r["Tag"])] = Convert.ToString(r["Description"]);
				}, option.ToString());
			if (!read)
				return false;

			switch (option)
			{
				case DescriptionOptionType.Model:
					modelDescriptions = descriptions;
					break;
				case DescriptionOptionType.Period:
					periodDescriptions = descriptions;
					break;
				case DescriptionOptionType.QualityStream:
					qualityStreamDescriptions = descriptions;
					break;
				case DescriptionOptionType.Quality:
					qualityDescriptions = descriptions;
					break;
				case DescriptionOptionType.DistributionStream:
					distributionFromStreamDescriptions = descriptions;
					break;
				case DescriptionOptionType.DistributionDest:
					distributionToStreamDescriptions = descriptions;
					break;
			}
			return true;
		}

		/// <summary>
		/// True when the case has integer-solve passes in the case results.
		/// </summary>
		public bool IsMIPModel(int caseID)
		{
			bool isMip = false;
			Query("SELECT COUNT(*) AS MipPasses FROM CaseResults WHERE CaseID = ? AND MipState <> 0",
				delegate(OleDbDataReader r) { isMip = Convert.ToInt32(r["MipPasses"]) > 0; }, caseID);
			return isMip;
		}

		/// <summary>
		/// The case's last recursion pass in that state; 0 when it has none.
		/// </summary>
		public int ReadMaxRecursionPass(int caseID, int mipState)
		{
			int pass = 0;
			Query("SELECT MAX(RecursionPass) AS LastPass FROM CaseResults WHERE CaseID = ? AND MipState = ?",
				delegate(OleDbDataReader r)
				{
					if (r["LastPass"] != DBNull.Value)
						pass = Convert.ToInt32(r["LastPass"]);
				}, caseID, mipState);
			return pass;
		}

		/// <summary>
		/// Rows are one quality's rows sorted by pass, stored only at some passes: see CloneRows.
		/// </summary>
		public Array CloneCaseQualityData(int caseID, int mipState, Array rows)
		{
			return CloneRows(caseID, mipState, rows, typeof(QualityInfo), delegate(SolutionInfo row, int pass)
			{
				QualityInfo q = (QualityInfo)row;
				QualityInfo copy = new QualityInfo(q.SolutionID, q.CaseID, pass, q.Model, q.Period,
					q.RecursedPool, q.RecursedQuality, q.MipState);
				copy.RecursedValue = q.RecursedValue;
				copy.PreRecursedValue = q.PreRecursedValue;
				return copy;
			});
		}

		public Array CloneCaseDistributionData(int caseID, int mipState, Array rows)
		{
			return CloneRows(caseID, mipState, rows, typeof(DistributionInfo), delegate(SolutionInfo row, int pass)
			{
				DistributionInfo d = (DistributionInfo)row;
				DistributionInfo copy = new DistributionInfo(d.SolutionID, d.CaseID, pass, d.Period,
					d.SourceModel, d.RecursedPool, d.DestModel, d.DistDest, d.MipState);
				copy.DistValue = d.DistValue;
				return copy;
			});
		}

		private delegate void RowReader(OleDbDataReader reader);
		private delegate SolutionInfo RowCopier(SolutionInfo row, int pass);

		/// <summary>
		/// One row for each recursion pass that the case results hold for the case and state, from
		/// the first given row on: the row of that pass, else a copy of the latest earlier row at
		/// that pass, in an array of rowType. An empty one for no rows; null where the case has no
		/// pass in that state.
		/// </summary>
		private Array CloneRows(int caseID, int mipState, Array rows, Type rowType, RowCopier copyAt)
		{
			if (rows.Length == 0)
				return Array.CreateInstance(rowType, 0);

			ArrayList passes = new ArrayList();
			Query("SELECT DISTINCT RecursionPass FROM CaseResults WHERE CaseID = ? AND MipState = ? ORDER BY RecursionPass",
				delegate(OleDbDataReader r) { passes.Add(Convert.ToInt32(r["RecursionPass"])); },
				caseID, mipState);
			if (passes.Count == 0)
				return null;

			ArrayList filled = new ArrayList();
			int next = 0;
			SolutionInfo latest = null;
			foreach (int pass in passes)
			{
				while (next < rows.Length && ((SolutionInfo)rows.GetValue(next)).RecursionPass <= pass)
				{
					latest = (SolutionInfo)rows.GetValue(next);
					next++;
				}
				if (latest == null)
					continue;
				filled.Add(latest.RecursionPass == pass ? latest : copyAt(latest, pass));
			}
			Array result = Array.CreateInstance(rowType, filled.Count);
			filled.CopyTo(result);
			return result;
		}

		/// <summary>
		/// Runs one query with the values as its ? parameters and hands each row to the reader;
		/// false when the database cannot be reached or the query fails. The connection is closed
		/// again afterwards, as SolutionInfoDataSrc.Read does.
		/// </summary>
		private bool Query(string sql, RowReader readRow, params object[] values)
		{
			if (conn == null)
				return false;
			if (conn.State == System.Data.ConnectionState.Closed && !Connect())
				return false;

			bool retVal = true;
			try
			{
				OleDbCommand c = new OleDbCommand(sql, conn);
				foreach (object value in values)
					c.Parameters.AddWithValue("?", value);
				OleDbDataReader r = c.ExecuteReader();
				while (r.Read())
					readRow(r);
				r.Close();
			}
			catch (OleDbException)
			{
				retVal = false;
			}
			Close();
			return retVal;
		}
	}
}
