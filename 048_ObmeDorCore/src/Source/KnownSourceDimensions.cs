using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Source;

/// <summary>
/// The dimensions a data source's connector reports (with the pipeline made for each, if any), and
/// the connector's own metadata about them as JSON text.
/// </summary>
public class KnownSourceDimensions
{
    public KnownSourceDimensions(IReadOnlyList<SourceDimension> sourceDimensions, string metadata)
    {
        SourceDimensions = sourceDimensions;
        Metadata = metadata;
    }

    public IReadOnlyList<SourceDimension> SourceDimensions { get; }
    public string Metadata { get; }
}

/// <summary>
/// One dimension a connector reports: its names, id and kind, whether it is turned on, and the
/// pipeline created for it (null when none was).
/// </summary>
public class SourceDimension
{
    public SourceDimension(string name, string displayName, string id, string dimensionType, bool isEnabled, IPipelineReferenceState createdPipeline)
    {
        Name = name;
        DisplayName = displayName;
        Id = id;
        DimensionType = dimensionType;
        IsEnabled = isEnabled;
        CreatedPipeline = createdPipeline;
    }

    public string Name { get; }
    public string DisplayName { get; }
    public string Id { get; }
    public string DimensionType { get; }
    public bool IsEnabled { get; }
    public IPipelineReferenceState CreatedPipeline { get; }
}
