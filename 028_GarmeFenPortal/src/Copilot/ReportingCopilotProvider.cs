/*
 * Defines the copilot mode for the reporting UI, offered only when a cell-set context is
 * requested, the user may access data and the open resource is an Analysis. It supplies a system
 * prompt built from shared response guidelines and the documentation source list, plus a tool
 * retry prompt. It also gives the tools for the open view and a default OpenAI model
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Prompts;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Copilot;
using ICopilotProvider = Pelvazo.Web.Core.Copilot.ICopilotProvider;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// Provides an implementation of ICopilotProvider for the reporting UI, and includes Tools:
/// - CurrentAnalysisCopilotTool
/// - DocumentationCopilotTools
/// </summary>
[SingleInstance(As = [typeof(ICopilotProvider)])]
public class ReportingCopilotProvider(CopilotResponseGuidelines responseGuidelines, GenericToolRetryAgentPrompt toolRetry,
    ICopilotAccessLevels copilotAccess, ICopilotConfigurationHelpers copilotConfigurationHelpers, DocumentationCopilotTools documentationTools,
    DocumentationSourceList documentationSourceList) : ICopilotProvider
{
    #region ICopilotProvider
    public CopilotMode Mode => CopilotMode.Reporting;

    public AgentSystemPrompts GetPrompts(User user, IViewState activeViewState)
    {
        // The first argument is the system prompt. It holds the shared guidelines, then rules that
        // keep raw tool JSON property names out of answers in favour of UI features named in the
        // documentation, then the documentation source list.
        return new AgentSystemPrompts(
        $"""
        {responseGuidelines.Prompt}
        - All references to query parts should use their Link property verbatim.

        # Tool guidelines
        Tools can JSON with technical details that are not meaningful to users in conversation.
        Do not refer to properties by their name in the JSON - use the names of features described in the documentation.
        When describing how to change a property, explain how the user can do this in the UI, based on the documentation.

        # Guidelines when using documentation 
        {documentationSourceList}
        """,
        toolRetry.Prompt(string.Empty));
    }

    public IToolSource[] GetTools(IViewState activeViewState, IReadOnlyCollection<CopilotContextType> contextTypes)
    {
        return [..GetToolSources()];

        IEnumerable<IToolSource> GetToolSources()
        {
            // The analysis tool is added only for a cell-set context with a cell-set view state;
            // unlike IsAvailable, this does not check that the resource is an Analysis.
            if (contextTypes.Contains(CopilotContextType.CellSet) && activeViewState is ICellSetResourceViewState cellSets)
            {
                yield return new CurrentAnalysisCopilotTool(cellSets);
            }
            
            // Documentation tools are returned in every case, after the analysis tool when that is
            // present.
            yield return documentationTools;
        }
    }

    public bool IsAvailable(IReadOnlyCollection<CopilotContextType> contextTypes, IViewState activeViewState)
    {
        if (contextTypes.Contains(CopilotContextType.CellSet) && copilotAccess.CanAccessData)
        {
            // All conditions are needed: without a cell-set context or data access the mode is
            // unavailable whatever resource is open.
            return activeViewState is ICellSetResourceViewState { Resource: Analysis } cellSetViewState;
        }

        return false;
    }

    public string AutoModeDescription => """
        For any questions related to the currently open analysis resource.
        Examples: "What are the top 10 customers?", "How is this report designed?"
        """;

    public CopilotConfiguration Default => copilotConfigurationHelpers.CreateConfiguration(CopilotModelProvider.OpenAi, new()
    {
        Model = "gpt-5",
        ReasoningEffort = "low",
        MaxTokens = 10000
    });
    #endregion
}
