/*
 * Builds a solution's summary asynchronously. It gathers the solution's model and analytics
 * resources through a delegate-made provider and wraps them in a disconnected resource provider.
 * The summary lists the property nodes and detail nodes first, then the resource tree built from
 * the root resources. Detail rows appear only for values that are present, except for the two
 * reporting-capability flags, which always appear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Localization;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryReference;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [ImplementationFor(typeof(SolutionResource))]
    public class SolutionResourceSummaryBuilder : AsyncResourceSummaryBuilder<SolutionResource>
    {
        private readonly IResourcePropertiesSummaryBuilder propertiesBuilder;
        private readonly IResourceListSummaryBuilder resourceListSummaryBuilder;
        private readonly IResourceNodeFactory resourceNodeFactory;
        private readonly IDisconnectedResourceProviderFactory resourceSearchServiceFactory;
        /// <summary>
        /// Delegate that makes a resources provider for a given solution; it is called once for
        /// each summary built.
        /// </summary>
        private readonly System.Func<SolutionResource, ISolutionResourcesProvider> createSolutionResourcesProvider;

        public SolutionResourceSummaryBuilder(
            System.Func<SolutionResource, ISolutionResourcesProvider> createSolutionResourcesProvider,
            IResourcePropertiesSummaryBuilder propertiesBuilder,
            IResourceListSummaryBuilder resourceListSummaryBuilder,
            IResourceNodeFactory resourceNodeFactory,
            IDisconnectedResourceProviderFactory resourceSearchServiceFactory)
        {
            this.createSolutionResourcesProvider = createSolutionResourcesProvider;
            this.propertiesBuilder = propertiesBuilder;
            this.resourceListSummaryBuilder = resourceListSummaryBuilder;
            this.resourceNodeFactory = resourceNodeFactory;
            this.resourceSearchServiceFactory = resourceSearchServiceFactory;
        }

        protected override async Task<IResourceNode> BuildAsync(SolutionResource item, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
        {
            return resourceNodeFactory.Create(item, await ResourceSummary(item, cancellationToken).ConfigureAwait(false));
        }

        private async Task<IEnumerable<ISummaryNode>> ResourceSummary(SolutionResource solution, CancellationToken cancellationToken)
        {
            // ToList materializes the concatenated sequence, so the delegate's provider is
            // enumerated once and the same list feeds both the root filter and the reader.
            var solutionResources = GetSolutionResources(solution).ToList();
            // Roots are the resources with no Parent; the list builder starts from these and
            // reaches the others through the reader.
            var roots = solutionResources.Where(r => r.Parent == null).ToList();
            // The reader covers only this solution's resources, so lookups from the list builder
            // resolve within the solution.
            var reader = CreateResourceProvider(solutionResources);

            // Concat is lazy, so the property and detail nodes are only produced when the caller
            // enumerates the result.
            var propertySummaryNodes = propertiesBuilder.Build(solution.Properties).Concat(GetDetailsSummary(solution));
            var resourceNodes = await resourceListSummaryBuilder.Build(roots, reader, cancellationToken).ConfigureAwait(false);
            return propertySummaryNodes.Concat(resourceNodes);
        }

        private IEnumerable<Resource> GetSolutionResources(SolutionResource solution)
        {
            var solutionResourcesProvider = createSolutionResourcesProvider(solution);
            // Model resources come before analytics resources in the combined sequence.
            return solutionResourcesProvider.ModelResources.Concat(solutionResourcesProvider.AnalyticsResources);
        }

        private ISummaryResourceProvider CreateResourceProvider(IReadOnlyList<Resource> resources)
        {
            // An empty second sequence is passed alongside the solution's resources.
            var preparedResourceSet = new FullyLicensedPreparedResourceSet(resources, Enumerable.Empty<Resource>());
            var resourceSet = new DisconnectedResourceSet(preparedResourceSet);
            return new DisconnectedSummaryResourceProvider(resourceSearchServiceFactory.Create(resourceSet));
        }

        /// <summary>
        /// Each optional row is emitted only when its value is present. Example: a solution with no
        /// publisher, no updater and no modules yields only the applicable rows plus the two
        /// capability booleans.
        /// </summary>
        private static IEnumerable<ISummaryNode> GetDetailsSummary(SolutionResource solution)
        {
            if (solution.PublisherName.IsNotEmpty())
            {
                yield return new PropertyNode(SolutionText.PublisherName, new StringNode(solution.PublisherName));
            }

            // The update time and the updater name appear together, and only when UpdatedBy is
            // set.
            if (solution.UpdatedBy != null)
            {
                yield return new PropertyNode(SolutionText.Summary_LastUpdated, new DateTimeNode(solution.UpdateTime, DateTimeFormat.LongDateLongTime));
                yield return new PropertyNode(SolutionText.Summary_LastUpdateBy, new StringNode(solution.UpdatedBy.Name));
            }

            if (solution.Version.IsNotEmptyOrWhiteSpace())
            {
                yield return new PropertyNode(SolutionText.Version, new StringNode(solution.Version));
            }

            if (solution.HelpUrl.IsNotEmptyOrWhiteSpace())
            {
                yield return new PropertyNode(SolutionText.HelpUrl, new StringNode(solution.HelpUrl));
            }  

            if (solution.Modules.Any())
            {
                yield return new PropertyNode(SolutionText.Modules, new ListNode(solution.Modules.Select(s => new StringNode(s)), false, CompareChildren.AsGroup));
            }

            if (solution.SupportedSourceVersions.Any())
            {
                yield return new PropertyNode(SolutionText.SupportedDataSourceVersions, new ListNode(solution.SupportedSourceVersions.Select(s => new StringNode(s)), false, CompareChildren.AsGroup));
            }

            // These two flags are always emitted; each reads true only when ReportingCapabilities
            // contains that value.
            yield return new PropertyNode(SolutionText.IncludePelvazoAnalytics,
                new BooleanNode(solution.ReportingCapabilities.Contains(SolutionReportingCapabilities.PELVAZOAnalytics)));

            yield return new PropertyNode(SolutionText.UnifiedDataLayerEnabled,
                new BooleanNode(solution.ReportingCapabilities.Contains(SolutionReportingCapabilities.UnifiedDataLayer)));
        }
    }
}
