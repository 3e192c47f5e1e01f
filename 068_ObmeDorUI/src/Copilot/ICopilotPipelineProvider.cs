/*
 * Declares a lookup of PipelineReferences for one pipeline Guid within a ModelResource.
 */
using System;
using PipelineReferences = ObmeDor.UI.Copilot.PipelineSummary.PipelineReferences;

namespace ObmeDor.UI.Copilot;

public interface ICopilotPipelineProvider
{
    PipelineReferences GetDependencies(Resources.ModelResource model, Guid pipelineId);
}
