/*
 * Adds no members of its own; its constructors only pass the solution, case, recursion-pass and
 * optional mipState values to SolutionInfo.
 */
namespace PimsSolutionTracking
{
    public class CaseInfoKey : SolutionInfo
    {
        public CaseInfoKey(int solutionID, int caseID, int recursionPass)
            : base(solutionID, caseID, recursionPass)
        {}
        public CaseInfoKey(int solutionID, int caseID, int recursionPass, int mipState)
            : base(solutionID, caseID, recursionPass, mipState)
        { }
    }
}
