/*
 * Keys for drawn charts and tags for tree nodes, one subclass for each kind of chart node, each
 * adding the values its chart depends on to the case, model, period and type held in the base.
 * Equality and hashing cover every field, and the base also compares the runtime type, so tags of
 * different kinds never match. The settable fields take part in the hash, so a tag changed after
 * being stored as a hashtable key is found only under its new values.
 */
namespace SolutionTrackingPresent
{
	/// <summary>
	/// Tag of the case tree's chart nodes and key of the drawn charts: two tags are equal when
	/// they are of one kind and all their values are equal. Sibling nodes share one tag, which is
	/// rewritten from the tree position before each chart.
	/// </summary>
	public abstract class ChartNodeData
	{
		protected int caseID;
		protected string model;
		protected string period;
		protected PIMSType pimsType;

		public ChartNodeData(int caseID, string model, string period, PIMSType pimsType)
		{
			this.caseID = caseID;
			this.model = model;
			this.period = period;
			this.pimsType = pimsType;
		}

		public int CaseID
		{
			get {return caseID;}
		}

		public string Model
		{
			get {return model;}
		}

		public string Period
		{
			get {return period;}
		}

		public PIMSType PIMSType
		{
			get {return pimsType;}
		}

		public override bool Equals(object obj)
		{
			ChartNodeData other = obj as ChartNodeData;
			// The type check keeps a tag of one subclass from equaling one of another with the
			// same base values, and it lets the subclasses cast obj once this returns true.
			return other != null && other.GetType() == this.GetType() && other.caseID == this.caseID
				&& other.model == this.model && other.period == this.period
				&& other.pimsType == this.pimsType;
		}

		public override int GetHashCode()
		{
			// Model and period are joined with a separator before hashing, so model "A1" with
			// period "B" and model "A" with period "1B" hash "A1|B" and "A|1B" rather than one
			// string; a null string joins as empty.
			return this.GetType().GetHashCode() ^ this.caseID ^ (int)this.pimsType
				^ (this.model + "|" + this.period).GetHashCode();
		}
	}

	public class RunChartNodeData : ChartNodeData
	{
		/// <summary>
		/// Starts empty so GetHashCode can hash it before any title is set.
		/// </summary>
		private string chartTitle = "";

		public RunChartNodeData(int caseID, string model, string period, PIMSType pimsType)
			: base(caseID, model, period, pimsType)
		{
		}

		public string ChartTitle
		{
			get {return chartTitle;}
			set {chartTitle = value;}
		}

		public override bool Equals(object obj)
		{
			// Base equality has already proved obj is a RunChartNodeData, so the cast cannot fail,
			// and a null obj stops at the base check.
			return base.Equals(obj) && ((RunChartNodeData)obj).chartTitle == this.chartTitle;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ this.chartTitle.GetHashCode();
		}
	}

	public class QTBarChartNodeData : ChartNodeData
	{
		private bool sortedByOccurance;
		private int groupFlag;

		public QTBarChartNodeData(int caseID, string model, string period, PIMSType pimsType)
			: base(caseID, model, period, pimsType)
		{
		}

		public bool SortedByOccurance
		{
			get {return sortedByOccurance;}
			set {sortedByOccurance = value;}
		}

		/// <summary>
		/// The group of entries drawn: 0 to 2, or -1 for a From...To... range.
		/// </summary>
		public int GroupFlag
		{
			get {return groupFlag;}
			set {groupFlag = value;}
		}

		public override bool Equals(object obj)
		{
			QTBarChartNodeData other = obj as QTBarChartNodeData;
			return base.Equals(obj) && other.sortedByOccurance == this.sortedByOccurance
				&& other.groupFlag == this.groupFlag;
		}

		public override int GetHashCode()
		{
			// The flag is shifted past the low bit, where the bool hashes as 1 or 0, so flag 1
			// with false and flag 0 with true give 256 and 1 rather than both 1; a flag of -1
			// becomes -256.
			return base.GetHashCode() ^ this.sortedByOccurance.GetHashCode() ^ (this.groupFlag << 8);
		}
	}

	public class QTValueChartNodeData : ChartNodeData
	{
		private string poolName = "";
		private string qualityName = "";

		public QTValueChartNodeData(int caseID, string model, string period, PIMSType pimsType)
			: base(caseID, model, period, pimsType)
		{
		}

		public string PoolName
		{
			get {return poolName;}
			set {poolName = value;}
		}

		public string QualityName
		{
			get {return qualityName;}
			set {qualityName = value;}
		}

		public override bool Equals(object obj)
		{
			QTValueChartNodeData other = obj as QTValueChartNodeData;
			return base.Equals(obj) && other.poolName == this.poolName
				&& other.qualityName == this.qualityName;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ (this.poolName + "|" + this.qualityName).GetHashCode();
		}
	}

	public class DistributionChartNodeData : ChartNodeData
	{
		private string pool = "";
		private string destinationStream = "";
		private bool toGroup;

		public DistributionChartNodeData(int caseID, string model, string period, PIMSType pimsType)
			: base(caseID, model, period, pimsType)
		{
		}

		public string Pool
		{
			get {return pool;}
			set {pool = value;}
		}

		public string DestinationStream
		{
			get {return destinationStream;}
			set {destinationStream = value;}
		}

		/// <summary>
		/// True when the node lies under "Coefficient To Pool", false under "From".
		/// </summary>
		public bool ToGroup
		{
			get {return toGroup;}
			set {toGroup = value;}
		}

		public override bool Equals(object obj)
		{
			DistributionChartNodeData other = obj as DistributionChartNodeData;
			return base.Equals(obj) && other.pool == this.pool
				&& other.destinationStream == this.destinationStream && other.toGroup == this.toGroup;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ this.toGroup.GetHashCode()
				^ (this.pool + "|" + this.destinationStream).GetHashCode();
		}
	}
}
