/*
 * Analysis operations used by copilot tools: evaluating a cell-set resource to a string, finding a
 * cell-set view state by key within a copilot context, writing a modified analysis back into that
 * view state, and checking whether the open analysis may be accessed.
 */
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.CellSets.SerializationModel;
using Pelvazo.Web.Core.Copilot;
using CellSetResource = GarmeFen.Resources.CellSets.CellSetResource;
using Analysis = GarmeFen.Resources.CellSets.SerializationModel.Analysis;

namespace GarmeFen.Portal.Copilot
{
    public interface IAnalysisCopilotTools
    {
        /// <summary>
        /// tempResourceKey defaults to null, so callers may leave it out.
        /// </summary>
        string EvaluateAnalysis(CellSetResource resource, string tempResourceKey = null);
        ICellSetResourceViewState GetCellSetResourceViewState(CopilotContext context, string viewStateKey);
        void UpdateAnalysisInViewState(ICellSetResourceViewState viewState, Analysis modified);
        bool CanAccessOpenAnalysis(CopilotContext context);
    }
}
