using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Source;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// State for a date settings type loader.
/// </summary>
public interface IFromDateSettingsLoaderState : ILoaderState
{
    /// <summary>
    /// The date settings.
    /// </summary>
    DateSettings DateSettings { get; }

    /// <summary>
    /// Override settings.
    /// </summary>
    FromSourceLoaderOverrideSettings OverrideSettings { get; }

    /// <summary>
    /// Settings that globally filter the loader's source table.
    /// </summary>
    GlobalDateFilterSettings GlobalDateFilterSettings { get; }

    /// <summary>
    /// The default incremental type, which should be used for most tables.
    /// </summary>
    public IncrementalLoadType DefaultIncrementalType { get; set; }

    /// <summary>
    /// The quick incremental type, which should be used only if the source table has no ability to
    /// detect additional inserts or record updates between incremental loads that might show up in
    /// the source, but won't show up in the model.
    /// </summary>
    public IncrementalLoadType QuickIncrementalType { get; set; }

    /// <summary>
    /// The source schema.
    /// </summary>
    IPipelineTableSchema SourceSchema { get; }

    /// <summary>
    /// Thread Lock that must be aquired before we modify
    /// DateSettings
    /// which may be used simultaneous in other threads to generate source table preview data.
    /// </summary>
    object PreviewTableLock { get; }
}
