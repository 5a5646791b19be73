namespace PimsSolutionTracking
{
	/// <summary>
	/// The distribution coefficient from a pool of a source model to a destination of a
	/// destination model, at one period and recursion pass.
	/// </summary>
	public class DistributionInfo : SolutionInfo
	{
		protected string period;
		protected string sourceModel;
		protected string recursedPool;
		protected string destModel;
		protected string distDest;
		protected double distValue;

		public DistributionInfo(int solutionID, int caseID, int recursionPass, string period,
			string sourceModel, string recursedPool, string destModel, string distDest, int mipState)
			: base(solutionID, caseID, recursionPass, mipState)
		{
			this.period = period;
			this.sourceModel = sourceModel;
			this.recursedPool = recursedPool;
			this.destModel = destModel;
			this.distDest = distDest;
		}

		public string Period
		{
			get{return period;}
		}

		public string SourceModel
		{
			get{return sourceModel;}
		}

		public string RecursedPool
		{
			get{return recursedPool;}
		}

		public string DestModel
		{
			get{return destModel;}
		}

		public string DistDest
		{
			get{return distDest;}
		}

		public double DistValue
		{
			get{return distValue;}
			set{distValue = value;}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ period.GetHashCode() ^ sourceModel.GetHashCode() ^
				recursedPool.GetHashCode() ^ destModel.GetHashCode() ^ distDest.GetHashCode();
		}

		/// <summary>
		/// Case, pass and integer-solve state, as in SolutionInfo, and the row's period, models,
		/// pool and destination.
		/// </summary>
		public override bool Equals(object obj)
		{
			DistributionInfo other = (DistributionInfo)obj;
			return base.Equals(obj) && period == other.period && sourceModel == other.sourceModel
				&& recursedPool == other.recursedPool && destModel == other.destModel
				&& distDest == other.distDest;
		}
	}
}
