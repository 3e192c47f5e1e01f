/*
 * Runs regression tests for a whole solution. It finds the analyses, drill-through cell sets and
 * dashboards under a root folder, generates a result for each, and stores each result serialized
 * in a rich text object. PopulateExpectedVerificationResults writes these into an expected folder
 * as the baseline. RunTests writes them to an Actual folder, reads the Expected folder back,
 * compares the two, and writes a failure summary, the failed results and a run summary. Both
 * methods run inside SolutionTestingContext, which fixes the profile's current date and sets the
 * cultures to en-US while results are made, then restores the previous date override.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.CellSetRegressionTesting.Results;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Text;
using Serilog;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.JsonSerialization;
using Serilog.Context;

namespace GarmeFen.Portal.CellSetRegressionTesting.SolutionTesting
{
    [InstancePerDependency(As = new[] { typeof(ISolutionTestResultGenerator) })]
    internal class SolutionTestResultGenerator : ISolutionTestResultGenerator
    {
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly ICellSetTestResultGenerator _solutionCellSetTestResultGenerator;
        private readonly DashboardTestResultGenerator _dashboardTestResultGenerator;
        private readonly IResourceRepository _resourceRepository;
        // Holds the date and culture overrides for the span of a using block. Dispose restores the
        // date override that was in place at construction and disposes the culture override.
        private class SolutionTestingContext : IDisposable
        {
            private readonly IDisposable _cultureOverride;
            private DateTime? _oldDateOverride;

            public SolutionTestingContext(DateTime dateTimeOverride, CultureInfo currentCulture)
            {
                // This must run before SetDateOverride. Otherwise the stored value would be the
                // new date, and Dispose would not bring back the earlier override.
                StoreOldDateOverride();
                SetDateOverride(dateTimeOverride);
                _cultureOverride = CurrentCultures.OverrideCultures(new CultureSet
                {
                    Content = currentCulture,
                    Formatting = currentCulture,
                    Cube = currentCulture
                });
            }

            public void Dispose()
            {
                RestoreOldDateOverride();
                _cultureOverride.Dispose();
            }

            private void StoreOldDateOverride()
            {
                _oldDateOverride = Profile.CurrentOptions.CurrentDateOverride;
            }

            private void RestoreOldDateOverride()
            {
                SetDateOverride(_oldDateOverride);
            }

            private void SetDateOverride(DateTime? date)
            {
                Profile.CurrentOptions.CurrentDateOverride = date;
            }
        }

        // Prefix for the run-summary object's name. RunTests adds the start time after an
        // underscore.
        private const string LastTestRunConfigurationName = "LastTestRunConfiguration";

        public SolutionTestResultGenerator(
            IInsecureResourceService insecureResourceService,
            ICellSetTestResultGenerator solutionCellSetTestResultGenerator,
            DashboardTestResultGenerator dashboardTestResultGenerator,
            IResourceRepository resourceRepository)
        {
            _insecureResourceService = insecureResourceService;
            _solutionCellSetTestResultGenerator = solutionCellSetTestResultGenerator;
            _dashboardTestResultGenerator = dashboardTestResultGenerator;
            _resourceRepository = resourceRepository;
        }

        public void PopulateExpectedVerificationResults(Folder solutionRootFolder, Folder expectedResultsFolder, DateTime? dateTimeOverride, ILogger logger)
        {
            // A null date falls back to 1 January of the current year, so every run in one year
            // without a user date uses the same frozen date.
            var dateOverride = DateOverride(dateTimeOverride);
            using (new SolutionTestingContext(dateOverride, CurrentCultureOverride))
            {
                var resourceResults = GenerateRegressionTestResults(solutionRootFolder);
                foreach (var resourceResult in resourceResults)
                {
                    CreateResultRto(expectedResultsFolder, resourceResult, dateOverride);
                }

                // The summary is written only when at least one result was produced. It records
                // when it was made, the frozen date and the culture.
                if (resourceResults.Any())
                {
                    var contextRto = new RichTextObject
                    {
                        Name = new LocalizableString(ExpectedResultsSummaryName),
                        Parent = expectedResultsFolder,
                        ContentHtml = new { DateCreated = DateTime.Now.ToString(), DateFroze = dateOverride.ToString(), Culture = CurrentCultureOverride.ToString() }.PelvazoToCleanJson()
                    };

                    _resourceRepository.Create(contextRto);
                }
            }
        }

        // Readers of the expected folder skip objects with exactly this name, so the summary is
        // never read as a result.
        private static string ExpectedResultsSummaryName => "!ExpectedResultsSummary";
        private static string TestFailureSummaryName => "!TestFailureSummary";
        private static CultureInfo CurrentCultureOverride => CultureInfo.GetCultureInfo("en-US");

        // A run at any time in a given year gives midnight on 1 January of that year.
        public DateTime DefaultDateOverride => new DateTime(DateTime.Now.Year, 1, 1);

        private DateTime DateOverride(DateTime? userOverride)
        {
            return userOverride ?? DefaultDateOverride;
        }

        public SolutionTestResultSummary RunTests(Folder solutionRootFolder, Folder testResultsFolder, DateTime? dateTimeOverride, ILogger logger)
        {
            var startDateTime = DateTime.Now;
            // Actual and Failed are deleted and created again on every run, so no results from an
            // earlier run remain. If either folder is new, GetOrCreateFolder creates it just
            // before that delete. Expected is only looked up or created, so the baseline is kept.
            var actualTestResultsFolder = GetOrCreateFolder(testResultsFolder, "Actual");
            _resourceRepository.Delete(actualTestResultsFolder);
            _resourceRepository.Create(actualTestResultsFolder);

            var failedResultsFolder = GetOrCreateFolder(testResultsFolder, "Failed");
            _resourceRepository.Delete(failedResultsFolder);
            _resourceRepository.Create(failedResultsFolder);

            var expectedResultsFolder = GetOrCreateFolder(testResultsFolder, "Expected");

            var dateOverride = DateOverride(dateTimeOverride);
            using (new SolutionTestingContext(dateOverride, CurrentCultureOverride))
            {
                var resourceResults = GenerateRegressionTestResults(solutionRootFolder);

                foreach (var resourceResult in resourceResults)
                {
                    CreateResultRto(actualTestResultsFolder, resourceResult, dateOverride);
                }

                // Every rich text object in Expected is deserialized except the summary. The
                // summary is matched here by DefaultCultureValue, but by Name.Value in
                // ContainsExpectedVerificationResults.
                var expectedResults = _insecureResourceService.SearchChildResources(expectedResultsFolder.Id, new ResourceTypeFilter(typeof(RichTextObject)))
                .Cast<RichTextObject>().Where(r => r.Name.DefaultCultureValue != ExpectedResultsSummaryName).Select(r =>
                    {
                        return SolutionRegressionTestResourceResultSerializer.Deserialize(r.ContentHtml);
                    }).ToList();
                var verification = new SolutionRegressionTestResultVerification(resourceResults, expectedResults);
                // Failures is enumerated here, again for the HTML and again for FailureCount, and
                // each enumeration repeats all the comparisons.
                if (verification.Failures.Any())
                {
                    var html = "<pre>" + verification.Failures.Join(Environment.NewLine) + "</pre>";
                    var failureRto = new RichTextObject
                    {
                        ContentHtml = html,
                        Name = new LocalizableString(TestFailureSummaryName),
                        Parent = failedResultsFolder
                    };

                    _resourceRepository.Create(failureRto);

                    // Only the actual side of mismatched pairs goes to Failed. Missing, unverified
                    // and evaluation-failed results appear only in the summary text.
                    foreach (var failedResourceResult in verification.FailedResourceResults)
                    {
                        CreateResultRto(failedResultsFolder, failedResourceResult, dateOverride);
                    }
                }

                var finish = DateTime.Now;

                var summary = new SolutionTestResultSummary
                {
                    TestStartDate = startDateTime,
                    TestFinishDate = finish,
                    TimeTakenSeconds = finish.Subtract(startDateTime).TotalSeconds,
                    CurrentCultureOverride = "en-US",
                    DateTimeOverride = dateOverride,
                    FailureCount = verification.Failures.Count()
                };

                // The name includes the start time, so runs started at different times each add a
                // new summary object instead of sharing a name.
                var rto = new RichTextObject
                {
                    Name = new LocalizableString($"{LastTestRunConfigurationName}_{startDateTime}"),
                    ContentHtml = summary.PelvazoToCleanJson(),
                    Parent = testResultsFolder
                };

                _resourceRepository.Create(rto);

                return summary;
            }
        }

        private List<IRegressionTestResourceResult> GenerateRegressionTestResults(Folder solutionRootFolder)
        {
            var resourcesToTest = ResourcesToTest(solutionRootFolder).ToList();

            // Each cell set gives one result, while each dashboard can give several. Cell set
            // results come before dashboard results in the list.
            var resourceResults = resourcesToTest.OfType<CellSetResource>()
                .Select(_solutionCellSetTestResultGenerator.GenerateResult)
                .Concat(resourcesToTest.OfType<Dashboard>().SelectMany(d => _dashboardTestResultGenerator.GenerateResults(d, false))).ToList();

            return resourceResults.ToList();
        }

        private Folder GetOrCreateFolder(Resource parent, string name)
        {
            // Looks for a child folder by name and type and takes the first match. A new folder is
            // created only when none exists.
            var folder = _insecureResourceService.SearchChildResources(parent.Id, new ResourceNameFilter(name), new ResourceTypeFilter(typeof(Folder))).Cast<Folder>().FirstOrDefault();
            if (folder == null)
            {
                folder = new Folder(name) { Parent = parent };
                _resourceRepository.Create(folder);
            }

            return folder;
        }

        public bool ContainsExpectedVerificationResults(Folder expectedResultsFolder)
        {
            // Returns true only when the folder holds at least one rich text object besides the
            // expected-results summary.
            return _insecureResourceService.SearchChildResourceProperties(expectedResultsFolder.Id, new ResourceTypeFilter(typeof(RichTextObject))).Where(r => r.Name.Value != ExpectedResultsSummaryName).Any();
        }

        private void CreateResultRto(Folder parentFolder, IRegressionTestResourceResult result, DateTime currentDate)
        {
            var contentHtml = SerializeResult(result, currentDate);

            var rto = new RichTextObject
            {
                Name = new LocalizableString(result.ResourceName),
                ContentHtml = contentHtml,
                Parent = parentFolder
            };

            _resourceRepository.Create(rto);
        }

        private static string SerializeResult(IRegressionTestResourceResult result, DateTime currentDate)
        {
            // Wraps the serialized text in a pre block with CRLF line breaks.
            return "<pre>\r\n" + SolutionRegressionTestResourceResultSerializer.Serialize(result, CurrentCultureOverride, currentDate) + "\r\n</pre>\r\n";
        }

        private IEnumerable<Resource> ResourcesToTest(Folder solutionRootFolder)
        {
            // GenerateRegressionTestResults splits the found resources by type. Those that are
            // CellSetResource go to the cell set generator, and Dashboard ones go to the dashboard
            // generator.
            return _insecureResourceService.SearchDescendantResources(solutionRootFolder.Id, new ResourceTypeFilter(typeof(Analysis), typeof(DrillThroughCellSet), typeof(Dashboard)));
        }
    }
}
