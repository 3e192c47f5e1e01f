/*
 * Mutable model contract. It extends the read-only model and parameter interfaces, and redeclares
 * several read-only properties with new to add setters. It adds mutators for data sources,
 * pipelines, process configurations and the three script kinds, plus RegenerateId.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel
{
    public interface IModel : IReadOnlyModel, IReadOnlyDatabaseOwner, IHasDomainId, IParameterProvider, IUserParameterProvider, IOptimizeForWarehouseReportingProvider, IMutableParameterProvider
    {
        /// <summary>
        /// The new keyword hides IReadOnlyModel's getter-only TimeZoneId. One public get/set
        /// property of this type on an implementing class satisfies both declarations; the same
        /// holds for the other redeclared members.
        /// </summary>
        new BclTimeZoneId TimeZoneId { get; set; }
        new string DefaultCultureName { get; set; }
        new ForceWarehouseOnly ForceWarehouseOnly { get; set; }
        new Collation LastKnownCollation { get; set; }

        new ModelProcessOptions ModelProcessOptions { get; set; }
        new OptimizeForWarehouse OptimizeForWarehouseReporting { get; set; }

        new SemanticLayerType SemanticLayerType { get; set; }
        void AddDataSource(IConfiguredDataSource ds);
        void AddPipeline(IPipeline pipeline);

        void AddProcessConfiguration(ProcessConfiguration processConfiguration);
        /// <summary>
        /// Removal takes only the configuration's Guid, while adding takes the whole
        /// ProcessConfiguration.
        /// </summary>
        void DeleteProcessConfiguration(Guid processConfigurationId);

        void AddProcessScript(IMutableProcessScript processScript);
        void AddStructureScript(IStructureScript structureScript);
        void AddDataScript(IDataScript dataScript);

        void RegenerateId();
    }
}
