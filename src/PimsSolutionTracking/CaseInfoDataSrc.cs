using System;
using System.Data.OleDb;
using System.Collections;

namespace PimsSolutionTracking
{
	/// <summary>
	/// Reads the run data of the cases, each its own key.
	/// </summary>
	public class CaseInfoDataSrc : SolutionInfoDataSrc
	{
		public override string GetQueryString()
		{
			string query = "SELECT SolutionID, CaseID, RecursionPass, MipState, LPIterations, " +
				"PropOutofTolerance, DistrOutofTolerance, ObjectiveFunction, Status FROM CaseResults";
			if (filterString != null && filterString != "")
				query += " WHERE " + filterString;
			return query;
		}

		public override bool FillHashtable(OleDbDataReader reader, ref Hashtable solutionInfos)
		{
			CaseInfo info = new CaseInfo(Convert.ToInt32(reader["SolutionID"]),
				Convert.ToInt32(reader["CaseID"]), Convert.ToInt32(reader["RecursionPass"]),
				Convert.ToInt32(reader["MipState"]));
			// Rows equal by case, pass and state collapse to the first one read.
			if (solutionInfos.ContainsKey(info))
				return true;

			info.LPIterations = Convert.ToInt32(reader["LPIterations"]);
			info.PropOutofTolerance = Convert.ToInt32(reader["PropOutofTolerance"]);
			info.DistrOutofTolerance = Convert.ToInt32(reader["DistrOutofTolerance"]);
			info.ObjectiveFunction = Convert.ToDouble(reader["ObjectiveFunction"]);
			info.Status = Convert.ToInt32(reader["Status"]);
			solutionInfos.Add(info, info);
			return true;
		}
	}
}
