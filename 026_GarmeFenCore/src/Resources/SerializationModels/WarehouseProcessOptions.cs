namespace GarmeFen.Core.Resources.SerializationModels;

/// <summary>
/// Options used to serialize data warehouse processing setups
/// </summary>
public record WarehouseProcessOptions
{
    /// <summary>
    /// Gets a value indicating whether to migrate all source data (full reload) during warehouse processing
    /// </summary>
    public bool MigrateSourceData { get; init; }

    /// <summary>
    /// Gets a value indicating whether to perform all user-configured transformations after data migration
    /// </summary>
    public bool PerformTransformations { get; init; }

    /// <summary>
    /// Gets a value indicating whether to process the necessary dependencies of selected processing units
    /// </summary>
    public bool IncludeDependencies { get; init; } = true;
}
