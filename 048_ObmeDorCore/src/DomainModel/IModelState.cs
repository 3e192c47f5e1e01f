/*
 * State form of the model: a settable record of name, description, time zone, culture, collation,
 * and warehouse, OData, Tableau and semantic-layer options. It adds a few mutators for process
 * configurations and user parameters. It does not extend IReadOnlyModel, so every member it needs
 * is declared here.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Tableau;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel
{

    public interface IModelState : IReadOnlyDatabaseOwner, IHasDomainId, IDomainState, IUserParameterProvider
    {
        IModelName Name { get; set; }
        LocalizableString Description { get; set; }
        BclTimeZoneId TimeZoneId { get; set; }
        string DefaultCultureName { get; set; }
        Collation LastKnownCollation { get; set; }
        ForceWarehouseOnly ForceWarehouseOnly { get; set; }
        DeployCalculations DeployCalculations { get; set; }
        OptimizeForWarehouse OptimizeForWarehouseReporting { get; set; }

        /// <summary>
        /// The new keyword hides a same-named member from a base interface. ProcessOptions gains a
        /// setter here, while ProfileOptions below stays getter-only.
        /// </summary>
        new ModelProcessOptions ProcessOptions { get; set; }
        new ModelProfileOptions ProfileOptions { get; }
        EnableOData EnableOData { get; set; }
        ODataUserCredentials ODataUserCredentials { get; set; }
        TableauOptions TableauOptions { get; set; }
        TableauReaderCredentials TableauReaderCredentials { get; set; }
        SemanticLayerType SemanticLayerType { get; set; }
        int SourceDimensionsVersion { get; set; }
        MeasuresHaveNamePriorityInTabular MeasuresHaveNamePriorityInTabular { get; set; }
        /// <summary>
        /// Settable as a whole list as well as through AddProcessConfiguration and
        /// DeleteProcessConfiguration below, so the two routes work on the same collection.
        /// </summary>
        new IReadOnlyList<ProcessConfiguration> ProcessConfigurations { get; set; }

        void AddProcessConfiguration(ProcessConfiguration processConfiguration);
        void DeleteProcessConfiguration(Guid processConfigurationId);
        void AddParameter(UserParameter userParameter);


        void RemoveParameter(Guid parameterId);
        /// <summary>
        /// No return value, and it is declared without saying which members it clears.
        /// </summary>
        void ClearSensitiveInfo();
        void RegenerateId();
    }
}
