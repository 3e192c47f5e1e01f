/*
 * Model processing settings; when unset, compatibility mode is 2.0 and source-read and
 * result-write operation limits are four.
 */
using System;

namespace GarmeFen.Core.Resources.SerializationModels;

public record ProcessingOptions
{
    public bool SkipOfflineDataSources { get; init; }
    public Version CompatibilityMode { get; init; } = new(2, 0);
    public int MaxSourceReadOperations { get; init; } = 4;
    public int MaxResultWriteOperations { get; init; } = 4;
}
