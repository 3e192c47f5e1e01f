using System;
using Pelvazo.Attributes;
using Pelvazo.Query.ModelLinking;

namespace GarmeFen.Portal.Controllers;

/// <summary>
/// One pipeline of an on-demand refresh evaluation as the client gets it: its name, resource and support verdict
/// (written from OnDemandRefreshResultsViewModel.FromResults, which maps each of 073's pipeline results through
/// FromResults).
/// </summary>
[UsedInTypeScript]
public record OnDemandRefreshPipelineResultsViewModel(
    string Name,
    Guid? ResourceId,
    OnDemandRefreshPipelineSupportResult Support)
{
    public static OnDemandRefreshPipelineResultsViewModel FromResults(OnDemandRefreshPipelineResults results) =>
        new(results.Name,
            results.ResourceId,
            results.EvaluatedSupport.Match(
                supported => OnDemandRefreshPipelineSupportResult.Supported,
                unsupported => OnDemandRefreshPipelineSupportResult.Unsupported,
                skipped => OnDemandRefreshPipelineSupportResult.Skipped));
}
