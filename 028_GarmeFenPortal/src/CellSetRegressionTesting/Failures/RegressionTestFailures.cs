using GarmeFen.Portal.CellSetRegressionTesting.Results;
using Test.Portal.Regression.Results;

namespace GarmeFen.Portal.CellSetRegressionTesting.Failures
{
    // The failures RegressionTestPackageVerificationBase lists, each one line naming the result's path and what
    // went wrong; SolutionTestResultGenerator writes them into the failure summary.

    /// <summary>An actual result that has no expected result to compare with.</summary>
    public class NoVerificationFile : IRegressionTestFailure
    {
        private readonly IRegressionTestResourceResult _actual;

        public NoVerificationFile(IRegressionTestResourceResult actual) => _actual = actual;

        public override string ToString() => "No expected result for " + _actual.Path;
    }

    /// <summary>An expected result whose resource gave no actual result.</summary>
    public class NotImported : IRegressionTestFailure
    {
        private readonly IRegressionTestResourceResult _expected;

        public NotImported(IRegressionTestResourceResult expected) => _expected = expected;

        public override string ToString() => "No actual result for " + _expected.Path;
    }

    /// <summary>A resource that could not be evaluated.</summary>
    public class EvaluationFailed : IRegressionTestFailure
    {
        private readonly EvaluationFailedResourceResult _result;

        public EvaluationFailed(EvaluationFailedResourceResult result) => _result = result;

        public override string ToString() => "Evaluation failed for " + _result.Path + ": " + _result.Exception?.Message;
    }

    /// <summary>An actual result that differs from its expected one.</summary>
    public class DidNotMatchVerification : IRegressionTestFailure
    {
        private readonly PairedRegressionTestResult _pair;

        public DidNotMatchVerification(PairedRegressionTestResult pair) => _pair = pair;

        public override string ToString() => "Result differs from the expected one for " + _pair.Path;
    }
}
