/*
 * Compares the actual regression results with the expected ones, and subclasses supply both
 * sequences through the two abstract properties. Missing and unverified results are found by Path
 * with trailing spaces ignored, while pairing uses exact paths. Every property is computed lazily
 * on each access, so the actual and expected sequences are enumerated again each time. Failures
 * lists unverified, not-imported, evaluation-failed and mismatched results, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Test.Portal.Regression.Results;
using GarmeFen.Portal.CellSetRegressionTesting.Failures;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    public abstract class RegressionTestPackageVerificationBase
    {
        /// <summary>
        /// Two results match when their paths are equal after trailing spaces are trimmed, so "A -
        /// B " matches "A - B".
        /// </summary>
        private static GenericEqualityComparer<IRegressionTestResourceResult> ResultPathComparer => GenericEqualityComparer.PropertyComparer<IRegressionTestResourceResult, string>(r2 => r2.Path.TrimEnd(' '));

        public IEnumerable<IRegressionTestResourceResult> ResultsWithoutVerificationFiles => 
            from r in ActualResults
            where !ExpectedResults.Contains(r, ResultPathComparer)
            select r;

        public IEnumerable<IRegressionTestResourceResult> NotImportedResults =>
            from r in ExpectedResults
            where !ActualResults.Contains(r, ResultPathComparer)
            select r;

        /// <summary>
        /// Yields the actual side of each pair whose comparison did not pass.
        /// </summary>
        public IEnumerable<IRegressionTestResourceResult> FailedResourceResults => FailedPairs.Select(p => p.Actual);
        /// <summary>
        /// Evaluation failures are taken only from the actual results, picked out by their runtime
        /// type.
        /// </summary>
        public IEnumerable<EvaluationFailedResourceResult> EvaluationFailedResult => ActualResults.OfType<EvaluationFailedResourceResult>();

        public IEnumerable<PairedRegressionTestResult> FailedPairs => PairedResults.Where(p => !p.Passed);

        public IEnumerable<PairedRegressionTestResult> PairedResults
        {
            get
            {
                // The keys are exact, untrimmed paths, and ToDictionary throws if two expected
                // results share one.
                var expectedLookup = ExpectedResults.ToDictionary(r => r.Path, r => r);
                return ActualResults.Where(r => expectedLookup.ContainsKey(r.Path)).Select(actual => new PairedRegressionTestResult(expectedLookup[actual.Path], actual));
            }
        }

        public abstract IEnumerable<IRegressionTestResourceResult> ActualResults { get; }
        public abstract IEnumerable<IRegressionTestResourceResult> ExpectedResults { get; }

        public bool Passed => NotImportedResults.None() && ResultsWithoutVerificationFiles.None() && EvaluationFailedResult.None() && FailedResourceResults.None();
        public string FailureMessage => Failures.Join(Environment.NewLine);

        public IEnumerable<IRegressionTestFailure> Failures
        {
            get
            {
                // This check evaluates every failure set once, and the loops below then evaluate
                // them again.
                if (Passed) yield break;

                foreach (var testResultWithoutFile in ResultsWithoutVerificationFiles)
                {
                    yield return new NoVerificationFile(testResultWithoutFile);
                }

                foreach (var withoutActual in NotImportedResults)
                {
                    yield return new NotImported(withoutActual);
                }

                foreach (var failureMessage in EvaluationFailedResult)
                {
                    yield return new EvaluationFailed(failureMessage);
                }

                foreach (var failedPair in FailedPairs)
                {
                    yield return new DidNotMatchVerification(failedPair);
                }
            }
        }
    }
}
