/*
 * Builds the processing parameters for a solution model. It takes the solution's processing
 * details (pipeline names plus a row limit), resolves each distinct pipeline name to a published
 * pipeline found beneath the model resource, and drops names that resolve to nothing. The class is
 * registered with Autofac as one shared instance behind ISolutionProcessParametersProvider, so its
 * only state is the injected resource service.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Persistence.SearchFilters;
using Pelvazo.Utilities;

namespace ObmeDor.UI.ExcelAddIn
{
    [SingleInstance(As = new[] { typeof(ISolutionProcessParametersProvider) })]
    public class SolutionProcessParametersProvider : ISolutionProcessParametersProvider
    {
        // Resource service used only for the by-name descendant search in GetPipelineByName.
        private readonly IInsecureResourceService configurationService;
        
        public SolutionProcessParametersProvider(IInsecureResourceService resourceService)
        {
            configurationService = resourceService;
        }

        // Distinct runs before the lookup, so a name listed twice is searched once. NotNull then
        // removes names with no match, so the returned list can be shorter than the name list,
        // while RowLimit passes through unchanged.
        public SolutionProcessingParameters GetPipelinesForSolution(ResourceProperties modelResource)
        {          
            return GetSolutionProcessingDependencies(modelResource).Safe(pd => 
                new SolutionProcessingParameters(pd.PipelineNames
                    .Distinct()
                    .Select(p => GetPipelineByName(modelResource, p))
                    .NotNull()
                    .ToList(), pd.RowLimit
                ));
        }
        
        private static IReadOnlyDictionary<string, SolutionProcessingDetails> AllSolutionProcessingDependencies =>
            new Dictionary<string, SolutionProcessingDetails>
            {
                { "Pelvazo Technology Pty Ltd.sage_valriria", new SolutionProcessingDetails(new []{"General Ledger Budget", "General Ledger transactions"}, 500_000) },
                { "Pelvazo Technology Pty Ltd.AccountantSolutionV3", new SolutionProcessingDetails(new []{
                    "Ledger actuals",
                    "QuickBooks TrialBalanceReport", "QuickBooks TrialBalanceReport - Recent",
                    "MYOB Monthly Ledger Summary",
                    "MYOB Profit And Loss Summary", "MYOB Essentials Profit And Loss Summary", "MYOB Essentials ProfitAndLossSummary - Recent", "MYOB ProfitAndLossSummary - Recent",
                    "MYOB Balance Sheet Summary", "MYOB Account", "MYOB Essentials Account", "MYOB Essentials Balance Sheet Summary", "MYOB Essentials BalanceSheetSummary - Recent", "MYOB BalanceSheetSummary - Recent",
                    "Xero Ledger journals",
                    "Budget", "QuickBooks Budget Details", "MYOB Account Monthly Budgets", "MYOB Account", "MYOB Essentials Account", "MYOB Essentials Account Monthly Budgets", "Xero Budget Summary"
                }, 100_000) },
            };

        private static SolutionProcessingDetails GetSolutionProcessingDependencies(
            ResourceProperties modelResource) =>
            null;

        // Searches every descendant of the model whose name matches and keeps only
        // PublishedPipelineResource results. Returns null when there are none; SingleOrDefault
        // throws if two published pipelines share the name.
        private IPipelineResource GetPipelineByName(ResourceProperties model, string pipelineName) =>
            configurationService.SearchDescendantResources(model.Id, new ResourceNameFilter(pipelineName))
                .OfType<PublishedPipelineResource>()
                .SingleOrDefault();
        
        // Pairs the pipeline names a solution depends on with the row limit carried into
        // SolutionProcessingParameters.
        private record SolutionProcessingDetails(IReadOnlyList<string> PipelineNames, int RowLimit);
    }
}
