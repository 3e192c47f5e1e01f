/*
 * Stores expected verification results for a solution folder, runs tests into a results folder
 * returning a SolutionTestResultSummary, and checks a folder for expected results. Each run takes
 * an optional date override, with DefaultDateOverride as the standard value, and a Serilog
 * ILogger.
 */
using System;
using System.Web;
using Serilog;
using Serilog.Core;

namespace GarmeFen.Core.Resources
{
    public interface ISolutionTestResultGenerator
    {
        void PopulateExpectedVerificationResults(Folder solutionRootFolder, Folder expectedResultsFolder, DateTime? dateTimeOverride, ILogger logger);
        SolutionTestResultSummary RunTests(Folder solutionRootFolder, Folder testResultsFolder, DateTime? dateTimeOverride, ILogger logger);
        bool ContainsExpectedVerificationResults(Folder expectedResultsFolder);
        DateTime DefaultDateOverride { get; }
    }
}
