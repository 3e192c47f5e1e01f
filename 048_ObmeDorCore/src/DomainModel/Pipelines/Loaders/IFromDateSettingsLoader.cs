using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// An object that loads date dimension data of some sort (including settings styles)
/// and either serves as part of a model for analysis or to un-skew historical information
/// so that it is properly represented according to the date dimension.
/// </summary>
public interface IFromDateSettingsLoader : IOverridesManager, ILoader
{
    /// <summary>
    /// The date settings.
    /// </summary>
    DateSettings DateSettings { get; }

    /// <summary>
    /// Analytics overrides for things that were customized
    /// in the date settings at model building time when using the ModelBuilder.
    /// </summary>
    AnalyticsOverrides AnalyticsOverrides { get; }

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
    /// Thread Lock that must be aquired before we modify
    /// DateSettings
    /// which may be used simultaneous in other threads to generate source table preview data.
    /// </summary>
    object PreviewTableLock { get; }
}
