/*
 * Builds the UI and TypeScript-facing view model for one configured data source. The factory
 * awaits the latest package metadata once, then passes it and its injected services to
 * DataSourceViewModel. Most properties of that view model read from, or assign into, the shared
 * IConfiguredDataSource, so edits land on that object and not on the view model. License usage is
 * fetched lazily on first use and then reused. Two helper view models expose the incremental-load
 * and auto-load defaults, and each of their setters replaces an immutable settings value through a
 * with-expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Parameters;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Models.DataSource;

/// <summary>
/// Holds every dependency of DataSourceViewModel; the package metadata is the only one fetched
/// asynchronously, inside Create, before construction.
/// </summary>
public class DataSourceViewModelFactory {
  private readonly DataSourceResource _dataSourceResource;
  private readonly IModelResourceProvider _modelResourceProvider;
  private readonly MetadataBasedDataSourceResourceSettingsViewModelBuilder _metadataBasedDataSourceSettingsViewModelBuilder;
  private readonly IConfiguredDataSource _configuredDataSource;
  private readonly IDataSourceSettingDictionaryConverter _dataSourceSettingDictionaryConverter;
  private readonly IContentUrlResolver _contentUrlResolver;
  private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
  private readonly IDataSourceVersionChecker _dataSourceVersionChecker;
  private readonly IDisabledOnConditionConverter _disabledOnConditionConverter;
  private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;
  private readonly IDataSourceLicenseUsageProvider _licenseUsageProvider;

  public DataSourceViewModelFactory(
    DataSourceResource dataSourceResource,
    IModelResourceProvider modelResourceProvider,
    MetadataBasedDataSourceResourceSettingsViewModelBuilder metadataBasedDataSourceSettingsViewModelBuilder,
    IConfiguredDataSource configuredDataSource,
    IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter,
    IContentUrlResolver contentUrlResolver,
    ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
    IDataSourceVersionChecker dataSourceVersionChecker,
    IDisabledOnConditionConverter disabledOnConditionConverter,
    ICachingOAuthTokensRepository oAuthTokensRepository,
    IDataSourceLicenseUsageProvider licenseUsageProvider
  ) {
    _dataSourceResource = dataSourceResource;
    _modelResourceProvider = modelResourceProvider;
    _metadataBasedDataSourceSettingsViewModelBuilder = metadataBasedDataSourceSettingsViewModelBuilder;
    _configuredDataSource = configuredDataSource;
    _dataSourceSettingDictionaryConverter = dataSourceSettingDictionaryConverter;
    _contentUrlResolver = contentUrlResolver;
    _dataSourceMetadataProvider = dataSourceMetadataProvider;
    _dataSourceVersionChecker = dataSourceVersionChecker;
    _disabledOnConditionConverter = disabledOnConditionConverter;
    _oAuthTokensRepository = oAuthTokensRepository;
    _licenseUsageProvider = licenseUsageProvider;
  }

  /// <summary>
  /// Fetches metadata for the resource's package id with no cancellation possible; because of
  /// ConfigureAwait(false), the constructor may run off the caller's context.
  /// </summary>
  public async Task<DataSourceViewModel> Create() {
    var metadata = await _dataSourceMetadataProvider.GetMetadataAsync(_dataSourceResource.Data.PackageId, CancellationToken.None)
      .ConfigureAwait(false);
    return new(
      _dataSourceResource,
      _modelResourceProvider,
      _metadataBasedDataSourceSettingsViewModelBuilder,
      _configuredDataSource,
      _dataSourceSettingDictionaryConverter,
      _contentUrlResolver,
      metadata,
      _dataSourceVersionChecker,
      _disabledOnConditionConverter,
      _oAuthTokensRepository,
      _licenseUsageProvider
    );
  }
}

/// <summary>
/// Properties are computed on each access from the configured source, the metadata model or the
/// resource, so they reflect later changes to those objects; license usage is the only value held
/// after first computation.
/// </summary>
[UsedInTypeScript]
public class DataSourceViewModel : ResourceViewModel<DataSourceResource>, IPersistedResourceViewModel,
  IDataSourceSummaryViewModel {
  private readonly IModelResourceProvider _modelResourceProvider;
  private readonly MetadataBasedDataSourceResourceSettingsViewModelBuilder _metadataBasedDataSourceSettingsViewModelBuilder;
  private readonly IConfiguredDataSource _configuredDataSource;
  private readonly IDataSourceSettingDictionaryConverter _dataSourceSettingDictionaryConverter;
  private readonly IContentUrlResolver _contentUrlResolver;
  private readonly IDataSourceMetadataModel _dataSourceMetadataModel;
  private readonly IDataSourceVersionChecker _dataSourceVersionChecker;
  private readonly IDisabledOnConditionConverter _disabledOnConditionConverter;
  private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;
  /// <summary>
  /// Deferred license lookup shared by IsLicensed, IsLicensedOrInTrialPeriod and
  /// TrialPeriodDaysRemaining, so the provider is called at most once per view model.
  /// </summary>
  private readonly Lazy<DataSourceLicenseUsage> _usage;

  public DataSourceViewModel(
    DataSourceResource dataSourceResource,
    IModelResourceProvider modelResourceProvider,
    MetadataBasedDataSourceResourceSettingsViewModelBuilder metadataBasedDataSourceSettingsViewModelBuilder,
    IConfiguredDataSource configuredDataSource,
    IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter,
    IContentUrlResolver contentUrlResolver,
    IDataSourceMetadataModel dataSourceMetadataModel,
    IDataSourceVersionChecker dataSourceVersionChecker,
    IDisabledOnConditionConverter disabledOnConditionConverter,
    ICachingOAuthTokensRepository oAuthTokensRepository,
    IDataSourceLicenseUsageProvider licenseUsageProvider
  ) : base(dataSourceResource) {
    _modelResourceProvider = modelResourceProvider;
    _metadataBasedDataSourceSettingsViewModelBuilder = metadataBasedDataSourceSettingsViewModelBuilder;
    _configuredDataSource = configuredDataSource;
    _dataSourceSettingDictionaryConverter = dataSourceSettingDictionaryConverter;
    _contentUrlResolver = contentUrlResolver;
    _dataSourceMetadataModel = dataSourceMetadataModel;
    _dataSourceVersionChecker = dataSourceVersionChecker;
    _disabledOnConditionConverter = disabledOnConditionConverter;
    _oAuthTokensRepository = oAuthTokensRepository;
    // Blocks synchronously on the async provider the first time any license property is read; an
    // exception from the provider surfaces from that property getter.
    _usage = new(() => licenseUsageProvider.GetLicenseUsage(dataSourceResource.Data.PackageId, CancellationToken.None)
      .GetAwaiter().GetResult());
  }

  public Guid Id => _configuredDataSource.Id.Value;

  public Guid ResourceId => Resource.Id;

  public Guid ParentId => Resource.Parent.Id;

  public string? ModelServerId => _modelResourceProvider.FindModelResource().Safe(r => r.ModelServerId.ToString());

  public bool IsPersisted => Resource.IsPersisted;

  public string IconUrl => _contentUrlResolver.Create(
    DataSourceIconContentProvider.ContentPath(
      _configuredDataSource.PackageId
    )
  );

  public bool IsOffline => Resource.Properties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>()
    .IsOffline;

  public bool HasTableDescriptions => _configuredDataSource.Capabilities.TableDescriptions.HasTableDescriptions;

  public bool ConflictsWithSolutionSchemas => _dataSourceMetadataModel.ConflictsWithSolutionSchemas;

  public override string? Name {
    get => base.Name;
    // The new name goes to the configured data source first and then to the base resource view
    // model, so the two stay in step.
    set {
      _configuredDataSource.Name = value;
      base.Name = value;
    }
  }

  public bool IsLicensed => _usage.Value.IsLicensed;

  public bool IsLicensedOrInTrialPeriod => _usage.Value.IsLicensedOrInTrialPeriod;

  public bool UserDisabled => _configuredDataSource.UserDisabled;

  public bool Enabled => _configuredDataSource.Enabled;

  public bool HasCompanies => _configuredDataSource.HasCompanies;

  public int TrialPeriodDaysRemaining => _usage.Value.TrialPeriodDaysRemaining;

  public string? Code {
    get => _configuredDataSource.Code;
    set => _configuredDataSource.Code = new(value);
  }

  /// <summary>
  /// Yields null when OrNull returns null; otherwise it yields the Guid inside the gateway id.
  /// </summary>
  public Guid? GatewayId => _configuredDataSource.DataGatewayId.OrNull()?.Value;
  public string? GatewayName => _configuredDataSource.DataGatewayName;

  public bool IsQueryable => _configuredDataSource.Capabilities.IsQueryable.Any();

  /// <summary>
  /// The queryable capability is optional: when present, its disable conditions are converted for
  /// the client and paired with its deprecation flag; when absent, the result stays empty.
  /// </summary>
  public Maybe<SourceQueryOptions> SourceQueryOptions
    => _configuredDataSource.Capabilities.IsQueryable.Select(c =>
      new SourceQueryOptions(
        c.DisableOn.Select(_disabledOnConditionConverter.Convert),
        c.IsDeprecated
      )
    );

  public bool HasInteractiveOAuth => _configuredDataSource.Capabilities.InteractiveOAuthOptions.Any();

  /// <summary>
  /// Reads the OAuth capability from the package metadata model, whereas HasInteractiveOAuth reads
  /// it from the configured source. SelectMaybe flattens the optional DisableOn of the optional
  /// options into a single optional value.
  /// </summary>
  public Maybe<DisabledOnExpressionViewModel> InteractiveOAuthDisabledOn =>
    _dataSourceMetadataModel.Capabilities.InteractiveOAuthOptions.SelectMaybe(o => o.DisableOn)
      .Select(c => _disabledOnConditionConverter.Convert(c));

  public Maybe<DisabledOnExpressionViewModel> DisabledInCloud =>
    _dataSourceMetadataModel.DisableIsCloud.Select(c => _disabledOnConditionConverter.Convert(c));

  /// <summary>
  /// Asks the version checker on every read, passing the resource's stored settings and package id,
  /// with no cancellation.
  /// </summary>
  public bool IsFromFuture
    => _dataSourceVersionChecker.IsSettingsFromFuture(Resource.Data.Settings, Resource.Data.PackageId, CancellationToken.None);

  public IDictionary<string, object?> Settings => SettingsViewModel();

  /// <summary>
  /// Rebuilt on every read of Settings. The configured settings are converted to a dictionary, the
  /// metadata-based builder expands it using the resource's stored file, and then the time zone is
  /// appended.
  /// </summary>
  private IDictionary<string, object?> SettingsViewModel() {
    var settings = _dataSourceSettingDictionaryConverter.ToDictionarySettings(_configuredDataSource.Settings);
    var view =
      _metadataBasedDataSourceSettingsViewModelBuilder.BuildViewModel(
        settings,
        _dataSourceMetadataModel,
        Resource.StoredFile
      );
    // IDictionary.Add throws on a duplicate key, so the builder's output must not already contain
    // SourceTimeZoneId.
    view.Add("SourceTimeZoneId", SourceTimeZoneId);
    return view;
  }

  /// <summary>
  /// Each read returns a new wrapper over the same configured source, so writes through either
  /// wrapper go straight to that source.
  /// </summary>
  public SourceIncrementalLoadSettingsViewModel IncrementalLoadSettings => new(_configuredDataSource);

  public AutoSourceLoadDefaultsViewModel AutoSourceLoadDefaults => new(_configuredDataSource);

  public string? SourceTimeZoneId {
    get => _configuredDataSource.SourceTimeZoneId;
    set => _configuredDataSource.SourceTimeZoneId = new(value);
  }

  /// <summary>
  /// The projection is lazy: each enumeration re-reads the source's parameters. Each parameter maps
  /// to a system or a user view model, depending on which case Match selects.
  /// </summary>
  public IEnumerable<IParameterViewModel> Parameters =>
    _configuredDataSource.Parameters.Select(ParameterViewModel);

  private IParameterViewModel ParameterViewModel(IParameter parameter)
    => parameter.Match<IParameterViewModel>(
        system => new SystemParameterViewModel(system),
        user => new UserParameterViewModel(user)
      );

  public int PreviewRows {
    get => _configuredDataSource.PreviewSettings.NumberOfRows;
    // Assigns a new preview settings object built from the row count, instead of changing the
    // existing one.
    set => _configuredDataSource.PreviewSettings = new(value);
  }

  public ProcessSettings ProcessSettings => _configuredDataSource.ProcessSettings;

  public bool DetectDataRelationships {
    get => _configuredDataSource.ProfileSettings.DetectDataRelationships;
    // The with-expression copies the current profile settings with only this flag changed and
    // assigns the copy back, so the other profile flags are kept.
    set => _configuredDataSource.ProfileSettings =
      _configuredDataSource.ProfileSettings with {DetectDataRelationships = value};
  }

  public bool ProfileAdditionalSources {
    get => _configuredDataSource.ProfileSettings.ProfileAdditionalSources;
    set => _configuredDataSource.ProfileSettings =
      _configuredDataSource.ProfileSettings with {ProfileAdditionalSources = value};
  }

  public string? DataSourcePackageId => _configuredDataSource.PackageId;

  public ProcessorArchitecture ProcessorArchitecture {
    // ConvertByName maps between the UI enum and the ObmeDor.DataSource enum in both directions;
    // the setter goes through SetProcessorArchitecture rather than a property assignment.
    get => _configuredDataSource.ProcessorArchitecture.ConvertByName<ProcessorArchitecture>();
    set => _configuredDataSource.SetProcessorArchitecture(value.ConvertByName<ObmeDor.DataSource.ProcessorArchitecture>());
  }

  public bool PipelineRetriesEnabled {
    get => _configuredDataSource.PipelineRetriesEnabled;
    set => _configuredDataSource.PipelineRetriesEnabled = value;
  }

  public int MinutesBetweenRetries {
    get => _configuredDataSource.MinutesBetweenRetries;
    set => _configuredDataSource.MinutesBetweenRetries = value;
  }

  public int NumberOfRetries {
    get => _configuredDataSource.NumberOfRetries;
    set => _configuredDataSource.NumberOfRetries = value;
  }

  /// <summary>
  /// Lists the architectures declared by the package metadata, converted to the UI enum.
  /// </summary>
  public IEnumerable<ProcessorArchitecture> SupportedArchitectures =>
    _dataSourceMetadataModel.SupportedProcessorArchitectures.Select(a => a.ConvertByName<ProcessorArchitecture>());

  [CanBeNull]
  public InteractiveAuthUserViewModel? OAuthUser {
    get {
      // Returns null when the resource holds no OAuth token references; otherwise only the first
      // reference is resolved.
      if (!Resource.Data.OAuthTokens.Any()) {
        return null;
      }

      return OAuthUserViewModel();
    }
  }

  private InteractiveAuthUserViewModel OAuthUserViewModel() {
    // DisplayName is null when the tokens carry no user, and the authorization instant is
    // converted to a UTC DateTime.
    var oauthTokens = _oAuthTokensRepository.GetOAuthTokens(Resource.Data.OAuthTokens.First());
    return new() {
      DisplayName = oauthTokens.User.OrNull()?.DisplayName, AuthorizedTime = oauthTokens.AuthorizedTime.ToDateTimeUtc()
    };
  }
}

/// <summary>
/// Exposes the incremental-load timestamp settings field by field. Every setter builds a copy with
/// one field changed and assigns the copy back to the configured source, so the other fields keep
/// their values.
/// </summary>
[UsedInTypeScript]
public class SourceIncrementalLoadSettingsViewModel {
  private readonly IConfiguredDataSource _dataSource;

  public SourceIncrementalLoadSettingsViewModel(IConfiguredDataSource dataSource) {
    _dataSource = dataSource;
  }

  private IncrementalLoadTimestampColumnSettings IncrementalLoadSettings {
    get => _dataSource.IncrementalLoadSettings;
    set => _dataSource.IncrementalLoadSettings = value;
  }

  public string ColumnName {
    get => IncrementalLoadSettings.ColumnName;
    set => IncrementalLoadSettings = IncrementalLoadSettings with {ColumnName = value};
  }

  public TimestampComparisonOperator ComparisonOperator {
    get => IncrementalLoadSettings.ComparisonOperator;
    set => IncrementalLoadSettings = IncrementalLoadSettings with {ComparisonOperator = value};
  }

  public string LastValueExpression {
    get => IncrementalLoadSettings.LastValueExpression;
    set => IncrementalLoadSettings = IncrementalLoadSettings with {LastValueExpression = value};
  }

  /// <summary>
  /// The two load types live directly on the configured source and not inside the timestamp
  /// settings, so they are plain pass-throughs.
  /// </summary>
  public IncrementalLoadType DefaultIncrementalType {
    get => _dataSource.DefaultIncrementalType;
    set => _dataSource.DefaultIncrementalType = value;
  }

  public IncrementalLoadType QuickIncrementalType {
    get => _dataSource.QuickIncrementalType;
    set => _dataSource.QuickIncrementalType = value;
  }
}

[UsedInTypeScript]
public class AutoSourceLoadDefaultsViewModel {
  private readonly IConfiguredDataSource _dataSource;

  public AutoSourceLoadDefaultsViewModel(IConfiguredDataSource dataSource) {
    _dataSource = dataSource;
  }

  private AutoSourceLoadDefaults Defaults {
    // A source with no defaults stored reads as AutoSourceLoadDefaults.Empty, so the getters below
    // never dereference null.
    get => _dataSource.AutoSourceLoadDefaults ?? AutoSourceLoadDefaults.Empty;
    set => _dataSource.AutoSourceLoadDefaults = value;
  }

  [CanBeNull]
  public string? CreatedTimestampColumn {
    get => Defaults.CreatedTimestampColumn;
    // Setting a column when no defaults are stored creates Empty with only that column set. For
    // example, setting CreatedTimestampColumn to "Created" leaves ModifiedTimestampColumn as Empty
    // has it.
    set => Defaults = Defaults with {CreatedTimestampColumn = value};
  }

  [CanBeNull]
  public string? ModifiedTimestampColumn {
    get => Defaults.ModifiedTimestampColumn;
    set => Defaults = Defaults with {ModifiedTimestampColumn = value};
  }
}
