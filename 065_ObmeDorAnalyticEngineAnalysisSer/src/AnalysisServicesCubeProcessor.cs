/*
 * Carries out one cube update against an Analysis Services server through AMO. The public entry
 * points differ only in what they run inside a connected server: Publish, Process or the backup
 * worker. DoServerWork opens the impersonation context and the connection, runs the work and then
 * disconnects. DoCubeUpdateWork adds the empty-server check, a session trace that is started and
 * awaited, and the success or failure message. Publish returns the database and the new and
 * existing XMLA strings, which Process needs in order to choose impacted processing, so the two
 * run in that order on one server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.AnalysisServices;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.Merging;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace;
using ObmeDor.AnalyticEngine.AnalysisServices.Upgraders;
using ObmeDor.Core;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;
using Pelvazo.Time;
using GarmeFen.Core;
using ILogger = Serilog.ILogger;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// The multidimensional cube processor of one publish or process run (made by
    /// AnalysisServicesCubeProcessorFactory): publishing sends the model's database XMLA, merged with the definition the
    /// server holds, and then its roles; processing sends the process batches of the pipelines processor (or of the
    /// model processor when the whole database is processed in full), online or offline; backup writes the database's
    /// backup file. Each run works on its own server connection, under the connection's impersonation, with a session
    /// trace reporting the server's progress.
    /// </summary>
    internal class AnalysisServicesCubeProcessor : ICubeProcessor
    {
        /// <summary>
        /// Gives the database name used to find, create and back up the database, and the
        /// AllPipelines list that the run's pipelines are counted against.
        /// </summary>
        private readonly IReadOnlyModel _model;
        private readonly IPublishedModelVersionProvider _modelVersionProvider;
        private readonly ModelSecurity _security;
        /// <summary>
        /// The pipelines of this run. When this list holds as many entries as the model's
        /// AllPipelines, a full refresh goes to the model processor instead.
        /// </summary>
        private readonly IReadOnlyList<IPipeline> _pipelines;
        private readonly IAmoServerConnectionProvider _connectionProvider;
        private readonly IAnalysisServicesServerConnectionInfo _cubeConnectionInfo;
        private readonly IAnalysisServicesXmlaMerger _xmlaMerger;
        private readonly IAnalysisServicesCubeBackupWorker _backupWorker;
        private readonly IXmlaExecutor _xmlaExecutor;
        private readonly IPublishXmlaProvider _publishXmlaProvider;
        private readonly AnalysisServicesSecurityUpdateXmlaProvider _securityXmlaProvider;
        private readonly ISessionTraceHandlerFactory _traceHandlerFactory;
        private readonly ICubeDatabaseCreator _databaseCreator;
        /// <summary>
        /// Builds process batches for this run's pipelines, either for the impacted objects only or
        /// for everything.
        /// </summary>
        private readonly IAnalysisServicesCubeProcessor _pipelinesCubeProcessor;
        /// <summary>
        /// Builds the full-process batches for the whole database, used only for a full refresh
        /// covering every pipeline.
        /// </summary>
        private readonly IAnalysisServicesModelCubeProcessor _modelCubeProcessor;
        private readonly ICubeVersionRetriever _cubeVersionRetriever;
        private readonly ICubePublishModelVersionRetriever _publishModelVersionRetriever;
        private readonly IAnalysisServicesCubeUpgrader _cubeUpgrader;
        private readonly IAnnotationRetriever _annotationRetriever;
        private readonly IAnalysisServicesProcessXmlaProvider _processXmlaProvider;
        private readonly ICubeLastProcessedTimestampRetriever _lastProcessedTimestampRetriever;
        private readonly IProductInformation _productInformation;
        private readonly IDatabaseAnnotator _annotator;
        private readonly IClock _clock;
        private readonly IPublishedStagingTablesRepository _publishedStagingTablesRepository;
        private readonly Pelvazo.Caching.ICacheProvider _cacheProvider;

        /// <summary>
        /// The constructor only stores its arguments and checks none of them for null, so a missing
        /// service shows up only when a method first uses it.
        /// </summary>
        public AnalysisServicesCubeProcessor(
            IReadOnlyModel model,
            IPublishedModelVersionProvider modelVersionProvider,
            ModelSecurity security,
            IReadOnlyList<IPipeline> pipelines,
            IAmoServerConnectionProvider connectionProvider,
            IAnalysisServicesServerConnectionInfo cubeConnectionInfo,
            IAnalysisServicesXmlaMerger xmlaMerger,
            IAnalysisServicesCubeBackupWorker backupWorker,
            IXmlaExecutor xmlaExecutor,
            IPublishXmlaProvider publishXmlaProvider,
            AnalysisServicesSecurityUpdateXmlaProvider securityXmlaProvider,
            ISessionTraceHandlerFactory traceHandlerFactory,
            ICubeDatabaseCreator databaseCreator,
            IAnalysisServicesCubeProcessor pipelinesCubeProcessor,
            IAnalysisServicesModelCubeProcessor modelCubeProcessor,
            ICubeVersionRetriever cubeVersionRetriever,
            ICubePublishModelVersionRetriever publishModelVersionRetriever,
            IAnalysisServicesCubeUpgrader cubeUpgrader,
            IAnnotationRetriever annotationRetriever,
            IAnalysisServicesProcessXmlaProvider processXmlaProvider,
            ICubeLastProcessedTimestampRetriever lastProcessedTimestampRetriever,
            IProductInformation productInformation,
            IDatabaseAnnotator annotator,
            IClock clock,
            IPublishedStagingTablesRepository publishedStagingTablesRepository,
            Pelvazo.Caching.ICacheProvider cacheProvider)
        {
            _model = model;
            _modelVersionProvider = modelVersionProvider;
            _security = security;
            _pipelines = pipelines;
            _connectionProvider = connectionProvider;
            _cubeConnectionInfo = cubeConnectionInfo;
            _xmlaMerger = xmlaMerger;
            _backupWorker = backupWorker;
            _xmlaExecutor = xmlaExecutor;
            _publishXmlaProvider = publishXmlaProvider;
            _securityXmlaProvider = securityXmlaProvider;
            _traceHandlerFactory = traceHandlerFactory;
            _databaseCreator = databaseCreator;
            _pipelinesCubeProcessor = pipelinesCubeProcessor;
            _modelCubeProcessor = modelCubeProcessor;
            _cubeVersionRetriever = cubeVersionRetriever;
            _publishModelVersionRetriever = publishModelVersionRetriever;
            _cubeUpgrader = cubeUpgrader;
            _annotationRetriever = annotationRetriever;
            _processXmlaProvider = processXmlaProvider;
            _lastProcessedTimestampRetriever = lastProcessedTimestampRetriever;
            _productInformation = productInformation;
            _annotator = annotator;
            _clock = clock;
            _publishedStagingTablesRepository = publishedStagingTablesRepository;
            _cacheProvider = cacheProvider;
        }

        /// <summary>
        /// Publish and Process share one connection, impersonation context and trace. Process
        /// receives both XMLA strings from Publish, and when neither is null it processes only the
        /// impacted objects.
        /// </summary>
        public void PublishAndProcessDatabase(CubeProcessOptions processOptions, ILogger logger, ICubeMessageLogger cubeLogger,
            CancellationToken cancellationToken)
        {
            DoCubeUpdateWork(EmptyCubeServerText(), (server, trace) =>
            {
                var (database, newXmla, existingXmla) = Publish(server, logger, cubeLogger, cancellationToken);
                Process(server, database, processOptions, newXmla, existingXmla, logger, cancellationToken);
            }, logger, cubeLogger, cancellationToken);
        }

        public void PublishDatabase(ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
        {
            // The trace argument goes unused, and the tuple that Publish returns is dropped.
            DoCubeUpdateWork(EmptyCubeServerText(), (server, trace) => Publish(server, logger, cubeLogger, cancellationToken),
                logger, cubeLogger, cancellationToken);
        }

        public void ProcessDatabase(CubeProcessOptions processOptions, ILogger logger, ICubeMessageLogger cubeLogger,
            CancellationToken cancellationToken)
        {
            // This entry point passes its own empty-server warning text, so a process run warns
            // differently from a publish run.
            DoCubeUpdateWork(AnalysisServicesText.EmptyCubeServerDuringProcess, (server, trace) =>
            {
                var database = PublishedDatabase(server);
                // A database this model never published, or one of an older model version, is published first.
                if (database == null || _publishModelVersionRetriever.IsCubeOutOfDate(database))
                {
                    var (published, newXmla, existingXmla) = Publish(server, logger, cubeLogger, cancellationToken);
                    Process(server, published, processOptions, newXmla, existingXmla, logger, cancellationToken);
                    return;
                }

                // Passing null for both XMLA strings makes Process skip the impacted path and
                // process in plain form.
                Process(server, database, processOptions, null, null, logger, cancellationToken);
            }, logger, cubeLogger, cancellationToken);
        }

        public void BackupDatabase(ILogger logger, ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
        {
            // Calls DoServerWork directly, so this path has no empty-server check, no session
            // trace and no success or failure message.
            DoServerWork(server =>
            {
                var database = PublishedDatabase(server);
                if (database == null)
                {
                    // When no database with the model's name exists, the backup is skipped without
                    // any message.
                    return;
                }

                // For example, a DatabaseName of Sales gives Sales.abf; no folder is added here.
                var backupFile = _model.DatabaseName + ".abf";
                logger.Information("Backing up cube database {Database} to {BackupFile}", database.Name, backupFile);
                cubeLogger.AddMessage(AnalysisServicesText.BackupCube, JobMessageType.Information);
                _backupWorker.BackupDatabase(database, backupFile);
            }, logger);
        }

        private string EmptyCubeServerText() => AnalysisServicesText.EmptyCubeServer;

        /// <summary>
        /// Creates the database where it is missing, then sends the model's database XMLA merged with the definition
        /// the server holds (upgraded from the cube's version first), then the roles.
        /// </summary>
        private (Database Database, string NewXmla, string ExistingXmla) Publish(Server server, ILogger logger,
            ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
        {
            // The creator must run first, because the lines below use the database that FindByName
            // returns without checking it for null.
            _databaseCreator.CreateDatabaseIfRequired(server, _model);
            var database = server.Databases.FindByName(_model.DatabaseName);

            // The server's current XMLA is upgraded from the cube's recorded version before it
            // becomes the existing side of the merge below.
            var existingXmla = _cubeUpgrader.UpgradeCube(_cubeVersionRetriever.RetrieveCubeVersion(database), database.GetXmla());

            logger.Debug("Preparing cube definition");
            cubeLogger.AddMessage(AnalysisServicesText.Publish_PrepareXmla, JobMessageType.Information);
            var lastProcessedTimestamps = _lastProcessedTimestampRetriever.RetrieveLastProcessedTimes(database, logger);
            // The last processed times read from the server go into the new definition, with
            // NothingUpdated as the updated set.
            var newXmla = _publishXmlaProvider.GetPublishXmla(_model, _security, ServerVersion(server), lastProcessedTimestamps,
                AccumulatedUpdatedTimestamps.NothingUpdated);

            // Only the merged XMLA is sent, as a single batch. The unmerged strings are still
            // returned, because Process compares them to find the impacted objects.
            _xmlaExecutor.ExecuteXmlaAsBatch(server, new[] { _xmlaMerger.Merge(newXmla, existingXmla) }, logger, cancellationToken);

            // Roles are built against the database found above and sent as a second batch only
            // when there is at least one command.
            var roles = _securityXmlaProvider.GetRolesXmlas(_model, database, _security, logger, cubeLogger);
            if (roles.XmlaCommands.Count > 0)
            {
                _xmlaExecutor.ExecuteXmlaAsBatch(server, roles.XmlaCommands, logger, cancellationToken);
            }

            _annotator.UpdatePelvazoAnnotationOnDataSource(database, _model);
            return (database, newXmla, existingXmla);
        }

        /// <summary>
        /// Processes the pipelines of this run. After a publish only what the new definition changed is processed in
        /// full (the impacted objects); a full load of the whole database goes through the model processor.
        /// </summary>
        private void Process(Server server, Database database, CubeProcessOptions processOptions, string newXmla,
            string existingXmla, ILogger logger, CancellationToken cancellationToken)
        {
            // Only the counts are compared. With 5 pipelines in the model, a run of 5 counts as
            // the whole model and a run of 4 does not.
            var wholeModel = _pipelines.Count == _model.AllPipelines.Count;
            var fullLoad = processOptions.ProcessDataLoadType == ObmeDor.Core.IncrementalLoad.ProcessDataLoadType.FullRefresh;
            var impacted = newXmla != null && existingXmla != null;
            var loadType = processOptions.ProcessDataLoadType;

            IReadOnlyList<XmlaCommandBatch> batches;
            // The branches are tried in this order: a full refresh of the whole model, then
            // impacted objects, then plain processing. For example, a full refresh of 4 of 5
            // pipelines after a publish takes the impacted branch, with FullRefresh as the load
            // type. Online processing gives one batch, wrapped in an array so the loop below
            // treats both modes alike.
            if (processOptions.ProcessCubeOffline)
            {
                batches = fullLoad && wholeModel ? _modelCubeProcessor.FullProcessOfflineXmla(database, logger, cancellationToken)
                    : impacted ? _pipelinesCubeProcessor.ProcessImpactedOfflineXmla(database, newXmla, existingXmla, loadType, logger, cancellationToken)
                    : _pipelinesCubeProcessor.ProcessOfflineXmla(database, loadType, logger, cancellationToken);
            }
            else
            {
                batches = new[]
                {
                    fullLoad && wholeModel ? _modelCubeProcessor.FullProcessOnlineXmla(database, logger, cancellationToken)
                    : impacted ? _pipelinesCubeProcessor.ProcessImpactedOnlineXmla(database, newXmla, existingXmla, loadType, logger, cancellationToken)
                    : _pipelinesCubeProcessor.ProcessOnlineXmla(database, loadType, logger, cancellationToken)
                };
            }

            // Batches with no commands are skipped, along with their log messages. The rest run in
            // list order, each sent separately after its messages are logged.
            foreach (var batch in batches.Where(b => b.XmlaCommands.Count > 0))
            {
                foreach (var message in batch.LogMessages)
                {
                    logger.Information("{Message}", message);
                }

                _xmlaExecutor.ExecuteXmlaAsBatch(server, batch.XmlaCommands, logger, cancellationToken);
            }

            // Stamped after every batch has run, even when all batches were empty. An exception
            // from any batch skips the stamp.
            _annotator.SetLastProcessedTime(database, _clock.UtcNow);
        }

        private Database PublishedDatabase(Server server) => server.Databases.FindByName(_model.DatabaseName);

        private static Version ServerVersion(Server server) =>
            Version.TryParse(server.Version, out var version) ? version : new Version(0, 0);

        /// <summary>
        /// Runs the work with a session trace reporting the server's progress; a server name that is empty makes the
        /// run a warning and no work.
        /// </summary>
        private void DoCubeUpdateWork(string emptyServerText, Action<Server, ISessionTraceHandler> action, ILogger logger,
            ICubeMessageLogger cubeLogger, CancellationToken cancellationToken)
        {
            // Only the configured server name is checked, before any connection is made. A run
            // with no server name ends after the warning and raises nothing.
            if (string.IsNullOrEmpty(_cubeConnectionInfo.Server))
            {
                cubeLogger.AddMessage(emptyServerText, JobMessageType.Warning);
                return;
            }

            DoServerWork(server =>
            {
                // The trace is keyed to this connection's session ID, so it has to be created
                // inside the connection.
                var trace = _traceHandlerFactory.CreateForCubeProcess(new AnalysisServicesSessionInfo(server.SessionID), logger, cubeLogger);
                trace.Start();
                try
                {
                    action(server, trace);
                    cubeLogger.AddMessage(AnalysisServicesText.CubeUpdateSucceeded, JobMessageType.Information);
                }
                catch (Exception)
                {
                    cubeLogger.AddMessage(AnalysisServicesText.CubeUpdateFailed, JobMessageType.Error);
                    throw;
                }
                finally
                {
                    // Waiting in finally lets the trace finish on both success and failure, before
                    // DoServerWork disconnects the server.
                    trace.WaitForTraceToComplete();
                }
            }, logger);
        }

        private void DoServerWork(Action<Server> action, ILogger logger)
        {
            // The impersonation context wraps the whole connection, so connecting, the work and
            // the disconnect all run under it, and it is released last.
            using (_connectionProvider.CreateImpersonationContext())
            {
                logger.Debug("Connecting to Analysis Services server {Server}", _cubeConnectionInfo.Server);
                using (var server = _connectionProvider.CreateAmoServerConnection())
                {
                    try
                    {
                        action(server);
                    }
                    finally
                    {
                        // Runs even when the work throws, and before the using block disposes the
                        // server.
                        server.Disconnect(true);
                    }
                }
            }
        }
    }
}
