/*
 * Builds a fresh cube processor for each request by combining services injected once into the
 * factory with the per-call pipelines, model security, warehouse and cube connection info and cube
 * configuration. CreateProcessor first makes the helper objects that depend on those arguments: a
 * session trace handler factory, two data source XMLA providers, a pipelines processor and a model
 * processor. It then passes them, together with a connection provider, a publish XMLA provider, a
 * security update XMLA provider and a new staging tables repository, into one
 * AnalysisServicesCubeProcessor. Nothing derived from the arguments is stored on the factory, so
 * calls with different connections do not share state through it.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.Merging;
using ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace;
using ObmeDor.AnalyticEngine.AnalysisServices.Upgraders;
using ObmeDor.Ssas.Common;
using Pelvazo.Time;
using GarmeFen.Core;
using Pelvazo.Caching;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class AnalysisServicesCubeProcessorFactory : IAnalysisServicesCubeProcessorFactory
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator m_cubeIdentifierGenerator;
        private readonly IAmoServerConnectionFactory m_amoConnectionFactory;
        private readonly IAmoServerImpersonator m_amoServerImpersonator;
        private readonly IDataSourceViewGenerator m_dataSourceViewGenerator;
        private readonly IDataSourceViewXsTableElementGenerator m_xsTableElementGenerator;
        private readonly IFinalSchemaProvider m_finalSchemaProvider;
        private readonly IDatabaseAnnotator m_annotator;
        private readonly IClock m_clock;
        /// <summary>
        /// Asked for a new repository on every CreateProcessor call, each time given the same
        /// shared command executor.
        /// </summary>
        private readonly IPublishedStagingTablesRepositoryFactory m_publishedStagingTablesRepositoryFactory;
        private readonly IAnalysisServicesXmlaMerger m_xmlaMerger;
        private readonly IXmlaExecutor m_xmlaExecutor;
        /// <summary>
        /// Handed to the pipelines processor, the model processor and the top-level processor, so
        /// all three use the same process XMLA provider.
        /// </summary>
        private readonly IAnalysisServicesProcessXmlaProvider m_processXmlaProvider;
        private readonly IDataSourceViewXmlaProvider m_dsvXmlaProvider;
        /// <summary>
        /// Passed to four consumers: both sub-processors, the security update provider and the
        /// top-level processor.
        /// </summary>
        private readonly ICubeLastProcessedTimestampRetriever m_cubeLastProcessedTimestampRetriever;
        private readonly AnalysisServicesCubeImpactHelper m_cubeImpactHelper;
        private readonly IAnnotationRetriever m_annotationRetriever;
        private readonly ICubeVersionRetriever m_cubeVersionRetriever;
        private readonly ICubePublishModelVersionRetriever m_cubePublishModelVersionRetriever;
        private readonly IAnalysisServicesCubeUpgrader m_cubeUpgrader;
        private readonly ICubeDatabaseCreator m_cubeDatabaseCreator;
        private readonly IAnalysisServicesCubeBackupWorker m_cubeBackupWorker;
        private readonly ICubeObjectProcessTypeJudge m_processTypeJudge;
        private readonly IWarehouseCreatedTimesRetriever m_warehouseCreatedTimesRetriever;
        /// <summary>
        /// The single model shared by every processor this factory creates, whereas the security
        /// passed with it comes from each CreateProcessor call.
        /// </summary>
        private readonly IReadOnlyModel m_model;
        /// <summary>
        /// Passed to both sub-processors, the top-level processor and each publish XMLA provider.
        /// </summary>
        private readonly IPublishedModelVersionProvider m_modelVersionProvider;
        private readonly IRoleXmlaProvider m_roleXmlaProvider;
        private readonly ICubeDimensionsProvider m_cubeDimensionsProvider;
        private readonly CubeObjectFriendlyNameProviderFactory m_cubeObjectFriendlyNameProviderFactory;
        /// <summary>
        /// Used both by the data source XMLA provider and by the publish XMLA provider made on each
        /// call.
        /// </summary>
        private readonly IAlterGeneratorBuilder m_alterGeneratorBuilder;
        private readonly DsvCalculationsProvider m_dsvCalculationsProvider;
        private readonly IWarehouseCommandExecutor m_commandExecutor;
        private readonly IHistoryStepProvider m_historyStepProvider;
        private readonly ICacheProvider m_cacheProvider;
        private readonly IProcessTableIdGenerator m_tableIdGenerator;
        private readonly ChangeTrackingCompensatingView m_changeTrackingCompensatingView;
        private readonly IProductInformation m_productInformation;

        /// <summary>
        /// Only stores the injected services; it does no null checks and creates nothing, so all
        /// per-request objects come from CreateProcessor.
        /// </summary>
        public AnalysisServicesCubeProcessorFactory(
            IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator,
            IAmoServerConnectionFactory amoConnectionFactory,
            IAmoServerImpersonator amoServerImpersonator,
            IDataSourceViewGenerator dataSourceViewGenerator,
            IDataSourceViewXsTableElementGenerator xsTableElementGenerator,
            IFinalSchemaProvider finalSchemaProvider,
            IDatabaseAnnotator annotator,
            IClock clock,
            IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory,
            IAnalysisServicesXmlaMerger xmlaMerger,
            IXmlaExecutor xmlaExecutor,
            IAnalysisServicesProcessXmlaProvider processXmlaProvider,
            IDataSourceViewXmlaProvider dsvXmlaProvider,
            ICubeLastProcessedTimestampRetriever cubeLastProcessedTimestampRetriever,
            AnalysisServicesCubeImpactHelper cubeImpactHelper,
            IAnnotationRetriever annotationRetriever,
            ICubeVersionRetriever cubeVersionRetriever,
            ICubePublishModelVersionRetriever cubePublishModelVersionRetriever,
            IAnalysisServicesCubeUpgrader cubeUpgrader,
            ICubeDatabaseCreator cubeDatabaseCreator,
            IAnalysisServicesCubeBackupWorker cubeBackupWorker,
            ICubeObjectProcessTypeJudge processTypeJudge,
            IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever,
            IReadOnlyModel model,
            IPublishedModelVersionProvider modelVersionProvider,
            IRoleXmlaProvider roleXmlaProvider,
            ICubeDimensionsProvider cubeDimensionsProvider,
            CubeObjectFriendlyNameProviderFactory cubeObjectFriendlyNameProviderFactory,
            IAlterGeneratorBuilder alterGeneratorBuilder,
            DsvCalculationsProvider dsvCalculationsProvider,
            IWarehouseCommandExecutor commandExecutor,
            IHistoryStepProvider historyStepProvider,
            Pelvazo.Caching.ICacheProvider cacheProvider,
            IProcessTableIdGenerator tableIdGenerator,
            ChangeTrackingCompensatingView changeTrackingCompensatingView,
            IProductInformation productInformation)
        {
            m_cubeIdentifierGenerator = cubeIdentifiersGenerator;
            m_amoConnectionFactory = amoConnectionFactory;
            m_amoServerImpersonator = amoServerImpersonator;
            m_dataSourceViewGenerator = dataSourceViewGenerator;
            m_xsTableElementGenerator = xsTableElementGenerator;
            m_finalSchemaProvider = finalSchemaProvider;
            m_annotator = annotator;
            m_clock = clock;
            m_publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
            m_xmlaMerger = xmlaMerger;
            m_xmlaExecutor = xmlaExecutor;
            m_processXmlaProvider = processXmlaProvider;
            m_dsvXmlaProvider = dsvXmlaProvider;
            m_cubeLastProcessedTimestampRetriever = cubeLastProcessedTimestampRetriever;
            m_cubeImpactHelper = cubeImpactHelper;
            m_annotationRetriever = annotationRetriever;
            m_cubeVersionRetriever = cubeVersionRetriever;
            m_cubePublishModelVersionRetriever = cubePublishModelVersionRetriever;
            m_cubeUpgrader = cubeUpgrader;
            m_cubeDatabaseCreator = cubeDatabaseCreator;
            m_cubeBackupWorker = cubeBackupWorker;
            m_processTypeJudge = processTypeJudge;
            m_warehouseCreatedTimesRetriever = warehouseCreatedTimesRetriever;
            m_model = model;
            m_modelVersionProvider = modelVersionProvider;
            m_roleXmlaProvider = roleXmlaProvider;
            m_cubeDimensionsProvider = cubeDimensionsProvider;
            m_cubeObjectFriendlyNameProviderFactory = cubeObjectFriendlyNameProviderFactory;
            m_alterGeneratorBuilder = alterGeneratorBuilder;
            m_dsvCalculationsProvider = dsvCalculationsProvider;
            m_commandExecutor = commandExecutor;
            m_historyStepProvider = historyStepProvider;
            m_cacheProvider = cacheProvider;
            m_tableIdGenerator = tableIdGenerator;
            m_changeTrackingCompensatingView = changeTrackingCompensatingView;
            m_productInformation = productInformation;
        }

        /// <summary>
        /// Each call builds a new object graph; the returned processor holds references to the
        /// shared services plus objects made only for this call.
        /// </summary>
        public ICubeProcessor CreateProcessor(
            IReadOnlyList<IPipeline> pipelines,
            ModelSecurity security,
            IWarehouseConnectionInfo warehouseConnectionInfo,
            IAnalysisServicesServerConnectionInfo cubeConnectionInfo,
            ICubeConfiguration cubeConfiguration)
        {
            // The trace handler factory captures both connection infos and the cube configuration,
            // so session traces follow the cube server given in this call.
            var traceHandlerFactory = new SessionTraceHandlerFactory(
               cubeConnectionInfo,
               warehouseConnectionInfo,
               cubeConfiguration,
               m_cubeObjectFriendlyNameProviderFactory,
               m_amoConnectionFactory);

            // This one instance backs pipelineCubeUpdater and is also reused by the security
            // update provider built below, so data source XMLA comes from the same generator on
            // both paths.
            var dataSourceUpdateXmlaProvider = new AnalysisServicesDataSourceXmlaProvider(m_alterGeneratorBuilder);
            // Binds warehouseConnectionInfo once, so its users pass only the database id, model,
            // version provider, security and timestamps.
            var pipelineCubeUpdater = new AnalysisServicesDataSourceUpdateXmlaProvider(dataSourceUpdateXmlaProvider, warehouseConnectionInfo);

            // The pipelines processor gets the pipelines and the data source view services (DSV
            // XMLA, table element and view generators, calculations, history steps, table ids,
            // change tracking view). It also gets the warehouse connection info and MaxParallel
            // from the configuration.
            var pipelinesCubeProcessor = new AnalysisServicesPipelinesCubeProcessor(m_model,
                                                                                    m_modelVersionProvider,
                                                                                    security,
                                                                                    pipelines,
                                                                                    m_processXmlaProvider,
                                                                                    pipelineCubeUpdater,
                                                                                    m_dsvXmlaProvider,
                                                                                    m_xsTableElementGenerator,
                                                                                    m_dataSourceViewGenerator,
                                                                                    m_warehouseCreatedTimesRetriever,
                                                                                    m_cubeIdentifierGenerator,
                                                                                    m_processTypeJudge,
                                                                                    m_cubeLastProcessedTimestampRetriever,
                                                                                    m_finalSchemaProvider,
                                                                                    m_cubeImpactHelper,
                                                                                    cubeConfiguration.MaxParallel,
                                                                                    m_dsvCalculationsProvider,
                                                                                    m_historyStepProvider,
                                                                                    m_tableIdGenerator,
                                                                                    m_changeTrackingCompensatingView,
                                                                                    warehouseConnectionInfo);

            // The model processor gets a narrower set than the pipelines processor: no pipelines
            // and no data source view services. It shares the same pipelineCubeUpdater, identifier
            // generator, timestamp retriever and MaxParallel value.
            var modelCubeProcessor = new AnalysisServicesModelCubeProcessor(m_model,
                                                                            m_modelVersionProvider,
                                                                            security,
                                                                            m_processXmlaProvider,
                                                                            pipelineCubeUpdater,
                                                                            m_warehouseCreatedTimesRetriever,
                                                                            m_cubeIdentifierGenerator,
                                                                            m_cubeLastProcessedTimestampRetriever,
                                                                            cubeConfiguration.MaxParallel);

            // The arguments are positional. Both sub-processors built above go in here together
            // with the shared services, so the top-level processor is the only object the caller
            // receives.
            return new AnalysisServicesCubeProcessor(m_model,
                                                     m_modelVersionProvider,
                                                     security,
                                                     pipelines,
                                                     new AmoServerConnectionProvider(cubeConnectionInfo, m_amoConnectionFactory, m_amoServerImpersonator),
                                                     cubeConnectionInfo,
                                                     m_xmlaMerger,
                                                     m_cubeBackupWorker,
                                                     m_xmlaExecutor,
                                                     new AnalysisServicesPublishXmlaProvider(warehouseConnectionInfo, m_modelVersionProvider, cubeConfiguration, m_alterGeneratorBuilder),
                                                     new AnalysisServicesSecurityUpdateXmlaProvider(m_roleXmlaProvider, dataSourceUpdateXmlaProvider, warehouseConnectionInfo, m_cubeLastProcessedTimestampRetriever, m_cubeDimensionsProvider),
                                                     traceHandlerFactory,
                                                     m_cubeDatabaseCreator,
                                                     pipelinesCubeProcessor,
                                                     modelCubeProcessor,
                                                     m_cubeVersionRetriever,
                                                     m_cubePublishModelVersionRetriever,
                                                     m_cubeUpgrader,
                                                     m_annotationRetriever,
                                                     m_processXmlaProvider,
                                                     m_cubeLastProcessedTimestampRetriever,
                                                     m_productInformation,
                                                     m_annotator,
                                                     m_clock,
                                                     m_publishedStagingTablesRepositoryFactory.Create(m_commandExecutor),
                                                     m_cacheProvider);
        }
    }
}
