/*
 * Exposes a data-source loader's settings to the UI through view models that read from and write
 * back to the wrapped loader; apart from injected services they keep no state of their own. The
 * abstract base class covers what query and table loaders share: filters, overrides of data-source
 * settings, incremental and partition settings, and switching the data source. The two subclasses
 * add the query text or the table selection. Helper view models wrap the loader, or a resolved
 * data source, and are built anew on every property read, so each read sees current values.
 * Settings objects are changed with `with` copies that are assigned back to the loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Loader.Filter;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// Base class for loaders that read from a configured data source. It keeps its own reference to
/// the loader, typed as IFromDataSourceLoader, next to the ILoader held by LoaderViewModel, so its
/// members can reach data-source-specific properties without casts.
/// </summary>
[UsedInTypeScript]
public abstract class FromDataSourceLoaderViewModel : LoaderViewModel
{
  private readonly IDataSourceFinder
    dataSourceFinder;

  private readonly IFromDataSourceLoader
    loader;

  private readonly ILatestDataSourceMetadataProvider
    dataSourceMetadataProvider;

  private readonly IMetadataBasedDataSourceSettingsViewModelBuilder
    metadataBasedDataSourceSettingsViewModelBuilder;

  private readonly IDataSourceSettingDictionaryConverter
    dataSourceSettingDictionaryConverter;

  private readonly IDataSourceVersionChecker
    dataSourceVersionChecker;

  protected FromDataSourceLoaderViewModel(IDataSourceFinder dataSourceFinder,
                                          IFromDataSourceLoader
                                            loader,
                                          ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
                                          IMetadataBasedDataSourceSettingsViewModelBuilder metadataBasedDataSourceSettingsViewModelBuilder,
                                          IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter,
                                          IDataSourceVersionChecker dataSourceVersionChecker)
    : base(loader)
  {
    this.dataSourceFinder = dataSourceFinder;
    // The same loader instance also goes to the base constructor, so both classes always act on
    // one object.
    this.loader = loader;
    this.dataSourceMetadataProvider = dataSourceMetadataProvider;
    this.metadataBasedDataSourceSettingsViewModelBuilder =
      metadataBasedDataSourceSettingsViewModelBuilder;
    this.dataSourceSettingDictionaryConverter = dataSourceSettingDictionaryConverter;
    this.dataSourceVersionChecker = dataSourceVersionChecker;
  }

  /// <inheritdoc />
  public override SourceFilterViewModel? CreateFilterSettings()
  {
    // Only filterable loaders get filter settings. Null tells the caller there is nothing to show,
    // which is also what the base class returns by default.
    if (!loader.IsFilterable)
    {
      return null;
    }

    return new SourceFilterViewModel(loader.FilterSettings);
  }

  /// <summary>
  /// Uses the same IsFilterable gate as CreateFilterSettings, so a loader gets both filter view
  /// models or neither.
  /// </summary>
  public override LoaderGlobalDateFilterSettingsViewModel? CreateGlobalDateFilterSettings()
  {
    if (!loader.IsFilterable)
    {
      return null;
    }

    return new LoaderGlobalDateFilterSettingsViewModel(loader.GlobalDateFilterSettings);
  }

  /// <summary>
  /// Lists, in schema order, the names of source table columns marked as key. The query is lazy, so
  /// every enumeration reads the loader's schema again.
  /// </summary>
  public IEnumerable<string> SourceKeys => loader.SourceTableSchema.Columns.Where(c => c.IsKey)
    .Select(c => c.Name);

  public bool IsFilterable => loader.IsFilterable;

  public bool IsIncrementalOnly => loader.IncrementalFiltersOnly;

  public bool SupportsRowDeletes => loader.SupportsRowDeletes;

  public string DataSourcePackageId => loader.DataSource.Resolve()
                                            .PackageId
                                            .Value;

  /// <summary>
  /// True when the data source reports at least one overridable setting once converted to
  /// dictionary form. Each read resolves the data source and queries it again, with no way to
  /// cancel.
  /// </summary>
  public bool CanOverrideDataSourceSettings =>
    LegacyOverridableSettings(CancellationToken.None).Any();

  /// <summary>
  /// Flag for using per-loader overrides instead of the data source's own settings.
  /// </summary>
  public bool OverrideDataSourceSettings
  {
    get => loader.OverrideDataSourceSettings;
    set
    {
      loader.OverrideDataSourceSettings = value;
      // Setting the flag to false only stores the flag; this setter touches nothing else in the
      // loader.
      if (!value)
      {
        return;
      }

      // Turning overrides on seeds the loader with every setting the data source currently lets it
      // override, passing them one at a time through UpdateOverridableDataSourceSetting. Switching
      // the flag on again reseeds from the data source.
      OverridableSettings(CancellationToken.None)
        .Settings.ForEach(setting =>
        {
          loader.UpdateOverridableDataSourceSetting(setting);
        });
    }
  }

  /// <summary>
  /// Returns false for an invalid data-source reference and does not try to resolve it. Otherwise
  /// it asks the version checker about the resolved source's stored settings, together with its
  /// package id.
  /// </summary>
  public bool IsFromFuture
  {
    get
    {
      if (!loader.DataSource.IsValid)
      {
        return false;
      }

      IConfiguredDataSource dataSource = loader.DataSource.Resolve();
      return dataSourceVersionChecker.IsSettingsFromFuture(
        dataSource.Settings,
        dataSource.PackageId,
        CancellationToken.None);
    }
  }

  /// <summary>
  /// Asks the resolved data source which of its current settings can be overridden. The result
  /// keeps both the settings and their version, and it is what the override setter copies into the
  /// loader.
  /// </summary>
  private IDataSourceSettingOverrides OverridableSettings(CancellationToken cancellationToken)
  {
    IConfiguredDataSource dataSource = loader.DataSource.Resolve();
    IDataSourceSettingOverrides overridableSettings = dataSource.GetOverridableSettings(
      dataSource.Settings.Settings,
      cancellationToken);
    return overridableSettings;
  }

  /// <summary>
  /// Runs the same query as OverridableSettings, then wraps the result in a
  /// DataSourceSettingCollection that keeps the reported version and converts it to a name-to-value
  /// dictionary. CanOverrideDataSourceSettings and SourceSettingsData both depend on it.
  /// </summary>
  private IDictionary<string, object?> LegacyOverridableSettings(CancellationToken cancellationToken)
  {
    IConfiguredDataSource dataSource = loader.DataSource.Resolve();
    IDataSourceSettingOverrides overridableSettings = dataSource.GetOverridableSettings(
      dataSource.Settings.Settings,
      cancellationToken);
    return dataSourceSettingDictionaryConverter.ToDictionarySettings(
      new DataSourceSettingCollection(
        overridableSettings.Settings,
        overridableSettings.Version));
  }

  /// <summary>
  /// Shapes a settings dictionary for display using the latest metadata for the data source's
  /// package. For an invalid reference it returns an empty dictionary without resolving the source
  /// or fetching metadata.
  /// </summary>
  private IDictionary<string, object?>
    SettingsViewModel(IDictionary<string, object?> settings,
                      CancellationToken cancellationToken)
  {
    IDataSourceReference dataSource = loader.DataSource;
    return dataSource.IsValid
      ? metadataBasedDataSourceSettingsViewModelBuilder.BuildViewModel(
        settings,
        dataSourceMetadataProvider.GetMetadata(
          dataSource.Resolve()
                    .PackageId,
          cancellationToken))
      : new Dictionary<string, object?>();
  }

  /// <summary>
  /// With overrides off, this shows the data source's own overridable settings. With them on, it
  /// shows the overrides stored in the loader. Before conversion those overrides are wrapped with a
  /// fixed version of 1.0, not the version the data source reports.
  /// </summary>
  public IDictionary<string, object?> SettingsData
  {
    get
    {
      return !OverrideDataSourceSettings
        ? SourceSettingsData
        : SettingsViewModel(
          dataSourceSettingDictionaryConverter.ToDictionarySettings(
            new DataSourceSettingCollection(
              loader.DataSourceSettingsOverrides.Settings,
              new Version(1, 0))),
          CancellationToken.None);
    }
  }

  /// <summary>
  /// The data source's overridable values shaped by metadata, whatever the override flag says;
  /// SettingsData falls back to this when overrides are off.
  /// </summary>
  public IDictionary<string, object?> SourceSettingsData =>
    SettingsViewModel(LegacyOverridableSettings(CancellationToken.None),
      CancellationToken.None);

  /// <summary>
  /// Turning this on copies the data source's incremental load settings into the loader as its
  /// configured settings, so editing starts from the inherited values. Every set to true overwrites
  /// earlier edits. Turning it off leaves the configured settings in place.
  /// </summary>
  public bool OverrideSourceIncrementalSettings
  {
    get => loader.OverrideSourceIncrementalSettings;
    set
    {
      loader.OverrideSourceIncrementalSettings = value;

      if (!value)
      {
        return;
      }

      IConfiguredDataSource dataSource = loader.DataSource.Resolve();
      loader.ConfiguredSourceIncrementalSettings =
        new ConfiguredSourceIncrementalSettings(dataSource.IncrementalLoadSettings);
    }
  }

  /// <summary>
  /// Same pattern as the source incremental flag: setting it to true copies the data source's
  /// default and quick incremental types into the loader, replacing any types configured earlier.
  /// </summary>
  public bool OverrideWarehouseIncrementalSettings
  {
    get => loader.OverrideWarehouseIncrementalSettings;
    set
    {
      loader.OverrideWarehouseIncrementalSettings = value;

      if (!value)
      {
        return;
      }

      IConfiguredDataSource dataSource = loader.DataSource.Resolve();
      loader.ConfiguredWarehouseIncrementalSettings =
        new ConfiguredWarehouseAndCubeIncrementalSettings(
          dataSource.DefaultIncrementalType,
          dataSource.QuickIncrementalType);
    }
  }

  public SourceLoadType SourceLoadType
  {
    get => loader.SourceLoadType;
    set => loader.SourceLoadType = value;
  }

  /// <summary>
  /// Each read returns a new wrapper that holds only the loader, so changes made through any
  /// wrapper go straight to the loader and show up in the next read.
  /// </summary>
  public ConfiguredSourceIncrementalSettingsViewModel ConfiguredSourceIncrementalSettings =>
    new(loader);

  public ConfiguredIncrementalBulkPartitionSettingsViewModel
    ConfiguredIncrementalBulkPartitionSettings => new(loader);

  public AutoLoadSettingsViewModel AutoLoadSettings => new(loader);

  public ConfiguredWarehouseAndCubeIncrementalSettingsViewModel
    ConfiguredWarehouseIncrementalSettings => new(loader);

  /// <summary>
  /// Read-only view of the data source's own incremental settings, shown beside the configured
  /// ones. Each read resolves the data source again.
  /// </summary>
  public ReadOnlySourceIncrementalSettingsViewModel SourceIncrementalSettings =>
    new(loader.DataSource.Resolve());

  /// <summary>
  /// Each partition setter replaces the whole PartitionConfiguration with a copy that differs in
  /// one field. For example, setting PartitionSize to 500 assigns a copy of the current
  /// configuration with PartitionSize 500 and every other field unchanged.
  /// </summary>
  public string PartitionColumnName
  {
    get => loader.PartitionConfiguration.PartitionColumnName;
    set =>
      loader.PartitionConfiguration
        = loader.PartitionConfiguration with
          {
            PartitionColumnName = value
          };
  }

  public int PartitionSize
  {
    get => loader.PartitionConfiguration.PartitionSize;
    set => loader.PartitionConfiguration = loader.PartitionConfiguration with { PartitionSize = value };
  }

  public PartitionPeriod PartitionPeriod
  {
    get => loader.PartitionConfiguration.PartitionPeriod;
    set =>
      loader.PartitionConfiguration
        = loader.PartitionConfiguration with
          {
            PartitionPeriod = value
          };
  }

  public int ActivePartitions
  {
    get => loader.PartitionConfiguration.ActivePartitions;
    set =>
      loader.PartitionConfiguration
        = loader.PartitionConfiguration with
          {
            ActivePartitions = value
          };
  }

  public int BulkLoadEmptyPartitionThreshold
  {
    get => loader.PartitionConfiguration.BulkLoadEmptyPartitionThreshold;
    set =>
      loader.PartitionConfiguration
        = loader.PartitionConfiguration with
          {
            BulkLoadEmptyPartitionThreshold = value
          };
  }

  public PartitioningStartOfYear StartOfYear
  {
    get => loader.PartitionConfiguration.StartOfYear;
    set =>
      loader.PartitionConfiguration
        = loader.PartitionConfiguration with
          {
            StartOfYear = value
          };
  }

  public ReadOnlyWarehouseAndCubeIncrementalSettingsViewModel
    WarehouseIncrementalSettings => new(loader.DataSource.Resolve());

  /// <summary>
  /// The getter casts the data-source reference's id to Guid. The setter looks the id up through
  /// the finder and passes whatever it returns to SetDataSourceAndReinitializeDataSourceSettings,
  /// so the id is not assigned directly.
  /// </summary>
  public Guid DataSourceId
  {
    get => (Guid)loader.DataSource.Id;
    set => loader.SetDataSourceAndReinitializeDataSourceSettings(
      dataSourceFinder.FindDataSourceById(new DomainObjectId(value)));
  }

  public string? DataSourceName => loader.DataSource.Name;
}

/// <summary>
/// Adds editable query text to the shared data-source loader view model.
/// </summary>
[UsedInTypeScript]
public class FromDataSourceQueryLoaderViewModel : FromDataSourceLoaderViewModel
{
  private readonly IFromDataSourceQueryLoader
    loader;

  public FromDataSourceQueryLoaderViewModel(IDataSourceFinder dataSourceFinder,
                                          IFromDataSourceQueryLoader loader,
                                          ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
                                          IMetadataBasedDataSourceSettingsViewModelBuilder metadataBasedDataSourceSettingsViewModelBuilder,
                                          IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter,
                                          IDataSourceVersionChecker dataSourceVersionChecker)
    : base(dataSourceFinder, loader, dataSourceMetadataProvider, metadataBasedDataSourceSettingsViewModelBuilder,
           dataSourceSettingDictionaryConverter, dataSourceVersionChecker)
  {
    this.loader = loader;
  }

  public string Query
  {
    get => loader.Query;
    // Changes go through the loader's Update method, not a plain property assignment.
    set => loader.Update(value);
  }
}

/// <summary>
/// Adds the primary table, the additional table selection and table-specific flags to the shared
/// data-source loader view model.
/// </summary>
[UsedInTypeScript]
public class FromDataSourceTableLoaderViewModel : FromDataSourceLoaderViewModel
{
  private readonly IFromDataSourceTableLoader
    loader;

  public FromDataSourceTableLoaderViewModel(IDataSourceFinder dataSourceFinder,
                                          IFromDataSourceTableLoader loader,
                                          ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
                                          IMetadataBasedDataSourceSettingsViewModelBuilder metadataBasedDataSourceSettingsViewModelBuilder,
                                          IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter,
                                          IDataSourceVersionChecker dataSourceVersionChecker)
    : base(dataSourceFinder, loader, dataSourceMetadataProvider, metadataBasedDataSourceSettingsViewModelBuilder,
           dataSourceSettingDictionaryConverter, dataSourceVersionChecker)
  {
    this.loader = loader;
  }

  /// <summary>
  /// The result is nullable, so callers must handle a loader with no primary table.
  /// </summary>
  public SourceTableReferenceViewModel? PrimarySourceTable =>
    loader.PrimarySourceTable.Safe(t => new SourceTableReferenceViewModel(t));

  public bool AllOtherTablesSelected =>
    loader.AdditionalSourceTables.AllOtherTablesSelected;

  /// <summary>
  /// Lists only the explicitly selected tables; the all-other-tables choice is exposed separately
  /// through AllOtherTablesSelected.
  /// </summary>
  public IEnumerable<SourceTableReferenceViewModel> AdditionalSourceTables =>
    loader.AdditionalSourceTables.ExplicitTableSelection.Select(
      t => new SourceTableReferenceViewModel(t));

  public bool IncludeTablesFromAdditionalDataSources
  {
    get => loader.IncludeTablesFromAdditionalDataSources;
    set => loader.IncludeTablesFromAdditionalDataSources = value;
  }

  public bool CaptureSourceDeletes
  {
    get => loader.CaptureSourceDeletes;
    set => loader.CaptureSourceDeletes = value;
  }
}

/// <summary>
/// Edits the timestamp-column settings configured on the loader. Each setter reads the current
/// settings, copies them with one field changed, and stores the copy in a new
/// ConfiguredSourceIncrementalSettings.
/// </summary>
public class ConfiguredSourceIncrementalSettingsViewModel
{
  private readonly IFromDataSourceLoader loader;

  public ConfiguredSourceIncrementalSettingsViewModel(
    IFromDataSourceLoader loader)
  {
    this.loader = loader;
  }

  public string? ColumnName
  {
    get => Settings.ColumnName;
    set => UpdateSettings(Settings with { ColumnName = value });
  }

  public TimestampComparisonOperator ComparisonOperator
  {
    get => Settings.ComparisonOperator;
    set => UpdateSettings(Settings with { ComparisonOperator = value });
  }

  public string? LastValueExpression
  {
    get => Settings.LastValueExpression;
    set => UpdateSettings(Settings with { LastValueExpression = value });
  }

  /// <summary>
  /// When the loader has no timestamp settings, a default instance stands in. Getters then return
  /// default values, and the first setter stores the defaults plus the one changed field. For
  /// example, setting ColumnName with nothing configured stores default settings carrying only that
  /// column name.
  /// </summary>
  private IncrementalLoadTimestampColumnSettings Settings =>
    loader.ConfiguredSourceIncrementalSettings.IncrementalLoadSettings ?? new();

  private void UpdateSettings(
    IncrementalLoadTimestampColumnSettings timestampColumnSettings) =>
    loader.ConfiguredSourceIncrementalSettings
      = new ConfiguredSourceIncrementalSettings(timestampColumnSettings);
}

/// <summary>
/// Edits the loader's bulk incremental partition settings. Every setter assigns back a `with` copy
/// of the whole settings object with one field changed.
/// </summary>
[UsedInTypeScript]
public class ConfiguredIncrementalBulkPartitionSettingsViewModel
{
  private readonly IFromDataSourceLoader loader;

  public ConfiguredIncrementalBulkPartitionSettingsViewModel(IFromDataSourceLoader loader)
  {
    this.loader = loader;
  }

  public bool Enabled
  {
    get => loader.BulkIncrementalPartition.Enabled;
    set =>
      loader.BulkIncrementalPartition
        = loader.BulkIncrementalPartition with
          {
            Enabled = value
          };
  }

  public string? PartitionColumnName
  {
    get => loader.BulkIncrementalPartition.PartitionColumnName;
    set =>
      loader.BulkIncrementalPartition
        = loader.BulkIncrementalPartition with
          {
            PartitionColumnName = value
          };
  }

  public int PartitionSize
  {
    get => loader.BulkIncrementalPartition.PartitionSize;
    set =>
      loader.BulkIncrementalPartition
        = loader.BulkIncrementalPartition with
          {
            PartitionSize = value
          };
  }

  public PartitionPeriod PartitionPeriod
  {
    get => loader.BulkIncrementalPartition.PartitionPeriod;
    set =>
      loader.BulkIncrementalPartition
        = loader.BulkIncrementalPartition with
          {
            PartitionPeriod = value
          };
  }

  public int BulkLoadEmptyPartitionThreshold
  {
    get => loader.BulkIncrementalPartition.BulkLoadEmptyPartitionThreshold;
    set =>
      loader.BulkIncrementalPartition
        = loader.BulkIncrementalPartition with
          {
            BulkLoadEmptyPartitionThreshold = value
          };
  }

  public PartitioningStartOfYear StartOfYear
  {
    get => loader.BulkIncrementalPartition.StartOfYear;
    set =>
      loader.BulkIncrementalPartition
        = loader.BulkIncrementalPartition with
          {
            StartOfYear = value
          };
  }
}

/// <summary>
/// Edits the loader's auto-load settings with the same copy-and-assign pattern; each setter changes
/// exactly one field.
/// </summary>
[UsedInTypeScript]
public class AutoLoadSettingsViewModel
{
  private readonly IFromDataSourceLoader loader;

  public AutoLoadSettingsViewModel(IFromDataSourceLoader loader)
  {
    this.loader = loader;
  }

  public string? CreatedDateColumnName
  {
    get => loader.AutoLoadSettings.CreatedDateColumnName;
    set =>
      loader.AutoLoadSettings
        = loader.AutoLoadSettings with
          {
            CreatedDateColumnName = value
          };
  }

  public string? ModifiedDateColumnName
  {
    get => loader.AutoLoadSettings.ModifiedDateColumnName;
    set =>
      loader.AutoLoadSettings
        = loader.AutoLoadSettings with
          {
            ModifiedDateColumnName = value
          };
  }

  public bool HasDeletes
  {
    get => loader.AutoLoadSettings.HasDeletes;
    set =>
      loader.AutoLoadSettings
        = loader.AutoLoadSettings with
          {
            HasDeletes = value
          };
  }

  public ActiveDataRange ActiveDataRange
  {
    get => loader.AutoLoadSettings.ActiveDataRange;
    set =>
      loader.AutoLoadSettings
        = loader.AutoLoadSettings with
          {
            ActiveDataRange = value
          };
  }
}

/// <summary>
/// Edits the warehouse and cube incremental types configured on the loader. Each setter copies the
/// current settings with one type changed and assigns the whole object back, keeping the other type
/// as it was.
/// </summary>
public class ConfiguredWarehouseAndCubeIncrementalSettingsViewModel
{
  private readonly IFromDataSourceLoader loader;

  public ConfiguredWarehouseAndCubeIncrementalSettingsViewModel(
    IFromDataSourceLoader loader)
  {
    this.loader = loader;
  }

  public IncrementalLoadType DefaultIncrementalType
  {
    get => Settings.DefaultIncrementalType;
    set => UpdateSettings(Settings with { DefaultIncrementalType = value });
  }

  public IncrementalLoadType QuickIncrementalType
  {
    get => Settings.QuickIncrementalType;
    set => UpdateSettings(Settings with { QuickIncrementalType = value });
  }

  private ConfiguredWarehouseAndCubeIncrementalSettings Settings =>
    loader.ConfiguredWarehouseIncrementalSettings;

  private void UpdateSettings(
    ConfiguredWarehouseAndCubeIncrementalSettings updated) =>
    loader.ConfiguredWarehouseIncrementalSettings = updated;
}

/// <summary>
/// Read-only view of the data source's own timestamp-column settings, read from the data source on
/// each access.
/// </summary>
public class ReadOnlySourceIncrementalSettingsViewModel
{
  private readonly IConfiguredDataSource dataSource;

  public ReadOnlySourceIncrementalSettingsViewModel(IConfiguredDataSource dataSource)
  {
    this.dataSource = dataSource;
  }

  public string? ColumnName => Settings.ColumnName;
  public TimestampComparisonOperator ComparisonOperator => Settings.ComparisonOperator;
  public string? LastValueExpression => Settings.LastValueExpression;

  /// <summary>
  /// Falls back to a default instance when the data source has none, so the three getters return
  /// default values instead of failing.
  /// </summary>
  private IncrementalLoadTimestampColumnSettings Settings =>
    dataSource.IncrementalLoadSettings ?? new();
}
