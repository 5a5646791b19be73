/*
 * Pairs a case's identifying key values, inherited through CaseInfoKey, with its results exposed
 * as LPIterations, PropOutofTolerance, DistrOutofTolerance, ObjectiveFunction and Status. The
 * results are plain read-write properties with no checks on the values.
 */
namespace PimsSolutionTracking
{
    public class CaseInfo : CaseInfoKey
    {
        /// <summary>
        /// Result fields are protected, so subclasses can write them directly; each stays zero
        /// until it is set.
        /// </summary>
        protected int lpIterations;
        protected int propOutofTolerance;
        protected int distrOutofTolerance;
        protected double objectiveFunction;
        protected int status;

        public CaseInfo(int solutionID, int caseID, int recursionPass)
            : base(solutionID, caseID, recursionPass)
        {
        }

        /// <summary>
        /// Like the constructor above, but it also passes mipState to the base.
        /// </summary>
        public CaseInfo(int solutionID, int caseID, int recursionPass, int mipState)
            : base(solutionID, caseID, recursionPass, mipState)
        {
        }

        /// <summary>
        /// Builds a result record from an existing key by copying its four key values, so the key
        /// object itself is not held.
        /// </summary>
        public CaseInfo(CaseInfoKey caseInfoKey)
            : base(caseInfoKey.SolutionID, caseInfoKey.CaseID, caseInfoKey.RecursionPass, caseInfoKey.MipState)
        {
        }

        public int LPIterations
        {
            get { return this.lpIterations; }
            set { this.lpIterations = value; }
        }
        public int PropOutofTolerance
        {
            get { return this.propOutofTolerance; }
            set { this.propOutofTolerance = value; }
        }
        public int DistrOutofTolerance
        {
            get { return this.distrOutofTolerance; }
            set { this.distrOutofTolerance = value; }
        }
        public double ObjectiveFunction
        {
            get { return this.objectiveFunction; }
            set { this.objectiveFunction = value; }
        }
        public int Status
        {
            get { return this.status; }
            set { this.status = value; }
        }
    }
}
