/*
 * Immutable option records for a model's modules, database and processing, each property having a
 * default; values are set with object initializers or `with` copies.
 */
using System;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.SerializationModels;

public record ModelModule
{
    public string Description { get; init; } = string.Empty;

    public bool Hidden { get; init; } = false;

    public bool Required { get; init; } = false;
}

public record DatabaseOptions
{
    public bool OptimizedForWarehouseReporting { get; init; } = false;

    /// <summary>
    /// Each new DatabaseOptions gets its own DictionaryCollation instance unless one is supplied.
    /// </summary>
    public ModelCollationOptions Collation { get; init; } = new DictionaryCollation();
}

public record ProcessingOptions
{
    public bool SkipOfflineDataSources { get; init; } = false;

    /// <summary>
    /// Defaults to version 2.0.
    /// </summary>
    public Version CompatibilityMode { get; init; } = new Version(2, 0);

    public int MaxSourceReadOperations { get; init; } = 4;

    public int MaxResultWriteOperations { get; init; } = 4;
}
