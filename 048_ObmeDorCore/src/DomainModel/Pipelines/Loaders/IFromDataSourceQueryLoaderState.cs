using System.Collections.Immutable;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Stores mutable settings we want to serialize and save
/// that are applicable to Query loader types.
/// </summary>
public interface IFromDataSourceQueryLoaderState : IFromDataSourceLoaderState
{
    /// <summary>
    /// Query.
    /// </summary>
    string Query { get; }
    /// <summary>
    /// Replaces the stored query; LastSourceSchemaSettingSummary and ValidationMessage describe the
    /// last refresh and may no longer match the new text.
    /// </summary>
    void Update(string query);

    /// <summary>
    /// Last updated query settings.
    /// </summary>
    public FromDataSourceQueryLoaderRefreshSchemaSettingSummary? LastSourceSchemaSettingSummary { get; set; }

    /// <summary>
    /// The validation message associated with refreshing the source schema.
    /// </summary>
    public string? ValidationMessage { get; set; }
}
