using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources.SerializationModels;

/// <summary>
/// Some columns used in pipelines may be used to describe other data in picklists (or constant/lookup lists).
/// </summary>
/// <remarks>
/// Examples might be USA States, Gender, FiscalYear, US Holidays, etc
/// This design time model is only available to pipelines that are picklists.
/// </remarks>
public record PicklistOptions
{
    /// <summary>
    /// The type used for an alternate caption to the data.
    /// </summary>
    public ColumnId CaptionColumn { get; init; }

    /// <summary>
    /// Set to true to explicitly refresh data so it can be consumed in a UI
    /// </summary>
    public bool AutomaticRefresh { get; init; }
}
