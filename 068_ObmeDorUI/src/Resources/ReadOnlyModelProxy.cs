/*
 * Presents a model resource as a read-only domain model, reading most values straight from the
 * resource's data and its model server reference. Sub-resources (pipelines, data sources, process
 * scripts and common pipeline definitions) are listed once, on first use, from a sub-resource
 * properties provider and turned into references by the matching factories. Each property access
 * then resolves those cached references into a new list. Script lists are filtered views over the
 * process scripts, and parameters combine a generated time zone parameter with the model's user
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;
using ObmeDor.Core.Tableau;
using ObmeDor.SqlGraph;
using ObmeDor.UI.Resources.DomainReferences;
using StructureScriptAdapter = ObmeDor.Core.DomainModel.Processing.Scripts.StructureScriptAdapter;
using DataScriptAdapter = ObmeDor.Core.DomainModel.Processing.Scripts.DataScriptAdapter;

namespace ObmeDor.UI.Resources
{
    public class ReadOnlyModelProxy : IReadOnlyModel, IUserParameterProvider, IOptimizeForWarehouseReportingProvider
    {
        /// <summary>
        /// Everything read from the model goes through this resource; it is assigned only in the
        /// constructor.
        /// </summary>
        private IModelResourceBase _modelResource;
        private ITimeZoneParameterFactory _timeZoneParameterFactory;
        /// <summary>
        /// Each lazy holds the factory-made references, built on first access and kept for the
        /// proxy's lifetime; Lazy's default mode runs each builder at most once even under
        /// concurrent first access.
        /// </summary>
        private readonly Lazy<IReadOnlyList<IPipelineReference>> _persistedPipelinesLazy;
        private readonly Lazy<IReadOnlyList<IDataSourceReference>> _persistedDataSourcesLazy;
        private readonly Lazy<IReadOnlyList<IMutableProcessScriptReference>> _processScriptsLazy;
        private readonly Lazy<IReadOnlyList<ICommonPipelineDefinitionReference>> _commonPipelineDefinitionsLazy;

        public ReadOnlyModelProxy(
            IModelResourceBase modelResource,
            ITimeZoneParameterFactory timeZoneParameterFactory,
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            ICommonPipelineDefinitionReferenceFactory commonPipelineDefinitionReferenceFactory)
        {
            _modelResource = modelResource;
            _timeZoneParameterFactory = timeZoneParameterFactory;
            // The lambdas capture the provider and factories, so those dependencies stay
            // referenced until each list has been built.
            _persistedPipelinesLazy = new Lazy<IReadOnlyList<IPipelineReference>>(() =>
            {
                return GetAllPersistedPipelines(modelSubResourcePropertiesProvider, pipelineReferenceFactory);
            });
            _persistedDataSourcesLazy = new Lazy<IReadOnlyList<IDataSourceReference>>(() =>
            {
                return GetAllDataSources(modelSubResourcePropertiesProvider, dataSourceReferenceFactory);
            });
            _processScriptsLazy = new Lazy<IReadOnlyList<IMutableProcessScriptReference>>(() =>
            {
                return GetAllProcessScriptProperties(modelSubResourcePropertiesProvider,
                                                     pipelineReferenceFactory,
                                                     processScriptReferenceFactory);
            });
            _commonPipelineDefinitionsLazy = new Lazy<IReadOnlyList<ICommonPipelineDefinitionReference>>(() =>
            {
                return GetAllCommonPipelineDefinitions(modelSubResourcePropertiesProvider,
                                                       commonPipelineDefinitionReferenceFactory);
            });
        }

        /// <summary>
        /// Id, names and options read the resource data on every call, so they reflect later
        /// changes to it.
        /// </summary>
        public DomainObjectId Id => _modelResource.Data.Id;

        /// <summary>
        /// Reads the database name through the IReadOnlyDatabaseOwner view of the resource data.
        /// </summary>
        public string DatabaseName => ((IReadOnlyDatabaseOwner)_modelResource.Data).DatabaseName;

        public IReadOnlyList<UserParameter> UserParameters => _modelResource.Data.UserParameters;

        /// <summary>
        /// System parameters come first: with two user parameters the list holds three items, the
        /// time zone parameter followed by both user parameters.
        /// </summary>
        public IReadOnlyList<IParameter> Parameters
            => SystemParameters.Cast<IParameter>()
                               .Concat(UserParameters)
                               .ToList();

        public IEnumerable<SystemParameter> SystemParameters
        {
            get
            {
                yield return TimeZoneParameter;
            }
        }

        /// <summary>
        /// A new parameter is requested from the factory on each access, passing this proxy as the
        /// model.
        /// </summary>
        private SystemParameter TimeZoneParameter => _timeZoneParameterFactory.CreateModelTimeZoneParameter(this);

        public IModelName Name
        {
            get => _modelResource.Data.Name;
            // The setter writes through to the underlying resource data.
            set => _modelResource.Data.Name = value;
        }

        public Collation LastKnownCollation => _modelResource.Data.LastKnownCollation;

        public OptimizeForWarehouse OptimizeForWarehouseReporting => _modelResource.Data.OptimizeForWarehouseReporting;

        /// <summary>
        /// False when the model server reference or its readable resource is missing.
        /// </summary>
        public bool CountTotalWarehouseSpaceByAllocatedSpace
            => _modelResource.ModelServerResourceReference?.ResourceForRead?.Data.Warehouse.CountTotalSpaceByAllocatedSpace ?? false;

        public DeployCalculations DeployCalculations => _modelResource.Data.DeployCalculations;

        public EnableOData ODataEnabled => _modelResource.Data.EnableOData;

        /// <summary>
        /// The references are cached, but ResolveValid and ToList run on every access, so each
        /// caller gets a newly built list.
        /// </summary>
        public IReadOnlyList<IConfiguredDataSource> DataSources => _persistedDataSourcesLazy.Value.ResolveValid().ToList();

        public IReadOnlyList<IPipeline> AllPipelines => _persistedPipelinesLazy.Value.ResolveValid().ToList();

        public IReadOnlyList<ProcessConfiguration> ProcessConfigurations => _modelResource.Data.ProcessConfigurations;

        public IReadOnlyList<IMutableProcessScript> ProcessScripts => _processScriptsLazy.Value.ResolveValid().ToList();

        /// <summary>
        /// Keeps only enabled scripts of the structure type and wraps each in an adapter, so
        /// disabled scripts never appear. Built afresh from ProcessScripts on each access.
        /// </summary>
        public IReadOnlyList<IStructureScript> StructureScripts =>
            ProcessScripts.Where(p => IsEnabledAndOfType(p, ScriptType.Structure))
                          .Select(p => new StructureScriptAdapter(p))
                          .ToList();

        /// <summary>
        /// Same filter as the structure scripts, but for data scripts, each wrapped in a data
        /// script adapter.
        /// </summary>
        public IReadOnlyList<IDataScript> DataScripts =>
            ProcessScripts.Where(p => IsEnabledAndOfType(p, ScriptType.Data))
                          .Select(p => new DataScriptAdapter(p))
                          .ToList();

        public IReadOnlyList<ICommonPipelineDefinition> CommonPipelineDefinitions => _commonPipelineDefinitionsLazy.Value.ResolveValid().ToList();

        private static bool IsEnabledAndOfType(
            IMutableProcessScript processScript,
            ScriptType scriptType) => processScript.IsEnabled && processScript.ScriptType == scriptType;

        public ModelProcessOptions ModelProcessOptions => _modelResource.Data.ProcessOptions;

        public ModelProfileOptions ProfileOptions => _modelResource.Data.ProfileOptions;

        public ODataUserCredentials ODataUserCredentials => _modelResource.Data.ODataUserCredentials;

        public TableauOptions TableauOptions => _modelResource.Data.TableauOptions;

        public TableauReaderCredentials TableauReaderCredentials => _modelResource.Data.TableauReaderCredentials;

        /// <summary>
        /// Falls back to the enum's default value when no readable model server is available.
        /// </summary>
        public StorageEngine StorageEngine => _modelResource.ModelServerResourceReference?.ResourceForRead?.Data.Cube.StorageEngine ?? default(StorageEngine);

        public SemanticLayerType SemanticLayerType => _modelResource.Data.SemanticLayerType;

        public int SourceDimensionsVersion => _modelResource.Data.SourceDimensionsVersion;

        public MeasuresHaveNamePriorityInTabular MeasuresHaveNamePriorityInTabular => _modelResource.Data.MeasuresHaveNamePriorityInTabular;

        public LocalizableString Description
        {
            get => _modelResource.Data.Description;
            // Only the default culture text is copied into the existing description; other culture
            // values stay as they were, and value must not be null.
            set => _modelResource.Data.Description.SetDefaultCultureValue(value.DefaultCultureValue);
        }

        public BclTimeZoneId TimeZoneId => _modelResource.Data.TimeZoneId;

        public string DefaultCultureName => _modelResource.Data.DefaultCultureName;

        public ForceWarehouseOnly ForceWarehouseOnly => _modelResource.Data.ForceWarehouseOnly;

        /// <summary>
        /// Each pipeline's properties yield a reference state of domain id, resource id and default
        /// culture name; the list keeps the provider's order.
        /// </summary>
        private static IReadOnlyList<IPipelineReference> GetAllPersistedPipelines(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return modelSubResourcePropertiesProvider.Pipelines
                                                     .Select(p => pipelineReferenceFactory.CreatePipelineReference(new PipelineReferenceState(GetDomainId(p), p.Id, p.Name.DefaultCultureValue)))
                                                     .ToList();
        }

        /// <summary>
        /// Data sources go through CreateDataSourceProxy with the same domain id, resource id and
        /// name triple.
        /// </summary>
        private static List<IDataSourceReference> GetAllDataSources(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IDataSourceReferenceFactory dataSourceReferenceFactory)
        {
            return modelSubResourcePropertiesProvider.DataSources
                                                     .Select(d => dataSourceReferenceFactory.CreateDataSourceProxy(
                                                         new DataSourceReferenceState(GetDomainId(d), d.Id, d.Name.DefaultCultureValue)))
                                                     .ToList();
        }

        /// <summary>
        /// Unlike the other builders, each process script proxy is also given the pipeline
        /// reference factory.
        /// </summary>
        private static List<IMutableProcessScriptReference> GetAllProcessScriptProperties(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory)
        {
            return modelSubResourcePropertiesProvider.ProcessScripts
                                                     .Select(p =>
                                                     {
                                                         return processScriptReferenceFactory.CreateProcessScriptProxy(
                                                             new MutableProcessScriptReferenceState(GetDomainId(p), p.Id, p.Name.DefaultCultureValue),
                                                             pipelineReferenceFactory);
                                                     })
                                                     .ToList();
        }

        /// <summary>
        /// The extended properties value must be modeller resource properties; any other type makes
        /// the cast throw InvalidCastException, which surfaces when the lazy list is first built.
        /// </summary>
        private static DomainObjectId GetDomainId(ResourceProperties resourceProperties)
        {
            var p = (IModellerResourceProperties)resourceProperties.ExtendedProperties.Value;
            return new DomainObjectId(p.DomainId);
        }

        /// <summary>
        /// Common pipeline definitions are keyed only by resource id and default culture name,
        /// without a domain id.
        /// </summary>
        private static IReadOnlyList<ICommonPipelineDefinitionReference> GetAllCommonPipelineDefinitions(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            ICommonPipelineDefinitionReferenceFactory commonPipelineDefinitionReferenceFactory)
        {
            return modelSubResourcePropertiesProvider.CommonPipelineDefinitions
                                                     .Select(p => commonPipelineDefinitionReferenceFactory.CreateCommonPipelineDefinitionReference(
                                                                 p.Id,
                                                                 p.Name.DefaultCultureValue))
                                                     .ToList();
        }
    }
}
