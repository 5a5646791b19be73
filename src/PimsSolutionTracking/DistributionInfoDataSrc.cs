/*
 * Turns distribution result rows into DistributionInfo entries of a hashtable, each its own key.
 * GetQueryString builds the query, adding the filter as its WHERE clause only when one is set, and
 * FillHashtable turns one reader row into an entry.
 */
using System;
using System.Data.OleDb;
using System.Collections;

namespace PimsSolutionTracking
{
	/// <summary>
	/// Reads the distribution results, each its own key.
	/// </summary>
	public class DistributionInfoDataSrc : SolutionInfoDataSrc
	{
		public override string GetQueryString()
		{
			string query = "SELECT SolutionID, CaseID, RecursionPass, MipState, Period, SourceModel, " +
				"RecursedPool, DestModel, DistDest, DistValue FROM DistributionResults";
			if (filterString != null && filterString != "")
				query += " WHERE " + filterString;
			return query;
		}

		public override bool FillHashtable(OleDbDataReader reader, ref Hashtable solutionInfos)
		{
			DistributionInfo info = new DistributionInfo(Convert.ToInt32(reader["SolutionID"]),
				Convert.ToInt32(reader["CaseID"]), Convert.ToInt32(reader["RecursionPass"]),
				Convert.ToString(reader["Period"]), Convert.ToString(reader["SourceModel"]),
				Convert.ToString(reader["RecursedPool"]), Convert.ToString(reader["DestModel"]),
				Convert.ToString(reader["DistDest"]), Convert.ToInt32(reader["MipState"]));
			// A row whose key fields match an entry already held is dropped, so the first row read
			// keeps its value; DistValue lies outside the key and is read only for the rows that
			// are kept.
			if (solutionInfos.ContainsKey(info))
				return true;

			info.DistValue = Convert.ToDouble(reader["DistValue"]);
			solutionInfos.Add(info, info);
			return true;
		}
	}
}
