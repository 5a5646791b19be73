namespace PimsSolutionTracking
{
	/// <summary>
	/// The value of one pool quality at one recursion pass, and its value before the pass.
	/// </summary>
	public class QualityInfo : QualityInfoKey
	{
		protected double recursedValue;
		protected double preRecursedValue;

		public QualityInfo(int solutionID, int caseID, int recursionPass,
			string model, string period, string recursedPool, string recursedQuality, int mipState)
			: base(solutionID, caseID, recursionPass, model, period, recursedPool, recursedQuality, mipState)
		{
		}

		public double RecursedValue
		{
			get {return recursedValue;}
			set {recursedValue = value;}
		}

		public double PreRecursedValue
		{
			get {return preRecursedValue;}
			set {preRecursedValue = value;}
		}
	}
}
