using System.Collections.Generic;

namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    /// <summary>
    /// Compares a solution test run's results with the expected results stored beside them.
    /// </summary>
    public class SolutionRegressionTestResultVerification : RegressionTestPackageVerificationBase
    {
        public SolutionRegressionTestResultVerification(IEnumerable<IRegressionTestResourceResult> actualResults, IEnumerable<IRegressionTestResourceResult> expectedResults)
        {
            ActualResults = actualResults;
            ExpectedResults = expectedResults;
        }

        public override IEnumerable<IRegressionTestResourceResult> ActualResults { get; }
        public override IEnumerable<IRegressionTestResourceResult> ExpectedResults { get; }
    }
}
