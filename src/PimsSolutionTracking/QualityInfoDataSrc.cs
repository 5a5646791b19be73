/*
 * Turns quality result rows into QualityInfo entries of a hashtable, each its own key.
 * GetQueryString builds the query, adding the filter as its WHERE clause only when one is set, and
 * FillHashtable turns one reader row into an entry.
 */
using System;
using System.Data.OleDb;
using System.Collections;

namespace PimsSolutionTracking
{
	/// <summary>
	/// Reads the quality results, each its own QualityInfoKey.
	/// </summary>
	public class QualityInfoDataSrc : SolutionInfoDataSrc
	{
		public override string GetQueryString()
		{
			string query = "SELECT SolutionID, CaseID, RecursionPass, MipState, Model, Period, " +
				"RecursedPool, RecursedQuality, RecursedValue, PreRecursedValue FROM QualityResults";
			if (filterString != null && filterString != "")
				query += " WHERE " + filterString;
			return query;
		}

		public override bool FillHashtable(OleDbDataReader reader, ref Hashtable solutionInfos)
		{
			QualityInfo info = new QualityInfo(Convert.ToInt32(reader["SolutionID"]),
				Convert.ToInt32(reader["CaseID"]), Convert.ToInt32(reader["RecursionPass"]),
				Convert.ToString(reader["Model"]), Convert.ToString(reader["Period"]),
				Convert.ToString(reader["RecursedPool"]), Convert.ToString(reader["RecursedQuality"]),
				Convert.ToInt32(reader["MipState"]));
			// A row equal, as a QualityInfoKey, to an entry already held is dropped, so the first
			// row read wins; both values are read only for the rows that are kept.
			if (solutionInfos.ContainsKey(info))
				return true;

			info.RecursedValue = Convert.ToDouble(reader["RecursedValue"]);
			info.PreRecursedValue = Convert.ToDouble(reader["PreRecursedValue"]);
			solutionInfos.Add(info, info);
			return true;
		}
	}
}
