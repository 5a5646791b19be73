/*
 * Defines key types for solution records and an abstract data source that runs a subclass's query
 * over an OleDb connection and gathers the rows into a Hashtable. Read opens the connection when
 * it is closed, replaces the caller's table, passes each row to FillHashtable until that returns
 * false, and then closes the connection. The array overload copies the table's values and can sort
 * them by recursion pass. SolutionInfo and QualityInfoKey override Equals and GetHashCode
 * together, so that equal records hash alike.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using SolutionTrackingPresent;
using PimsSolutionTracking;
using PointCheckPresent;

namespace PimsSolutionTracking
{
	public enum DescriptionOptionType
	{
		QualityStream, 
		Quality, 
		Period, 
		Model, 
		DistributionStream, 
		DistributionDest 
	};

	#region selected SolutionInfoDataSrcs and SolutionInfos

	public class SolutionInfo
	{
		protected int solutionID;
		protected int caseID;
		protected int recursionPass;
		/// <summary>
		/// Stays 0 when the three-argument constructor is used.
		/// </summary>
		protected int mipState;

		public SolutionInfo(int solutionID, int caseID, int recursionPass)
		{
			this.solutionID = solutionID;
			this.caseID = caseID;
			this.recursionPass = recursionPass;
		}

		public SolutionInfo(int solutionID, int caseID, int recursionPass, int mipState)
		{
			this.solutionID = solutionID;
			this.caseID = caseID;
			this.recursionPass = recursionPass;
			this.mipState = mipState;
		}

		public int SolutionID
		{
			get {return solutionID;}
		}

		public int CaseID
		{
			get {return caseID;}
		}

		public int RecursionPass
		{
			get {return recursionPass;}
		}

		public int MipState
		{
			get {return mipState;}
		}

		/// <summary>
		/// solutionID is left out of both hash and equality, so two records that differ only in
		/// solution ID count as equal.
		/// </summary>
		public override int GetHashCode()
		{
			return caseID.GetHashCode() ^ recursionPass.GetHashCode() ^ mipState.GetHashCode();
		} 

		public override bool Equals(object obj)
		{	
			// The direct cast throws for an argument of another type. A null argument fails when
			// its fields are read.
			SolutionInfo other = (SolutionInfo)obj;

			if (this.caseID == other.caseID && 
				this.recursionPass == other.recursionPass && this.mipState == other.mipState)
				return true;
			else
				return false;
		}
	}

	public class QualityInfoKey : SolutionInfo
	{
		protected string period;
		protected string model;
		protected string recursedPool;
		protected string recursedQuality;

		public QualityInfoKey(int solutionID, int caseID, int recursionPass, 
			string model, string period, string recursedPool, string recursedQuality) 
			: base(solutionID, caseID, recursionPass)
		{			
			this.period = period;
			this.model = model;
			this.recursedPool = recursedPool;
			this.recursedQuality = recursedQuality;
		}

		public QualityInfoKey(int solutionID, int caseID, int recursionPass, 
			string model, string period, string recursedPool, string recursedQuality, int mipState) 
			: base(solutionID, caseID, recursionPass, mipState)
		{			
			this.period = period;
			this.model = model;
			this.recursedPool = recursedPool;
			this.recursedQuality = recursedQuality;
		}

		public string Period
		{
			get{return period;}
		}

		public string Model
		{
			get{return model;}
		}

		public string RecursedPool
		{
			get{return recursedPool;}
		}

		public string RecursedQuality
		{
			get{return recursedQuality;}
		}
		
		public override int GetHashCode()
		{
			// Hashing calls GetHashCode on each string field, so a null period, model, pool or
			// quality throws here.
			return base.GetHashCode() ^ period.GetHashCode() ^ model.GetHashCode() ^
				recursedPool.GetHashCode() ^ recursedQuality.GetHashCode();
		} 

		public override bool Equals(object obj)
		{	
			QualityInfoKey other = (QualityInfoKey)obj;
			// base.Equals first matches case, recursion pass and MIP state. The string fields are
			// then compared by value with ==.
			if (base.Equals(obj) && this.model == other.Model
				&& this.period == other.Period && this.recursedPool == other.RecursedPool
				&& this.recursedQuality == other.RecursedQuality)
				return true;
			else
				return false;
		}
	}

	public abstract class SolutionInfoDataSrc : AbstractDataSrc
	{
		protected string filterString;
		
		public SolutionInfoDataSrc() : base()
		{
		}

		public string FilterString
		{
			get {return filterString; }
			set {filterString = value;}
		}

		public abstract string GetQueryString();

		//returns true to keep going, false to quit
		public abstract bool FillHashtable(OleDbDataReader reader, ref Hashtable solutionInfos);

		/// <summary>
		/// Returns false when there is no connection, it cannot be opened, the query fails, or
		/// FillHashtable stops the read.
		/// </summary>
		public bool Read(ref Hashtable solutionInfos)
		{
			if (conn == null)
				return false;

			// Connect is tried only from the Closed state. Any other state goes straight to the
			// query.
			if (conn.State == System.Data.ConnectionState.Closed && !Connect())
				return false;

			bool retVal = true;

			try
			{
				// The caller's table is replaced before the query runs. If the query fails, the
				// caller is left with an empty or partly filled table.
				solutionInfos = new Hashtable(100);

				OleDbCommand c = new OleDbCommand(GetQueryString(), conn);

				OleDbDataReader r = c.ExecuteReader();
				while (r.Read())
				{
					if (!FillHashtable(r, ref solutionInfos))
					{
						retVal = false;
						break;
					}
				}

				r.Close();
			}
			catch (OleDbException)
			{
				retVal = false;
			}

			// Runs after a normal read and after an OleDbException. Other exception types
			// propagate before reaching it.
			Close();

			return retVal;
		}

		/// <summary>
		/// When Read fails, this returns false and leaves solutionInfoArray unassigned.
		/// </summary>
		public bool Read(ref Array solutionInfoArray, bool sortByRecursionPass)
		{
			Hashtable solutionInfos = null;
			if (Read(ref solutionInfos))
			{
				// Values come out in Hashtable order, which is not specified. Sorting is the only
				// way to get a defined order.
				solutionInfoArray = new SolutionInfo[solutionInfos.Count];
				solutionInfos.Values.CopyTo(solutionInfoArray, 0);
				if (!sortByRecursionPass) 
					return true;

				int[] tempRecursionPath = new int[solutionInfoArray.Length];
				for (int i = 0; i < solutionInfoArray.Length; i++)
					tempRecursionPath[i] = ((SolutionInfo)solutionInfoArray.GetValue(i)).RecursionPass;

				// Sorts the array using the parallel pass numbers as keys. For example, passes
				// [3,1,2] reorder the items to passes 1, 2, 3. Items with equal passes keep no
				// guaranteed relative order.
				Array.Sort(tempRecursionPath, solutionInfoArray);

				return true;
			}

			return false;
		}
	}

	#endregion
}
