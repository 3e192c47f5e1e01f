/*
 * Summarises what is pending publication: a list of named changes for each resource kind, the
 * overall model change type, an optional published model id, and flags for cube republishing and
 * the OData endpoint.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

//if this model changes then change it over in typescript as well
[UsedInTypeScript]
public record PublishableChangesViewModel(Guid? PublishedModelId,
                                          IReadOnlyList<ResourceChangeInfo> Pipelines,
                                          IReadOnlyList<ResourceChangeInfo> DataSources,
                                          IReadOnlyList<ResourceChangeInfo> Roles,
                                          IReadOnlyList<ResourceChangeInfo> ProcessScripts,
                                          IReadOnlyList<ResourceChangeInfo> CommonPipelineDefinitions,
                                          ChangeType? ModelChangeType,
                                          bool CubeNeedsRepublishing,
                                          bool ODataEndPointPublished)
{
    /// <summary>
    /// Builds a new instance on every read, with empty lists, no id or model change type, and both
    /// flags false.
    /// </summary>
    public static PublishableChangesViewModel NoChanges =>
        new(null,
            Array.Empty<ResourceChangeInfo>(),
            Array.Empty<ResourceChangeInfo>(),
            Array.Empty<ResourceChangeInfo>(),
            Array.Empty<ResourceChangeInfo>(),
            Array.Empty<ResourceChangeInfo>(),
            null,
            false,
            false);
}
