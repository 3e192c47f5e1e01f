/*
 * Holds the long-lived services it receives by injection and hands them to each new
 * TabularCubeProcessor, together with the arguments of the current run. The only object built per
 * call is a TabularServerConnectionProvider, made from that call's cube connection info and the
 * stored connection factory and security configuration. The model is fixed when the factory is
 * built, so every processor from one factory works on the same model.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.PowerBI;
using GarmeFen.Core.Security;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular.ModelGeneration;
using ObmeDor.Ssas.Tabular.TabularModelUpdaters;
using Pelvazo.Time;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Joins a run's pipelines, security and connections with the long-lived services into a TabularCubeProcessor.
    /// A new instance per resolution, so the model is the one of the current scope.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ITabularCubeProcessorFactory) })]
    public class TabularCubeProcessorFactory : ITabularCubeProcessorFactory
    {
        // Shared by every processor this instance creates. The pipelines and security still come
        // from each call.
        private readonly IReadOnlyModel _model;
        private readonly IAnnotationRetriever _annotationRetriever;
        // Never used on its own here: every processor receives it inside its own connection
        // provider.
        private readonly ITabularServerConnectionFactory _connectionFactory;
        // Passed only to the connection provider.
        private readonly ISecurityConfiguration _securityConfiguration;
        private readonly IWarehouseCreatedTimesRetriever _warehouseCreatedTimesRetriever;
        private readonly ITabularAnnotator _tabularAnnotator;
        private readonly ITabularRoleUpdater _roleUpdater;
        private readonly ITabularDatabaseAnnotator _databaseAnnotator;
        private readonly ITabularCubePublishModelVersionRetriever _modelVersionRetriever;
        private readonly IPublishedModelVersionProvider _modelVersionProvider;
        // GenerateModel uses it to find each pipeline's warehouse table.
        private readonly IProcessTableIdGenerator _tableIdGenerator;
        private readonly ITabularHierarchyUpdater _hierarchyUpdater;
        private readonly ITabularRelationshipUpdater _relationshipUpdater;
        private readonly ITabularTableUpdater _tableUpdater;
        private readonly IClock _clock;
        private readonly IPowerBIApiService _powerBiApiService;
        // GenerateModel reads the calculation groups through it when they are deployed.
        private readonly IEmbeddedTextReader _embeddedTextReader;
        // A concrete single instance with no state of its own, so all processors can share it.
        private readonly TabularModelGenerator _modelGenerator;
        private readonly ITabularCalculationSource _calculationSource;

        public TabularCubeProcessorFactory(IReadOnlyModel model, IAnnotationRetriever annotationRetriever,
            ITabularServerConnectionFactory connectionFactory, ISecurityConfiguration securityConfiguration,
            IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever, ITabularAnnotator tabularAnnotator,
            ITabularRoleUpdater roleUpdater, ITabularDatabaseAnnotator databaseAnnotator,
            ITabularCubePublishModelVersionRetriever modelVersionRetriever, IPublishedModelVersionProvider modelVersionProvider,
            IProcessTableIdGenerator tableIdGenerator, ITabularHierarchyUpdater hierarchyUpdater,
            ITabularRelationshipUpdater relationshipUpdater, ITabularTableUpdater tableUpdater, IClock clock,
            IPowerBIApiService powerBiApiService, IEmbeddedTextReader embeddedTextReader, TabularModelGenerator modelGenerator,
            ITabularCalculationSource calculationSource)
        {
            _model = model;
            _annotationRetriever = annotationRetriever;
            _connectionFactory = connectionFactory;
            _securityConfiguration = securityConfiguration;
            _warehouseCreatedTimesRetriever = warehouseCreatedTimesRetriever;
            _tabularAnnotator = tabularAnnotator;
            _roleUpdater = roleUpdater;
            _databaseAnnotator = databaseAnnotator;
            _modelVersionRetriever = modelVersionRetriever;
            _modelVersionProvider = modelVersionProvider;
            _tableIdGenerator = tableIdGenerator;
            _hierarchyUpdater = hierarchyUpdater;
            _relationshipUpdater = relationshipUpdater;
            _tableUpdater = tableUpdater;
            _clock = clock;
            _powerBiApiService = powerBiApiService;
            _embeddedTextReader = embeddedTextReader;
            _modelGenerator = modelGenerator;
            _calculationSource = calculationSource;
        }

        // The argument order must follow TabularCubeProcessor's constructor. The compiler catches
        // a swap only between parameters of different types.
        public ICubeProcessor CreateProcessor(IReadOnlyList<IPipeline> pipelines, ModelSecurity security,
            IWarehouseConnectionInfo warehouseConnectionInfo, IAnalysisServicesServerConnectionInfo cubeConnectionInfo)
        {
            // Each processor gets its own connection provider, built from this call's cube
            // connection info.
            return new TabularCubeProcessor(_model, security, pipelines, warehouseConnectionInfo, _annotationRetriever,
                new TabularServerConnectionProvider(cubeConnectionInfo, _connectionFactory, _securityConfiguration),
                _warehouseCreatedTimesRetriever, _tabularAnnotator, _roleUpdater, _databaseAnnotator, _modelVersionRetriever,
                _modelVersionProvider, _tableIdGenerator, _hierarchyUpdater, _relationshipUpdater, _tableUpdater, _clock,
                _powerBiApiService, _embeddedTextReader, _modelGenerator, _calculationSource);
        }
    }
}
