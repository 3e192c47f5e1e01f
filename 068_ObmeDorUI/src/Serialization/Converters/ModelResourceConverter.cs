#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.UI.ModelServers;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.SerializationModels;
using Pelvazo.Collections;
using Pelvazo.Text;
using SerializationModels = ObmeDor.UI.Resources.SerializationModels;
using ModelResource = ObmeDor.UI.Resources.ModelResource;
using ProcessConfiguration = ObmeDor.Core.DomainModel.ProcessConfiguration;
using Resource = GarmeFen.Core.Resources.Resource;
using ModelCollationOptions = ObmeDor.UI.Resources.SerializationModels.ModelCollationOptions;
using BinaryCollation = ObmeDor.UI.Resources.SerializationModels.BinaryCollation;
using DictionaryCollation = ObmeDor.UI.Resources.SerializationModels.DictionaryCollation;
using DatabaseOptions = ObmeDor.UI.Resources.SerializationModels.DatabaseOptions;
using UserReference = ObmeDor.UI.Resources.SerializationModels.UserReference;

namespace ObmeDor.UI.Serialization.Converters
{
  /// <summary>
  /// Autofac registers one shared instance under both converter interfaces, so the same object
  /// serves saving and loading; this works because its only field is set once in the constructor.
  /// </summary>
  [SingleInstance(As = new[] { typeof(IDomainResourceConverter<ModelResource>), typeof(ISerializationResourceConverter<SerializationModels.ModelResource>) })]
  public class ModelResourceConverter : IDomainResourceConverter<ModelResource>,
                                        ISerializationResourceConverter<SerializationModels.ModelResource>
  {
    private IUserReferenceConverter userConverter;

    public ModelResourceConverter(IUserReferenceConverter userConverter)
    {
      this.userConverter = userConverter;
    }

    // Builds the serialized form in one object initializer, then returns it through
    // WithSerializedResourceProperties with the original model.
    public GarmeFen.Core.Resources.SerializationModels.Resource ToSerialized(ModelResource model)
    {
      IModelState data = model.Data;
      ResourceReference<ModellerResource<IModelServer>> serverResourceReference = model.ModelServerResourceReference;
      ResourceReference<DataSourceResource> primaryDataSourceRef = model.PrimaryDataSource;
      // The domain keeps several flags (warehouse optimization, warehouse-only, OData, calculation
      // deployment, measure name priority) in small wrapper types; they are cast to bool here and
      // rebuilt through their constructors in ToModelState.
      SerializationModels.ModelResource serializedModel = new SerializationModels.ModelResource()
      {
        DomainObjectId = data.Id,
        ModelServer = serverResourceReference != null ? GarmeFen.Core.Resources.SerializationModels.ResourceReferenceConverter.ToSerializedReference((IResourcePointer) serverResourceReference) : null,
        PrimaryDataSource = primaryDataSourceRef != null ? GarmeFen.Core.Resources.SerializationModels.ResourceReferenceConverter.ToSerializedReference((IResourcePointer) primaryDataSourceRef) : null,
        CustomDatabaseName = data.Name.ShouldUseDisplayForDatabase ? null : data.Name.Database,
        DatabaseOptions = new DatabaseOptions()
        {
          Collation = ModelResourceConverter.ToModelCollationOptions(data.LastKnownCollation),
          OptimizedForWarehouseReporting = (bool) data.OptimizeForWarehouseReporting
        },
        WarehouseOnly = (bool) data.ForceWarehouseOnly,
        SemanticLayerType = data.SemanticLayerType,
        ProfileWithProcessedData = data.ProfileOptions.UseProcessedDataIfAvailable,
        ProcessingOptions = ModelResourceConverter.ToProcessingOptions(data.ProcessOptions),
        ReportingTimeZone = data.TimeZoneId,
        EnableOData = (bool) data.EnableOData,
        ODataUserCredentials = new SecureString()
        {
          Value = data.ODataUserCredentials.Password
        },
        DefaultReportingCulture = data.DefaultCultureName,
        DeployCalculations = (bool) data.DeployCalculations,
        Modules = ModelResourceConverter.ToSerializedModules((IReadOnlyList<ModelModuleInfo>) model.Modules),
        ProcessConfigurations = ((IEnumerable<ProcessConfiguration>) data.ProcessConfigurations).Select<ProcessConfiguration, SerializationModels.ProcessConfiguration>(new Func<ProcessConfiguration, SerializationModels.ProcessConfiguration>(ModelResourceConverter.ToSerializationModel)).ToArray<SerializationModels.ProcessConfiguration>(),
        Parameters = ((IEnumerable<UserParameter>) data.UserParameters).Select<UserParameter, SerializationModels.ModelParameter>((Func<UserParameter, SerializationModels.ModelParameter>) (parameter => ModelResourceConverter.ToSerialized(parameter))).ToArray<SerializationModels.ModelParameter>(),
        ModelOwners = ((IEnumerable<User>) model.ModelOwners).Select<User, UserReference>(new Func<User, UserReference>(this.userConverter.ToUserReference)).ToArray<UserReference>(),
        SourceDimensionVersion = data.SourceDimensionsVersion,
        MeasuresHaveNamePriorityInTabular = (bool) data.MeasuresHaveNamePriorityInTabular
      };
      // Fields shared by every resource are not set in the initializer above; they are added by
      // this call from the domain model.
      return serializedModel.WithSerializedResourceProperties((Resource) model);
    }

    // Chooses the serialized collation by the sort method's case: a binary sort has no options and
    // becomes a bare BinaryCollation, while a dictionary sort keeps its case and accent
    // sensitivity. ToModelState maps these two types back and throws on anything else.
    private static ModelCollationOptions ToModelCollationOptions(Collation collation)
    {
      return collation.SortMethod.Match<ModelCollationOptions>((Func<BinarySort, ModelCollationOptions>) (_ => (ModelCollationOptions) new BinaryCollation()), (Func<DictionarySort, ModelCollationOptions>) (d => (ModelCollationOptions) new DictionaryCollation()
      {
        CaseSensitive = d.CaseSensitive,
        AccentSensitive = d.AccentSensitive
      }));
    }

    // Only these four values are saved at model level; ToModelProcessOptions passes them back
    // positionally.
    private static ObmeDor.UI.Resources.SerializationModels.ProcessingOptions ToProcessingOptions(
      ModelProcessOptions options)
    {
      return new ObmeDor.UI.Resources.SerializationModels.ProcessingOptions()
      {
        CompatibilityMode = options.CompatibilityMode,
        MaxSourceReadOperations = options.MaxParallelMaterializeSource,
        MaxResultWriteOperations = options.MaxParallelMaterializeResult,
        SkipOfflineDataSources = options.SkipOfflineDataSourcesWhenProcessing
      };
    }

    // Keys the modules by name in a sorted dictionary. Both flags are stored inverted: a module
    // shown in the dimension browser is saved with Hidden false, and one shown in solution
    // deployment is saved with Required false.
    private static SortedDictionary<string, SerializationModels.ModelModule> ToSerializedModules(
      IReadOnlyList<ModelModuleInfo> modules)
    {
      return modules.ToSortedDictionary<ModelModuleInfo, string, SerializationModels.ModelModule>((Func<ModelModuleInfo, string>) (item => item.Name), (Func<ModelModuleInfo, SerializationModels.ModelModule>) (item => new SerializationModels.ModelModule()
      {
        Description = item.Description,
        Hidden = !item.DimensionBrowser,
        Required = !item.ShowInSolutionDeployment
      }));
    }

    // Flattens one process configuration together with its schedule. IncludeDependencies and
    // OverrideModelParallelSettings hold the negations of ExcludeDependencies and
    // InheritParallelSettingsFromModel, and ToScheduledProcessOptions negates them again on load.
    private static SerializationModels.ProcessConfiguration ToSerializationModel(
      ProcessConfiguration item)
    {
      return new SerializationModels.ProcessConfiguration()
      {
        Id = item.Id,
        Name = item.Name,
        ProcessWarehouse = item.Options.ProcessWarehouse,
        ProcessWarehouseOptions = new SerializationModels.WarehouseProcessOptions()
        {
          IncludeDependencies = !item.Options.ExcludeDependencies,
          PerformTransformations = item.Options.MaterializeResult,
          MigrateSourceData = item.Options.MigrateSourceData
        },
        ProcessCube = item.Options.ProcessCube,
        ProcessCubeOptions = new SerializationModels.CubeProcessOptions()
        {
          ProcessOffline = item.Options.ProcessCubeOffline,
          CreateBackup = item.Options.BackupCube
        },
        AllPipelines = item.Options.AllPipelinesSelected,
        SelectedPipelines = item.Options.SelectedPipelineIds,
        SelectedTags = item.Options.SelectedTags,
        AllDatabaseScripts = item.Options.AllDataScriptsSelected,
        SelectedDatabaseScripts = item.Options.SelectedDataScriptIds,
        AllCompanies = item.Options.AllCompaniesSelected,
        SelectedCompanies = item.Options.SelectedCompanies,
        AllDataSources = item.Options.AllDataSourcesSelected,
        SelectedDataSources = item.Options.SelectedDataSourceIds,
        ProcessType = item.Options.ProcessDataLoadType,
        OverrideModelParallelSettings = !item.Options.InheritParallelSettingsFromModel,
        MaxSourceReadingOperations = item.Options.MaxParallelMaterializeSource,
        MaxResultWritingOperations = item.Options.MaxParallelMaterializeResult,
        UseSchedule = item.UseSchedule,
        Schedule = item.Schedule.Match<ObmeDor.UI.Resources.SerializationModels.ProcessSchedule>((Func<DailySchedule, ObmeDor.UI.Resources.SerializationModels.ProcessSchedule>) (daily => (ObmeDor.UI.Resources.SerializationModels.ProcessSchedule) new DailyProcessSchedule()
        {
          // Converts the daily bit array into a sorted set of the included days. Bit i is read as
          // DayOfWeek i, where Sunday is 0, and each selected day is mapped onto ScheduledDay.
          // Example: bits false,true,false,true,false,false,false keep indices 1 and 3, so the set
          // holds the ScheduledDay values for Monday and Wednesday.
          TimeZone = daily.TimeZone,
          Time = daily.Time,
          Days = new SortedSet<ScheduledDay>(((IEnumerable) daily.Days).Cast<bool>().Select<bool, (bool, DayOfWeek)>((Func<bool, int, (bool, DayOfWeek)>) ((include, i) => (include, (DayOfWeek) i))).Where<(bool, DayOfWeek)>((Func<(bool, DayOfWeek), bool>) (option => option.Item1)).Select<(bool, DayOfWeek), ScheduledDay>((Func<(bool, DayOfWeek), ScheduledDay>) (option => EnumTypeHelper.ConvertByName<ScheduledDay>((Enum) option.Item2))))
        }), (Func<IntervalSchedule, ObmeDor.UI.Resources.SerializationModels.ProcessSchedule>) (interval => (ObmeDor.UI.Resources.SerializationModels.ProcessSchedule) new IntervalProcessSchedule()
        {
          TimeZone = interval.TimeZone,
          Interval = interval.Interval,
          Start = interval.Start,
          End = interval.End
        })),
        EmailOn = item.SendEmail,
        LastModified = item.LastModified
      };
    }

    private static SerializationModels.ModelParameter ToSerialized(UserParameter parameter)
    {
      return new SerializationModels.ModelParameter()
      {
        Id = (Guid) parameter.Id,
        Name = parameter.Name,
        Description = parameter.Description,
        DataType = DataTypeConverter.ToSerializedDataType(parameter.DataType),
        Value = parameter.Value
      };
    }

    // Name and description are rebuilt together with their translations before the model state is
    // built, because ToModelState needs both.
    public Resource ToDomain(SerializationModels.ModelResource model)
    {
      LocalizableString name = TranslationsConverter.ToLocalizableString(model.Name, model.NameTranslations);
      LocalizableString description = TranslationsConverter.ToLocalizableString(model.Description, model.DescriptionTranslations);
      ModelResource modelResource = new ModelResource();
      ResourceReference serverRef = model.ModelServer;
      // A missing server reference stays null instead of being converted, matching how
      // ToSerialized writes it.
      modelResource.ModelServerResourceReference = serverRef != null ? GarmeFen.Core.Resources.SerializationModels.ResourceReferenceConverter.ToDomainReference<ModellerResource<IModelServer>>(serverRef) : (ResourceReference<ModellerResource<IModelServer>>) null;
      // The local variable is reused for the second reference; both values have the same
      // serialized reference type.
      serverRef = model.PrimaryDataSource;
      modelResource.PrimaryDataSource = serverRef != null ? GarmeFen.Core.Resources.SerializationModels.ResourceReferenceConverter.ToDomainReference<DataSourceResource>(serverRef) : (ResourceReference<DataSourceResource>) null;
      // The module order on load follows the sorted keys of the saved dictionary, not the order
      // they had before saving. Hidden is negated back into the dimension-browser flag, Required
      // into the solution-deployment flag (ToSerializedModules stores both inverted).
      modelResource.Modules = model.Modules.Select<KeyValuePair<string, ObmeDor.UI.Resources.SerializationModels.ModelModule>, ModelModuleInfo>((Func<KeyValuePair<string, ObmeDor.UI.Resources.SerializationModels.ModelModule>, ModelModuleInfo>) (m => new ModelModuleInfo(m.Key, m.Value.Description, !m.Value.Hidden, !m.Value.Required))).ToArray<ModelModuleInfo>();
      // Each saved owner reference is resolved through the user converter, and NotNull<User>() is
      // applied so that owners which come back null are left out of the loaded list.
      modelResource.SerializableModelOwners = model.ModelOwners.Select<UserReference, User>(new Func<UserReference, User>(this.userConverter.ToDomainUser)).NotNull<User>().ToList<User>();
      modelResource.Data = ModelResourceConverter.ToModelState(model, name, description);
      // Mirrors the save path: the fields common to all resources are applied from the serialized
      // model last.
      return modelResource.WithDomainResourceProperties((GarmeFen.Core.Resources.SerializationModels.Resource) model);
    }

    // Collects every piece of model state from the serialized form and passes it to the ModelState
    // constructor in one call.
    private static ModelState ToModelState(
      SerializationModels.ModelResource model,
      LocalizableString name,
      LocalizableString description)
    {
      DomainObjectId id = model.DomainObjectId;
      // A stored custom database name means the display name is not used for the database; a null
      // one is read back as using the display name, because ToSerialized writes null in that case.
      bool useDisplayName = (object) model.CustomDatabaseName == null;
      ModelName modelName = new ModelName(name, model.CustomDatabaseName, useDisplayName);
      LocalizableString localizableString = description;
      // The selection is deferred and is only enumerated when ModelState reads it.
      IEnumerable<ProcessConfiguration> processConfigurations = model.ProcessConfigurations.Select<SerializationModels.ProcessConfiguration, ProcessConfiguration>(new Func<SerializationModels.ProcessConfiguration, ProcessConfiguration>(ModelResourceConverter.ToDomainProcessConfiguration));
      BclTimeZoneId reportTimeZone = model.ReportingTimeZone;
      string culture = model.DefaultReportingCulture;
      IEnumerable<UserParameter> userParameters = model.Parameters.Select<SerializationModels.ModelParameter, UserParameter>(new Func<SerializationModels.ModelParameter, UserParameter>(ModelResourceConverter.ToDomainUserParameter));
      ModelProcessOptions processOptions = ModelResourceConverter.ToModelProcessOptions(model.ProcessingOptions);
      ForceWarehouseOnly warehouseOnly = new ForceWarehouseOnly(model.WarehouseOnly);
      ModelProfileOptions profileOptions = new ModelProfileOptions()
      {
        UseProcessedDataIfAvailable = model.ProfileWithProcessedData
      };
      // Only the two serialized collation types are accepted. Any other subtype, or a null
      // collation (since the is checks fail on null), throws ArgumentOutOfRangeException, which
      // stops the whole load.
      Collation lastKnownCollation = model.DatabaseOptions.Collation is BinaryCollation ? Collation.BinarySort : (!(model.DatabaseOptions.Collation is DictionaryCollation d) ? throw new ArgumentOutOfRangeException() : Collation.DictionarySort(d.CaseSensitive, d.AccentSensitive));
      OptimizeForWarehouse optimizeForWarehouseReporting = new OptimizeForWarehouse(model.DatabaseOptions.OptimizedForWarehouseReporting);
      DeployCalculations deployCalculations = new DeployCalculations(model.DeployCalculations);
      EnableOData enableOData = new EnableOData(model.EnableOData);
      // Only the password was saved, so the credentials are rebuilt from that single value.
      ObmeDor.Core.DomainModel.ODataUserCredentials credentials = new ObmeDor.Core.DomainModel.ODataUserCredentials(model.ODataUserCredentials.Value);
      var semanticLayerType = model.SemanticLayerType;
      int sourceDimensionsVersion = model.SourceDimensionVersion;
      MeasuresHaveNamePriorityInTabular nullableTabular = new MeasuresHaveNamePriorityInTabular(model.MeasuresHaveNamePriorityInTabular);
      // The arguments are positional, so their order has to match the ModelState constructor's
      // parameter order exactly.
      return new ModelState(id, modelName, localizableString, processConfigurations, reportTimeZone, culture, userParameters, processOptions, warehouseOnly, profileOptions, lastKnownCollation, optimizeForWarehouseReporting, deployCalculations, enableOData, credentials, semanticLayerType, sourceDimensionsVersion, nullableTabular);
    }

    // The options and the schedule are built by separate helpers; the remaining fields pass
    // straight through to the constructor.
    private static ProcessConfiguration ToDomainProcessConfiguration(
      SerializationModels.ProcessConfiguration config)
    {
      return new ProcessConfiguration(config.Id, config.Name, ModelResourceConverter.ToScheduledProcessOptions(config), config.UseSchedule, ModelResourceConverter.ToDomainProcessSchedule(config.Schedule), config.EmailOn, config.LastModified);
    }

    private static ScheduledProcessOptions ToScheduledProcessOptions(
      SerializationModels.ProcessConfiguration config)
    {
      ScheduledProcessOptions scheduleProcessOptions = new ScheduledProcessOptions();
      scheduleProcessOptions.ProcessWarehouse = config.ProcessWarehouse;
      // Negated because ToSerializationModel saved the inverse of ExcludeDependencies.
      scheduleProcessOptions.ExcludeDependencies = !config.ProcessWarehouseOptions.IncludeDependencies;
      scheduleProcessOptions.MaterializeResult = config.ProcessWarehouseOptions.PerformTransformations;
      scheduleProcessOptions.MigrateSourceData = config.ProcessWarehouseOptions.MigrateSourceData;
      scheduleProcessOptions.ProcessCube = config.ProcessCube;
      scheduleProcessOptions.ProcessCubeOffline = config.ProcessCubeOptions.ProcessOffline;
      scheduleProcessOptions.BackupCube = config.ProcessCubeOptions.CreateBackup;
      scheduleProcessOptions.AllPipelinesSelected = config.AllPipelines;
      scheduleProcessOptions.SelectedPipelineIds = config.SelectedPipelines;
      scheduleProcessOptions.SelectedTags = config.SelectedTags;
      scheduleProcessOptions.AllDataScriptsSelected = config.AllDatabaseScripts;
      scheduleProcessOptions.SelectedDataScriptIds = config.SelectedDatabaseScripts;
      scheduleProcessOptions.AllCompaniesSelected = config.AllCompanies;
      scheduleProcessOptions.SelectedCompanies = config.SelectedCompanies;
      scheduleProcessOptions.AllDataSourcesSelected = config.AllDataSources;
      scheduleProcessOptions.SelectedDataSourceIds = config.SelectedDataSources;
      scheduleProcessOptions.ProcessDataLoadType = config.ProcessType;
      // Negated back: a saved override flag of true means the configuration does not inherit the
      // model's parallel settings.
      scheduleProcessOptions.InheritParallelSettingsFromModel = !config.OverrideModelParallelSettings;
      // The two limits are assigned in the opposite order from the save path; each one still maps
      // to its own source field.
      scheduleProcessOptions.MaxParallelMaterializeResult = config.MaxResultWritingOperations;
      scheduleProcessOptions.MaxParallelMaterializeSource = config.MaxSourceReadingOperations;
      return scheduleProcessOptions;
    }

    // Rebuilds the domain schedule from its serialized subtype; a null schedule or any other
    // subtype throws ArgumentOutOfRangeException.
    private static IProcessSchedule ToDomainProcessSchedule(
      ObmeDor.UI.Resources.SerializationModels.ProcessSchedule schedule)
    {
      // For a daily schedule, a bit array is built in DayOfWeek order, Sunday first, with a bit
      // set when the matching ScheduledDay is in the saved set. This restores the index order that
      // ToSerializationModel read. Example: a set holding Monday and Friday gives
      // false,true,false,false,false,true,false.
      return !(schedule is DailyProcessSchedule daily) ? (!(schedule is IntervalProcessSchedule interval) ? throw new ArgumentOutOfRangeException() : (IProcessSchedule) new IntervalSchedule(interval.Interval, interval.Start, interval.End, interval.TimeZone)) : (IProcessSchedule) new DailySchedule(new BitArray(((IEnumerable) Enum.GetValues(typeof (DayOfWeek))).Cast<DayOfWeek>().Select<DayOfWeek, bool>((Func<DayOfWeek, bool>) (d => daily.Days.Contains(EnumTypeHelper.ConvertByName<ScheduledDay>((Enum) d)))).ToArray<bool>()), daily.Time, daily.TimeZone);
    }

    private static UserParameter ToDomainUserParameter(
      SerializationModels.ModelParameter parameter)
    {
      // The id goes into the constructor; the remaining fields are assigned afterwards.
      UserParameter domainUserParameter = new UserParameter(new ParameterId((Guid) parameter.Id));
      domainUserParameter.Name = parameter.Name;
      domainUserParameter.Description = parameter.Description;
      domainUserParameter.DataType = DataTypeConverter.ToDomainDataType(parameter.DataType);
      domainUserParameter.Value = parameter.Value;
      return domainUserParameter;
    }

    private static ModelProcessOptions ToModelProcessOptions(
      ObmeDor.UI.Resources.SerializationModels.ProcessingOptions options)
    {
      // Positional arguments: source reads, result writes, skip-offline and compatibility mode, in
      // the order ModelProcessOptions expects.
      return new ModelProcessOptions(options.MaxSourceReadOperations, options.MaxResultWriteOperations, options.SkipOfflineDataSources, options.CompatibilityMode);
    }
  }
}
