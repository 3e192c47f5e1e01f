using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Copilot;
using CellSetResource = GarmeFen.Resources.CellSets.CellSetResource;
using SerializedAnalysis = GarmeFen.Resources.CellSets.SerializationModel.Analysis;
using AnalysisConverter = GarmeFen.Resources.CellSets.SerializationModel.AnalysisConverter;

namespace GarmeFen.Portal.Copilot
{
    /// <summary>
    /// The assistant's access to analyses: results as the model reads them (the open analysis tool's TOON rows), the
    /// open analysis views of a copilot context, and writing a changed analysis back into its view.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAnalysisCopilotTools) })]
    public class AnalysisCopilotTools : IAnalysisCopilotTools
    {
        private readonly ICopilotAccessLevels copilotAccess;
        private readonly ITemporaryResourceStore temporaryResources;
        private readonly AnalysisConverter analysisConverter;
        private readonly ISessionMessageSender sessionMessageSender;

        public AnalysisCopilotTools(ICopilotAccessLevels copilotAccess, ITemporaryResourceStore temporaryResources,
            AnalysisConverter analysisConverter, ISessionMessageSender sessionMessageSender)
        {
            this.copilotAccess = copilotAccess;
            this.temporaryResources = temporaryResources;
            this.analysisConverter = analysisConverter;
            this.sessionMessageSender = sessionMessageSender;
        }

        public string EvaluateAnalysis(CellSetResource resource, string tempResourceKey = null)
        {
            // A temporary copy stored under the key (an unsaved edit) is evaluated in place of the resource.
            if (tempResourceKey != null && temporaryResources.TryGetResource(tempResourceKey, out var stored) && stored is CellSetResource copy)
                resource = copy;

            return CurrentAnalysisCopilotTool.EvaluateToRows(resource);
        }

        public ICellSetResourceViewState GetCellSetResourceViewState(CopilotContext context, string viewStateKey)
            => context.GetViewState(viewStateKey) as ICellSetResourceViewState
               ?? throw new InvalidToolUsageException("Specified view state does not belong to an analysis.");

        public void UpdateAnalysisInViewState(ICellSetResourceViewState viewState, SerializedAnalysis modified)
        {
            var analysis = viewState.Resource as Analysis
                           ?? throw new InvalidToolUsageException("Specified view state does not belong to an analysis.");

            analysisConverter.ApplyAnalysisDomainProperties(analysis, modified);
            viewState.RefreshPlaceholderHelpers();

            // The change stays in memory until the user saves; the client is told to refresh the analysis.
            analysis.MarkAsUnsaved();
            sessionMessageSender.SendEvent(new ResourceChangedByAIEvent(analysis.Id));
        }

        public bool CanAccessOpenAnalysis(CopilotContext context)
            => copilotAccess.CanAccessData
               && context.Views.OfType<ICellSetResourceViewState>().Any(vs => vs.Resource is Analysis);
    }
}
