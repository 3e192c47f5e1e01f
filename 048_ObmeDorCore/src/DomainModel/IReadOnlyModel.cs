/*
 * Read-only view of a model. It covers identity and naming, time zone and culture, warehouse,
 * OData and Tableau options, the storage engine and semantic layer, and lists of data sources,
 * pipelines, process configurations, scripts and common pipeline definitions. IModel extends it
 * and adds setters and mutators for many of these.
 */
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;
using ObmeDor.Core.Tableau;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel
{
    public interface IReadOnlyModel : IReadOnlyDatabaseOwner, IHasDomainId, IParameterProvider, IUserParameterProvider, IOptimizeForWarehouseReportingProvider
    {
        /// <summary>
        /// Name and Description have setters even on this read-only view, so any holder of
        /// IReadOnlyModel can change them.
        /// </summary>
        IModelName Name { get; set; }
        LocalizableString Description { get; set; }
        BclTimeZoneId TimeZoneId { get; }
        string DefaultCultureName { get; }
        ForceWarehouseOnly ForceWarehouseOnly { get; }
        bool CountTotalWarehouseSpaceByAllocatedSpace { get; }
        DeployCalculations DeployCalculations { get; }
        EnableOData ODataEnabled { get; }
        /// <summary>
        /// These lists are IReadOnlyList, so nothing can be added through this interface; IModel's
        /// Add methods are the mutation path.
        /// </summary>
        IReadOnlyList<IConfiguredDataSource> DataSources { get; }
        IReadOnlyList<IPipeline> AllPipelines { get; }
        IReadOnlyList<ProcessConfiguration> ProcessConfigurations { get; }
        IReadOnlyList<IMutableProcessScript> ProcessScripts { get; }
        IReadOnlyList<IStructureScript> StructureScripts { get; }
        IReadOnlyList<IDataScript> DataScripts { get; }
        IReadOnlyList<ICommonPipelineDefinition> CommonPipelineDefinitions { get; }
        ModelProcessOptions ModelProcessOptions { get; }
        ModelProfileOptions ProfileOptions { get; }
        ODataUserCredentials ODataUserCredentials { get; }
        TableauOptions TableauOptions { get; }
        TableauReaderCredentials TableauReaderCredentials { get; }
        /// <summary>
        /// The same StorageEngine type is exposed by ICubeProcessorFactory.
        /// </summary>
        StorageEngine StorageEngine { get; }
        SemanticLayerType SemanticLayerType { get; }
        int SourceDimensionsVersion { get; }
        MeasuresHaveNamePriorityInTabular MeasuresHaveNamePriorityInTabular { get; }
    }
}
