/*
 * Presents a model's settings and content as an IResourceAwareModel by reading and writing through
 * to the model resource's Data on each access. Pipelines, data sources, process scripts and common
 * pipeline definitions are built once, on first use, from sub-resource properties as reference
 * objects, then passed through ResolveValid on every read. Items given to the Add methods stay
 * only in this object's lists and are appended after the persisted ones. Structure and data
 * scripts come from enabled process scripts of the matching type, wrapped in adapters, followed by
 * scripts added directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.Source;
using ObmeDor.Core.Tableau;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Serialization;
using Pelvazo.Web.Core;
using StructureScriptAdapter = ObmeDor.Core.DomainModel.Processing.Scripts.StructureScriptAdapter;
using DataScriptAdapter = ObmeDor.Core.DomainModel.Processing.Scripts.DataScriptAdapter;

namespace ObmeDor.UI.Resources
{
    public class ModelProxy : IResourceAwareModel
    {
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly IModelResourceBase _modelResource;
        private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
        private readonly IRepository _repository;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly ICommonPipelineDefinitionReferenceFactory _commonPipelineDefinitionReferenceFactory;
        private readonly IThreadWebContext _threadWebContext;
        private readonly ITimeZoneParameterFactory _timeZoneParameterFactory;

        /// <summary>
        /// Each lazy list is a snapshot taken on first access; sub-resource properties that change
        /// afterwards are not seen by this instance.
        /// </summary>
        private readonly Lazy<IReadOnlyList<IPipelineReference>> _persistedPipelinesLazy;
        private readonly Lazy<IReadOnlyList<IDataSourceReference>> _persistedDataSourcesLazy;
        private readonly Lazy<IReadOnlyList<IMutableProcessScriptReference>> _processScriptsLazy;
        private readonly Lazy<IReadOnlyList<ICommonPipelineDefinitionReference>> _commonPipelineDefinitionsLazy;

        /// <summary>
        /// Read from the resource on every access, so the resource's current Data is always used.
        /// </summary>
        private IModelState State => _modelResource.Data;

        /// <summary>
        /// In-memory additions only: nothing here is written into State, and no method removes from
        /// these lists.
        /// </summary>
        private readonly IList<IPipeline> _addedPipelines = new List<IPipeline>();
        private readonly IList<IConfiguredDataSource> _addedDataSources = new List<IConfiguredDataSource>();
        private readonly IList<IDataScript> _addedDataScripts = new List<IDataScript>();
        private readonly IList<IStructureScript> _addedStructureScripts = new List<IStructureScript>();
        private readonly IList<IMutableProcessScript> _addedProcessScripts = new List<IMutableProcessScript>();

        public ModelProxy(
            IPipelineReferenceFactory pipelineReferenceFactory,
            IModelResourceBase modelResource,
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IRepository repository,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IThreadWebContext threadWebContext,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            ICommonPipelineDefinitionReferenceFactory commonPipelineDefinitionReferenceFactory,
            ITimeZoneParameterFactory timeZoneParameterFactory)
        {
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _modelResource = modelResource;
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _repository = repository;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
            _threadWebContext = threadWebContext;
            _processScriptReferenceFactory = processScriptReferenceFactory;
            _commonPipelineDefinitionReferenceFactory = commonPipelineDefinitionReferenceFactory;
            _timeZoneParameterFactory = timeZoneParameterFactory;

            // These Lazy instances use the default thread-safe mode, so each Get method runs at
            // most once even under concurrent first reads.
            _persistedPipelinesLazy = new Lazy<IReadOnlyList<IPipelineReference>>(GetAllPersistedPipelines);
            _persistedDataSourcesLazy = new Lazy<IReadOnlyList<IDataSourceReference>>(GetAllDataSources);
            _processScriptsLazy = new Lazy<IReadOnlyList<IMutableProcessScriptReference>>(GetAllProcessScriptProperties);
            _commonPipelineDefinitionsLazy = new Lazy<IReadOnlyList<ICommonPipelineDefinitionReference>>(GetAllCommonPipelineDefinitions);
        }

        /// <summary>
        /// Each pipeline's properties become a reference carrying its domain id, resource id and
        /// default-culture name.
        /// </summary>
        private IReadOnlyList<IPipelineReference> GetAllPersistedPipelines()
        {
            return _modelSubResourcePropertiesProvider.Pipelines
                .Select(p => _pipelineReferenceFactory.CreatePipelineReference(new PipelineReferenceState(GetDomainId(p), p.Id, p.Name.DefaultCultureValue)))
                .ToList();
        }

        private List<IDataSourceReference> GetAllDataSources()
        {
            return _modelSubResourcePropertiesProvider.DataSources.Select(
                d => _dataSourceReferenceFactory.CreateDataSourceProxy(new DataSourceReferenceState(GetDomainId(d), d.Id, d.Name.DefaultCultureValue)))
                .ToList();
        }

        /// <summary>
        /// Unlike the other lists, each script reference also receives the pipeline reference
        /// factory.
        /// </summary>
        private List<IMutableProcessScriptReference> GetAllProcessScriptProperties()
        {
            return _modelSubResourcePropertiesProvider.ProcessScripts
                .Select(p => _processScriptReferenceFactory.CreateProcessScriptProxy(
                    new MutableProcessScriptReferenceState(GetDomainId(p), p.Id, p.Name.DefaultCultureValue), _pipelineReferenceFactory))
                .ToList();
        }

        /// <summary>
        /// Common pipeline definitions are built from resource id and name only; no domain id is
        /// read for them.
        /// </summary>
        private IReadOnlyList<ICommonPipelineDefinitionReference> GetAllCommonPipelineDefinitions()
        {
            return _modelSubResourcePropertiesProvider.CommonPipelineDefinitions
                .Select(p => _commonPipelineDefinitionReferenceFactory.CreateCommonPipelineDefinitionReference(p.Id, p.Name.DefaultCultureValue)).ToList();
        }

        /// <summary>
        /// Both casts are unchecked conversions, so ExtendedProperties holding any other type
        /// throws InvalidCastException on the first read of the lazy list that needs it.
        /// </summary>
        private static DomainObjectId GetDomainId(ResourceProperties resourceProperties)
        {
            return new DomainObjectId(((IModellerResourceProperties)((SerializableUnknownType<object>)resourceProperties.ExtendedProperties).Value).DomainId);
        }

        public DomainObjectId Id => State.Id;
        public string DatabaseName => State.DatabaseName;
        public IReadOnlyList<UserParameter> UserParameters => State.UserParameters;

        /// <summary>
        /// System parameters come first, then user parameters; a new list is built on every read.
        /// </summary>
        public IReadOnlyList<IParameter> Parameters
        {
            get
            {
                return SystemParameters.Cast<IParameter>().Concat(UserParameters).ToList();
            }
        }

        public IEnumerable<SystemParameter> SystemParameters
        {
            get
            {
                // The only system parameter, created anew by the factory on each enumeration with
                // this model passed in.
                yield return TimeZoneParameter;
            }
        }

        private SystemParameter TimeZoneParameter => _timeZoneParameterFactory.CreateModelTimeZoneParameter(this);

        public IModelName Name
        {
            get => State.Name;
            set => State.Name = value;
        }

        public Collation LastKnownCollation
        {
            get => State.LastKnownCollation;
            set => State.LastKnownCollation = value;
        }

        public OptimizeForWarehouse OptimizeForWarehouseReporting
        {
            get => State.OptimizeForWarehouseReporting;
            set => State.OptimizeForWarehouseReporting = value;
        }

        /// <summary>
        /// Falls back to false when there is no server resource reference or no readable resource.
        /// </summary>
        public bool CountTotalWarehouseSpaceByAllocatedSpace => _modelResource.ModelServerResourceReference?.ResourceForRead?.Data.Warehouse.CountTotalSpaceByAllocatedSpace ?? false;

        public DeployCalculations DeployCalculations => State.DeployCalculations;

        public EnableOData ODataEnabled => State.EnableOData;

        /// <summary>
        /// Builds a new list on each read: persisted references after ResolveValid, then data
        /// sources added through AddDataSource.
        /// </summary>
        public IReadOnlyList<IConfiguredDataSource> DataSources => _persistedDataSourcesLazy.Value.ResolveValid().Concat(_addedDataSources).ToList();

        public IReadOnlyList<IPipeline> AllPipelines => _persistedPipelinesLazy.Value.ResolveValid().Concat(_addedPipelines).ToList();

        public IReadOnlyList<ProcessConfiguration> ProcessConfigurations => State.ProcessConfigurations;

        public IReadOnlyList<IMutableProcessScript> ProcessScripts => _processScriptsLazy.Value.ResolveValid().Concat(_addedProcessScripts).ToList();

        /// <summary>
        /// Draws on ProcessScripts, so an enabled structure-type process script added via
        /// AddProcessScript shows up here as an adapter too. Example: two persisted structure
        /// scripts with one disabled, plus one AddStructureScript call, yields two entries.
        /// </summary>
        public IReadOnlyList<IStructureScript> StructureScripts => ProcessScripts.Where(p => IsEnabledAndOfType(p, ScriptType.Structure))
            .Select(p => new StructureScriptAdapter(p)).Concat(_addedStructureScripts).ToList();

        /// <summary>
        /// Same rule as StructureScripts for the data type; disabled scripts are skipped.
        /// </summary>
        public IReadOnlyList<IDataScript> DataScripts => ProcessScripts.Where(p => IsEnabledAndOfType(p, ScriptType.Data))
            .Select(p => new DataScriptAdapter(p)).Concat(_addedDataScripts).ToList();

        /// <summary>
        /// No Add method exists for these definitions, so only persisted ones appear.
        /// </summary>
        public IReadOnlyList<ICommonPipelineDefinition> CommonPipelineDefinitions => _commonPipelineDefinitionsLazy.Value.ResolveValid().ToList();

        /// <summary>
        /// Both the enabled flag and the script type must match.
        /// </summary>
        private static bool IsEnabledAndOfType(IMutableProcessScript processScript, ScriptType scriptType)
        {
            return processScript.IsEnabled && processScript.ScriptType == scriptType;
        }

        public ModelProcessOptions ModelProcessOptions
        {
            get => State.ProcessOptions;
            set => State.ProcessOptions = value;
        }

        public ModelProfileOptions ProfileOptions => State.ProfileOptions;

        public ODataUserCredentials ODataUserCredentials => State.ODataUserCredentials;

        public TableauOptions TableauOptions => State.TableauOptions;

        public TableauReaderCredentials TableauReaderCredentials => State.TableauReaderCredentials;

        /// <summary>
        /// Returns the enum's default value when no server resource can be read.
        /// </summary>
        public StorageEngine StorageEngine => _modelResource.ModelServerResourceReference?.ResourceForRead?.Data.Cube.StorageEngine ?? default(StorageEngine);

        public SemanticLayerType SemanticLayerType { get => State.SemanticLayerType; set => State.SemanticLayerType = value; }

        public int SourceDimensionsVersion { get => State.SourceDimensionsVersion; set => State.SourceDimensionsVersion = value; }

        public MeasuresHaveNamePriorityInTabular MeasuresHaveNamePriorityInTabular { get => State.MeasuresHaveNamePriorityInTabular; set => State.MeasuresHaveNamePriorityInTabular = value; }

        public void AddParameter(UserParameter userParameter)
        {
            State.AddParameter(userParameter);
        }

        public void RemoveParameter(Guid parameterId)
        {
            State.RemoveParameter(parameterId);
        }

        /// <summary>
        /// Setting copies only the default-culture text of the given value into the existing
        /// Description object rather than replacing it; a null value throws.
        /// </summary>
        public LocalizableString Description
        {
            get => State.Description;
            set => State.Description.SetDefaultCultureValue(value.DefaultCultureValue);
        }

        public BclTimeZoneId TimeZoneId
        {
            get => State.TimeZoneId;
            set => State.TimeZoneId = value;
        }

        public string DefaultCultureName
        {
            get => State.DefaultCultureName;
            set => State.DefaultCultureName = value;
        }

        public ForceWarehouseOnly ForceWarehouseOnly
        {
            get => State.ForceWarehouseOnly;
            set => State.ForceWarehouseOnly = value;
        }

        /// <summary>
        /// Unlike pipelines, data sources are not attached to the repository.
        /// </summary>
        public void AddDataSource(IConfiguredDataSource ds)
        {
            _addedDataSources.Add(ds);
        }

        /// <summary>
        /// A fresh random resource id is generated for each call.
        /// </summary>
        public void AddPipeline(IPipeline pipeline)
        {
            AddPipeline(pipeline, Guid.NewGuid());
        }

        public void AddPipeline(IPipeline pipeline, Guid resourceId)
        {
            // Attach runs inside a context scope that is disposed before the pipeline is listed;
            // if Attach throws, the pipeline is not added.
            using (_threadWebContext.Context())
            {
                _repository.Attach(pipeline, resourceId);
            }
            _addedPipelines.Add(pipeline);
        }

        /// <summary>
        /// Process configurations go straight into State, unlike pipelines and scripts, which are
        /// held here.
        /// </summary>
        public void AddProcessConfiguration(ProcessConfiguration processConfiguration)
        {
            State.AddProcessConfiguration(processConfiguration);
        }

        public void DeleteProcessConfiguration(Guid processConfigurationId)
        {
            State.DeleteProcessConfiguration(processConfigurationId);
        }

        /// <summary>
        /// An added process script also feeds StructureScripts or DataScripts when enabled and of a
        /// matching type.
        /// </summary>
        public void AddProcessScript(IMutableProcessScript processScript)
        {
            _addedProcessScripts.Add(processScript);
        }

        public void AddStructureScript(IStructureScript structureScript)
        {
            _addedStructureScripts.Add(structureScript);
        }

        public void AddDataScript(IDataScript dataScript)
        {
            _addedDataScripts.Add(dataScript);
        }

        /// <summary>
        /// Id reads State each time, so the new id is visible immediately after this call.
        /// </summary>
        public void RegenerateId()
        {
            State.RegenerateId();
        }
    }
}
