/*
 * Publishes a modelling definition to an Analysis Services tabular database, which may be hosted
 * in Power BI, and then refreshes its data. Each public entry point passes a lambda to
 * DoCubeUpdateWork, which reports success or failure. That method calls DoServerWork, which opens
 * a server connection, runs the work on a background task that can be cancelled, and always tries
 * to disconnect afterwards. Publishing builds the data source, tables, relationships, calculated
 * tables, calculation groups, annotations and roles in a fixed order, saving between stages.
 * Processing chooses an offline, full-model or per-table refresh; per-table refreshes can be
 * incremental, based on warehouse created times compared with each partition's last refresh time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.PowerBI;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.Exceptions;
using ObmeDor.CubeClient;
using ObmeDor.Core;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular.DomainModels;
using ObmeDor.Ssas.Tabular.ModelGeneration;
using ObmeDor.Ssas.Tabular.TabularModelUpdaters;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Time;
using CollectionExtensions = Pelvazo.Collections.CollectionExtensions;
using ModelNameExtensions = ObmeDor.Core.DomainModel.ModelNameExtensions;
using TabularTableQueryGenerator = ObmeDor.Ssas.Common.TableQueryGenerator;
using TypedBool = Pelvazo.Primitives.TypedBool;
using CalculationGroupGenerator = ObmeDor.Ssas.Tabular.ModelGeneration.CalculationGroupGenerator;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Implements the cube operations for tabular databases. Every injected dependency is
    /// read-only, so one instance can serve publish, process and combined runs without changing
    /// state between them.
    /// </summary>
    public class TabularCubeProcessor : ICubeProcessor
    {
        /// <summary>
        /// Name under which the single provider data source is looked up, or created, in the model
        /// on every publish and process.
        /// </summary>
        const string DataSourceName = "Data Hub";
        /// <summary>
        /// Upper bound, in seconds, on each cleanup wait (session cancel, disconnect) so a stuck
        /// server call cannot hold the caller forever.
        /// </summary>
        const int SecondsTimeoutForServerCleanup = 15;

        readonly IReadOnlyModel modellerModel;
        readonly ModelSecurity security;
        /// <summary>
        /// Pipelines selected for this run; WholeCubeSelectedForProcess compares their count with
        /// all tabular pipelines of the model to decide whether a full model refresh is allowed.
        /// </summary>
        readonly IReadOnlyList<IPipeline> pipelines;
        readonly IWarehouseConnectionInfo warehouseConnectionInfo;
        readonly IAnnotationRetriever annotationRetriever;
        readonly ITabularServerConnectionProvider cubeServerConnectionProvider;
        readonly IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever;
        readonly ITabularAnnotator tabularAnnotator;
        readonly ITabularRoleUpdater tabularRoleUpdater;
        readonly ITabularDatabaseAnnotator databaseAnnotator;
        readonly ITabularCubePublishModelVersionRetriever modelVersionRetriever;
        readonly IPublishedModelVersionProvider modelVersionProvider;
        readonly IProcessTableIdGenerator tableIdGenerator;
        readonly ITabularHierarchyUpdater hierarchyUpdater;
        readonly ITabularRelationshipUpdater relationshipUpdater;
        readonly ITabularTableUpdater tableUpdater;
        readonly IClock clock;
        readonly IPowerBIApiService powerBiApiService;
        readonly IEmbeddedTextReader embeddedTextReader;
        readonly TabularModelGenerator tabularModelGenerator;
        readonly ITabularCalculationSource calculationSource;

        public TabularCubeProcessor(
            IReadOnlyModel modellerModel,
            ModelSecurity security,
            IReadOnlyList<IPipeline> pipelines,
            IWarehouseConnectionInfo warehouseConnectionInfo,
            IAnnotationRetriever annotationRetriever,
            ITabularServerConnectionProvider cubeServerConnectionProvider,
            IWarehouseCreatedTimesRetriever warehouseCreatedTimesRetriever,
            ITabularAnnotator tabularAnnotator,
            ITabularRoleUpdater tabularRoleUpdater,
            ITabularDatabaseAnnotator databaseAnnotator,
            ITabularCubePublishModelVersionRetriever modelVersionRetriever,
            IPublishedModelVersionProvider modelVersionProvider,
            IProcessTableIdGenerator tableIdGenerator,
            ITabularHierarchyUpdater hierarchyUpdater,
            ITabularRelationshipUpdater relationshipUpdater,
            ITabularTableUpdater tableUpdater,
            IClock clock,
            IPowerBIApiService powerBiApiService,
            IEmbeddedTextReader embeddedTextReader,
            TabularModelGenerator tabularModelGenerator,
            ITabularCalculationSource calculationSource)
        {
            this.modellerModel = modellerModel;
            this.security = security;
            this.pipelines = pipelines;
            this.warehouseConnectionInfo = warehouseConnectionInfo;
            this.annotationRetriever = annotationRetriever;
            this.cubeServerConnectionProvider = cubeServerConnectionProvider;
            this.warehouseCreatedTimesRetriever = warehouseCreatedTimesRetriever;
            this.tabularAnnotator = tabularAnnotator;
            this.tabularRoleUpdater = tabularRoleUpdater;
            this.databaseAnnotator = databaseAnnotator;
            this.modelVersionRetriever = modelVersionRetriever;
            this.modelVersionProvider = modelVersionProvider;
            this.tableIdGenerator = tableIdGenerator;
            this.hierarchyUpdater = hierarchyUpdater;
            this.relationshipUpdater = relationshipUpdater;
            this.tableUpdater = tableUpdater;
            this.clock = clock;
            this.powerBiApiService = powerBiApiService;
            this.embeddedTextReader = embeddedTextReader;
            this.tabularModelGenerator = tabularModelGenerator;
            this.calculationSource = calculationSource;
        }

        /// <summary>
        /// Always republishes, whether or not the database exists or is out of date, then refreshes
        /// it and stamps the last processed time on the database.
        /// </summary>
        public void PublishAndProcessDatabase(
            CubeProcessOptions processOptions,
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger,
            CancellationToken cancellationToken)
        {
            DoCubeUpdateWork(
                server =>
                {
                    // Returns the existing database of the same name or a newly created one; the
                    // using block disposes it once publishing and processing are done.
                    using (var db = CreateOrUpdateDatabaseAndModel(server, logger))
                    {
                        DoPublishAndProcessDatabase(db, processOptions, logger, cubeLogger);
                        UpdateLastProcessedTime(db);
                    }
                },
                logger,
                cubeLogger,
                cancellationToken);
        }

        /// <summary>
        /// Publishes structure only: no refresh is requested and the last processed time is not
        /// updated.
        /// </summary>
        public void PublishDatabase(
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger,
            CancellationToken cancellationToken)
        {
            DoCubeUpdateWork(
                server =>
                {
                    using (var db = CreateOrUpdateDatabaseAndModel(server, logger))
                    {
                        DoPublishDatabase(db, logger, cubeLogger);
                    }
                },
                logger,
                cubeLogger,
                cancellationToken);
        }

        /// <summary>
        /// Unlike the other entry points, this does not always publish: DoProcessDatabase
        /// republishes only when the database is missing, was published by another model, or is
        /// reported out of date.
        /// </summary>
        public void ProcessDatabase(
            CubeProcessOptions processOptions,
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger,
            CancellationToken cancellationToken)
        {
            DoCubeUpdateWork(
                server =>
                {
                    DoProcessDatabase(server, processOptions, logger, cubeLogger);
                },
                logger,
                cubeLogger,
                cancellationToken);
        }

        /// <summary>
        /// Wraps the work so that success adds an information message and a CubePublishingException
        /// adds an error message before being rethrown. Any other exception type passes through
        /// without a job message.
        /// </summary>
        void DoCubeUpdateWork(
            Action<Microsoft.AnalysisServices.Tabular.Server> action,
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger,
            CancellationToken cancellationToken)
        {
            DoServerWork(
                server =>
                {
                    try
                    {
                        action(server);
                        logger.Debug("Tabular model update succeeded");
                        cubeLogger.AddMessage(ProcessTabularModelText.UpdateSucceeded, JobMessageType.Information);
                    }
                    catch (CubePublishingException)
                    {
                        logger.Debug("Tabular model update failed");
                        cubeLogger.AddMessage(ProcessTabularModelText.UpdateFailed, JobMessageType.Error);
                        throw;
                    }
                },
                logger,
                cancellationToken);
        }

        /// <summary>
        /// Connection lifetime wrapper. The action runs through Task.Run and the caller waits on it
        /// with the token. On cancellation, Wait throws OperationCanceledException even if the
        /// action is still running, so the server session is cancelled explicitly. Exceptions from
        /// the action itself reach the caller wrapped in an AggregateException by Task.Wait.
        /// </summary>
        void DoServerWork(
            Action<Microsoft.AnalysisServices.Tabular.Server> action,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            // Declared outside the try so that both the catch and the finally block can reach the
            // connection. It stays null if creating the connection throws.
            Microsoft.AnalysisServices.Tabular.Server server = null;
            try
            {
                logger.Debug("Connecting to tabular server");
                server = cubeServerConnectionProvider.CreateTabularServerConnection();
                // The token is given both to Task.Run, so a task that has not started is skipped,
                // and to Wait, so the caller stops waiting as soon as cancellation is requested.
                Task.Run(() => action(server), cancellationToken).Wait(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // Cancels the server-side session so that work still running there stops, waiting
                // at most the cleanup timeout before rethrowing the cancellation.
                RunCleanupWithTimeout(
                    () => CancelSession(server),
                    SecondsTimeoutForServerCleanup);
                throw;
            }
            finally
            {
                // Runs on success, failure and cancellation alike. The null check covers a
                // connection that was never created. Disconnect and Dispose are also bounded by
                // the timeout.
                RunCleanupWithTimeout(
                    () =>
                    {
                        if (server != null)
                        {
                            server.Disconnect(true);
                            server.Dispose();
                        }
                    },
                    SecondsTimeoutForServerCleanup);
            }
        }

        /// <summary>
        /// Runs the cleanup on a pool thread, routes its exceptions through the logging helper, and
        /// waits up to secondsTimeout seconds. If the cleanup is slower, the method returns anyway
        /// and the boolean returned by Wait is ignored.
        /// </summary>
        static void RunCleanupWithTimeout(Action action, int secondsTimeout)
        {
            TaskLoggingExtensions.HandleExceptionsWithLogHelper(Task.Run(action))
                .Wait(TimeSpan.FromSeconds(secondsTimeout));
        }

        /// <summary>
        /// Cancels the connection's own session by its SessionID, so only the work started through
        /// this connection is targeted.
        /// </summary>
        static void CancelSession(Microsoft.AnalysisServices.Tabular.Server server)
        {
            server.CancelSession(server.SessionID);
        }

        /// <summary>
        /// Structural publish, in a fixed order. The data source is written first with
        /// database.Update, so that the tables can refer to it. Tables, relationships and cleanup
        /// are saved before calculated-table details are added, because those details work on the
        /// saved model. The version and annotation are written before roles, and a final
        /// SaveChanges sends whatever the role updates changed.
        /// </summary>
        void DoPublishDatabase(Microsoft.AnalysisServices.Tabular.Database database, Serilog.ILogger logger, ICubeMessageLogger cubeLogger)
        {
            cubeLogger.AddMessage(ProcessTabularModelText.PublishingModel, JobMessageType.Information);
            logger.Debug("Updating tabular model");

            // Missing role members are invited only when app authentication is overridden, and
            // then only if row-level security is switched on or the database is not in Power BI
            // mode.
            if (cubeServerConnectionProvider.IsOverridingAppAuthentication())
            {
                if (ModellerCoreSwitch.TabularRowLevelSecurity.Enabled ||
                    database.CompatibilityMode != Microsoft.AnalysisServices.CompatibilityMode.PowerBI)
                {
                    tabularRoleUpdater.InviteMissingMembers(security.Roles.ToList(), logger);
                }
            }

            var dataSource = CreateOrUpdateDataSource(database.Model, logger);

            database.Update();

            // Generates the target table, relationship and calculation-group definitions from the
            // modelling model. The updaters below compare them with the live database.Model.
            var tabularModel = tabularModelGenerator.GenerateModel(modellerModel, tableIdGenerator, warehouseConnectionInfo, embeddedTextReader);

            tableUpdater.CreateOrUpdateModelTables(tabularModel.Tables, database.Model, dataSource, logger);

            relationshipUpdater.CreateOrUpdateModelRelationships(tabularModel.Relationships, database.Model, logger);

            // Receives only the calculated tables of the generated model, which
            // CleanCalculatedTables uses when cleaning calculated tables in the live model.
            tableUpdater.CleanCalculatedTables(CalculatedTables(tabularModel), database.Model, logger);

            tabularRoleUpdater.CleanRoles(database.Model, logger);

            // First save: sends tables, relationships and the cleanup of tables and roles to the
            // server before the calculated-table work.
            database.Model.SaveChanges();

            UpdateCalculatedTables(tabularModel, database, logger);

            UpdateCalculationGroups(tabularModel, database, logger);
            DeployUserCalculationGroups(database, logger);

            // Writes this model's Id into the model annotation that marks it as published by this
            // model.
            UpdateModelPublishedAnnotation(database.Model);
            database.Model.SaveChanges();

            // Records the published model version on the database; IsCubeOutOfDate reads it on
            // later process runs to decide whether to republish.
            UpdatePublishedModelVersion(database);

            // Roles are updated when row-level security is switched on, or when the database is
            // not in Power BI mode and Entra auth is used. Example: Power BI mode with the switch
            // off updates no roles and logs no warning, because the warning branch only matches
            // AnalysisServices mode.
            if (ModellerCoreSwitch.TabularRowLevelSecurity.Enabled ||
                (database.CompatibilityMode != Microsoft.AnalysisServices.CompatibilityMode.PowerBI && cubeServerConnectionProvider.IsUsingEntraAuth()))
            {
                CreateOrUpdateRoles(database.Model, logger);
            }
            else if (database.CompatibilityMode == Microsoft.AnalysisServices.CompatibilityMode.AnalysisServices)
            {
                logger.Warning(
                    "Tabular model {Model} is being used when app is not configured for Entra auth",
                    modellerModel.Name.Display);
            }

            database.Model.SaveChanges();
        }

        /// <summary>
        /// Runs after the first SaveChanges. Role-playing relationships are created first, then
        /// calculated-table columns, then hierarchies, all from the same list of calculated tables.
        /// </summary>
        void UpdateCalculatedTables(ModellerModel modellerTabularModel, Microsoft.AnalysisServices.Tabular.Database database, Serilog.ILogger logger)
        {
            relationshipUpdater.CreateOrUpdateRolePlayingRelationshipsFromModel(modellerTabularModel.Relationships, database.Model, logger);

            var calculatedTables = CalculatedTables(modellerTabularModel);
            tableUpdater.UpdateCalculatedTableColumns(calculatedTables, database.Model);
            hierarchyUpdater.CreateOrUpdateCalculatedTableHierarchies(calculatedTables, database.Model);
        }

        /// <summary>
        /// System calculation groups are deployed only when the feature switch is on and the
        /// database compatibility level is 1470 or above; otherwise the method does nothing.
        /// </summary>
        void UpdateCalculationGroups(ModellerModel modellerTabularModel, Microsoft.AnalysisServices.Tabular.Database database, Serilog.ILogger logger)
        {
            if (ModellerCoreSwitch.DeployCalculationGroups.Enabled)
            {
                if (database.CompatibilityLevel >= 1470)
                {
                    logger.Information("Deploying calculation groups to tabular model");
                    tableUpdater.CreateOrUpdateSystemCalculationGroups(modellerTabularModel.CalculationGroups, database.Model);
                }
            }
        }

        /// <summary>
        /// Same guards as UpdateCalculationGroups. If model calculations are disabled, or the
        /// source returns zero calculations, the user groups are replaced with an empty set,
        /// clearing them. If the generator returns null, no update call is made and the existing
        /// user groups are left as they are.
        /// </summary>
        void DeployUserCalculationGroups(Microsoft.AnalysisServices.Tabular.Database database, Serilog.ILogger logger)
        {
            if (!ModellerCoreSwitch.DeployCalculationGroups.Enabled ||
                database.CompatibilityLevel < 1470)
            {
                return;
            }

            if (!modellerModel.DeployCalculations)
            {
                logger.Information("Clearing user calculation groups from tabular model");
                tableUpdater.CreateOrUpdateUserCalculationGroups(Array.Empty<ModellerCalculationGroup>(), database.Model);
                return;
            }

            var calculatedMembers = calculationSource.GetCalculationsForModel();

            if (calculatedMembers.Count == 0)
            {
                tableUpdater.CreateOrUpdateUserCalculationGroups(Array.Empty<ModellerCalculationGroup>(), database.Model);
                return;
            }

            logger.Information("Deploying user calculation groups to tabular model");
            // Builds one calculation group from every calculated member, using database.Model as
            // input. It is passed on as a single-element collection expression.
            var calculationGroup = CalculationGroupGenerator.CreateFromCalculatedMembers(calculatedMembers, database.Model);
            if (calculationGroup is not null)
            {
                tableUpdater.CreateOrUpdateUserCalculationGroups([calculationGroup], database.Model);
            }
        }

        /// <summary>
        /// Keeps only the calculated-table variant: the first Match branch maps every other table
        /// kind to None, and Values drops the Nones. An empty list results when the model has no
        /// calculated tables.
        /// </summary>
        static List<ModellerCalculatedTable> CalculatedTables(ModellerModel modellerTabularModel)
        {
            return modellerTabularModel.Tables
                .Select(t => t.Match(
                    _ => Pelvazo.Collections.Maybe.None<ModellerCalculatedTable>(),
                    calc => calc))
                .Values()
                .ToList();
        }

        void UpdateModelPublishedAnnotation(Microsoft.AnalysisServices.Tabular.Model model)
        {
            tabularAnnotator.UpdatePelvazoPublishedAnnotation(model.Annotations, modellerModel.Id.ToString());
        }

        /// <summary>
        /// For an existing database published by this model, it republishes and refreshes if it is
        /// out of date, or only refreshes otherwise. A missing database, or one with a different
        /// publisher annotation, goes through CreateOrUpdateDatabaseAndModel and is always
        /// republished. Both paths stamp the processed time and log the estimated size.
        /// </summary>
        void DoProcessDatabase(
            Microsoft.AnalysisServices.Tabular.Server server,
            CubeProcessOptions processOptions,
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger)
        {
            CubeExistsAndWasPublishedByThisModel(server).Do(
                db =>
                {
                    // The found database is disposed when this branch ends, just as newDb is
                    // disposed by its own using block.
                    using (db)
                    {
                        // Database needs republish if there was a compatibility level change or major model changes
                        if (modelVersionRetriever.IsCubeOutOfDate(db))
                        {
                            DoPublishAndProcessDatabase(db, processOptions, logger, cubeLogger);
                        }
                        else // proceed to process
                        {
                            ProcessExistingDatabase(db, processOptions, logger, cubeLogger);
                        }

                        UpdateLastProcessedTime(db);
                        logger.Information("Model size after processing: {modelSize} bytes", db.EstimatedSize);
                    }
                },
                () =>
                {
                    // Model does not exist on server or is not published by this model, publish and process
                    using (var newDb = CreateOrUpdateDatabaseAndModel(server, logger))
                    {
                        DoPublishAndProcessDatabase(newDb, processOptions, logger, cubeLogger);
                        UpdateLastProcessedTime(newDb);
                        logger.Information("Model size after processing: {modelSize} bytes", newDb.EstimatedSize);
                    }
                });
        }

        /// <summary>
        /// Uses the injected clock so the stored time is UTC and can be controlled by the caller.
        /// </summary>
        void UpdateLastProcessedTime(Microsoft.AnalysisServices.Tabular.Database database)
        {
            databaseAnnotator.SetLastProcessedTime(database, clock.UtcNow);
        }

        void UpdatePublishedModelVersion(Microsoft.AnalysisServices.Tabular.Database database)
        {
            databaseAnnotator.SetPublishedModelVersion(database, modelVersionProvider.PublishedModelVersion);
        }

        /// <summary>
        /// The data source connection string and credentials are refreshed before every refresh so
        /// that the current connection info applies. Offline mode wins over everything else. A full
        /// model refresh is only used when full refresh is requested and every tabular pipeline of
        /// the model is in this run; otherwise tables are refreshed one by one.
        /// </summary>
        void ProcessExistingDatabase(
            Microsoft.AnalysisServices.Tabular.Database database,
            CubeProcessOptions processOptions,
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger)
        {
            cubeLogger.AddMessage(
                ProcessTabularModelText.RefreshingModel,
                JobMessageType.Information);

            var dataSource = CreateOrUpdateDataSource(database.Model, logger);

            try
            {
                if (processOptions.ProcessCubeOffline)
                {
                    DoOfflineProcess(database, logger);
                }
                else if (processOptions.ProcessDataLoadType == ProcessDataLoadType.FullRefresh &&
                         WholeCubeSelectedForProcess())
                {
                    DoFullProcessDatabase(database, logger);
                }
                else
                {
                    DoProcess(database, processOptions, logger, cubeLogger);
                }
            }
            catch (Microsoft.AnalysisServices.OperationException e)
            {
                // Power BI online doesn't store data source credentials in a web-enabled fashion until after the first imposed refresh
                if (e.Message.Contains("DMTS_DatasourceHasNoCredentialError"))
                {
                    HandlePowerBICredentialError(database, logger);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Always ends by throwing PowerBICredentialException. The server name is used as the Power
        /// BI workspace name. With an OAuth token id and a dataset found under database.ID, the
        /// exception carries the dataset name and a link to its settings page. Otherwise it carries
        /// the database name and an empty link.
        /// </summary>
        void HandlePowerBICredentialError(Microsoft.AnalysisServices.Tabular.Database database, Serilog.ILogger logger)
        {
            var workspaceName = database.Server.Name;
            var oauthTokenId = cubeServerConnectionProvider.GetOauthTokenId();
            if (oauthTokenId != null)
            {
                // The asynchronous API calls are run on the pool and blocked on with Result, so
                // this synchronous method waits for each lookup in turn.
                var workspace = Task.Run(async () => await powerBiApiService
                    .GetWorkspaceByNameAsync(oauthTokenId, workspaceName, CancellationToken.None)
                    .ConfigureAwait(false)).Result;

                var db = Task.Run(async () => await powerBiApiService
                    .GetDatasetAsync(oauthTokenId, workspace.Id, database.ID, CancellationToken.None)
                    .ConfigureAwait(false)).Result;

                if (db != null)
                {
                    logger.Information(
                        "Found Power BI dataset: {DatasetName} in workspace: {WorkspaceName}. WebUrl: {WebUrl}",
                        db.Name,
                        workspaceName,
                        db.WebUrl);

                    var webUri = $"https://app.powerbi.com/groups/{workspace.Id}/settings/datasets/{db.Id}";
                    throw new PowerBICredentialException(
                        "Data source credentials must be setup in Power BI online",
                        db.Name,
                        workspaceName,
                        webUri);
                }
            }

            throw new PowerBICredentialException(
                "Data source credentials must be setup in Power BI online",
                database.Name,
                workspaceName,
                string.Empty);
        }

        /// <summary>
        /// Requests a full refresh of every table, ignoring the process options. The tables are
        /// grouped by Batch(2), and an Update is sent after each group, so the server works through
        /// the model in several smaller requests. The empty lookup is never consulted, because
        /// FullRefresh always takes the plain full-refresh branch in RefreshTable.
        /// </summary>
        void DoOfflineProcess(Microsoft.AnalysisServices.Tabular.Database database, Serilog.ILogger logger)
        {
            logger.Information("Processing database offline");
            var emptyCreatedTimes = new TableWarehouseCreatedTimesLookup();
            foreach (var tables in database.Model.Tables.Batch(2))
            {
                foreach (var table in tables)
                {
                    RefreshTable(table, ProcessDataLoadType.FullRefresh, emptyCreatedTimes, logger);
                }

                database.Update(Microsoft.AnalysisServices.UpdateOptions.ExpandFull);
            }
        }

        /// <summary>
        /// Publishing must finish first, because processing reads the data source and partitions
        /// that the publish creates or updates.
        /// </summary>
        void DoPublishAndProcessDatabase(
            Microsoft.AnalysisServices.Tabular.Database database,
            CubeProcessOptions processOptions,
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger)
        {
            DoPublishDatabase(database, logger, cubeLogger);
            ProcessExistingDatabase(database, processOptions, logger, cubeLogger);
        }

        /// <summary>
        /// Compares counts only. Example: if the model has three tabular pipelines and this run was
        /// given three, the whole cube counts as selected; if it was given two, processing goes
        /// table by table.
        /// </summary>
        bool WholeCubeSelectedForProcess()
        {
            var modelPipelines = TabularModelGenerator.GetPipelinesForTabular(modellerModel);
            return pipelines.Count == modelPipelines.Count;
        }

        /// <summary>
        /// Refresh requests are queued on the tables, then one Update sends them. If the model
        /// still reports itself as unprocessed afterwards, a Calculate refresh of the model is
        /// requested and sent in a second Update.
        /// </summary>
        void DoProcess(
            Microsoft.AnalysisServices.Tabular.Database db,
            CubeProcessOptions processOptions,
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger)
        {
            SetTablesToRefresh(db.Model, processOptions, logger);

            db.Update(Microsoft.AnalysisServices.UpdateOptions.ExpandFull);

            if (!db.Model.IsProcessed())
            {
                DoProcessRecalculation(db, cubeLogger);
            }
        }

        static void DoProcessRecalculation(
            Microsoft.AnalysisServices.Tabular.Database db,
            ICubeMessageLogger cubeLogger)
        {
            cubeLogger.AddMessage(
                ProcessTabularModelText.RecalculatingModel,
                JobMessageType.Information);
            db.Model.RequestRefresh(Microsoft.AnalysisServices.Tabular.RefreshType.Calculate);
            db.Update(Microsoft.AnalysisServices.UpdateOptions.ExpandFull);
        }

        void SetTablesToRefresh(Microsoft.AnalysisServices.Tabular.Model model, CubeProcessOptions processOptions, Serilog.ILogger logger)
        {
            // Warehouse times are fetched once for all pipelines of this run, and the same lookup
            // is shared by every table's refresh decision.
            var warehouseCreatedTimes = RetrieveCreatedTimesFromWarehouse(pipelines, logger, CancellationToken.None);

            GetTablesToRefresh(model).ForEach(
                table => RefreshTable(
                    table,
                    processOptions.ProcessDataLoadType,
                    warehouseCreatedTimes,
                    logger));
        }

        /// <summary>
        /// Tables of the run's pipelines come first, looked up by their tabular name; pipelines
        /// without a matching table are skipped. LINQ Union then appends the remaining tables that
        /// still need a refresh and drops any table already listed, so each table is refreshed
        /// once.
        /// </summary>
        IEnumerable<Microsoft.AnalysisServices.Tabular.Table> GetTablesToRefresh(Microsoft.AnalysisServices.Tabular.Model model)
        {
            // Process the necessary target tables for each pipeline first
            var tabularTablesFromPipelines = pipelines.Select(p =>
                    model.Tables.FindOrNone(
                        PipelineTableExtensions.GetTabularTableName(p)))
                .Values();

            // Then process any other tables in the model that have not been processed
            var tablesNeedingRefresh = GetTablesNeedingRefresh(model);

            return tabularTablesFromPipelines.Union(tablesNeedingRefresh);
        }

        /// <summary>
        /// A table qualifies when at least one of its partitions is in any state other than Ready.
        /// </summary>
        static IEnumerable<Microsoft.AnalysisServices.Tabular.Table> GetTablesNeedingRefresh(
            Microsoft.AnalysisServices.Tabular.Model model)
        {
            return model.Tables
                .Where(
                    t => t.Partitions.Any(
                        p => p.State != Microsoft.AnalysisServices.Tabular.ObjectState.Ready));
        }

        /// <summary>
        /// The incremental path is taken only when three things hold: the table has a single query
        /// partition source, that partition carries the annotation marking it as created by this
        /// tool, and the requested type is not FullRefresh. Every other table gets a full refresh
        /// request on the whole table.
        /// </summary>
        void RefreshTable(
            Microsoft.AnalysisServices.Tabular.Table table,
            ProcessDataLoadType processType,
            TableWarehouseCreatedTimesLookup warehouseCreatedTimes,
            Serilog.ILogger logger)
        {
            logger.Information("Refreshing table: {Table}", table.Name);

            if (table.IsSingleQueryPartitionSource(out var originalQuery) &&
                tabularAnnotator.IsCreatedByPelvazo(originalQuery.Partition.Annotations) &&
                processType != ProcessDataLoadType.FullRefresh)
            {
                var isDelta = IsDeltaPipeline(table);
                RefreshQueryPartition(
                    originalQuery,
                    GetRefreshType(table, processType, originalQuery.Partition.RefreshedTime, warehouseCreatedTimes),
                    originalQuery.Partition.RefreshedTime,
                    isDelta);
            }
            else
            {
                table.RequestRefresh(Microsoft.AnalysisServices.Tabular.RefreshType.Full);
            }
        }

        /// <summary>
        /// True only when a pipeline of this run maps to the table name and tracks changes. Tables
        /// with no matching pipeline are treated as not delta.
        /// </summary>
        bool IsDeltaPipeline(Microsoft.AnalysisServices.Tabular.Table table)
        {
            return pipelines
                .FirstOrNone(p => p.GetTabularTableName() == table.Name)
                .Match(
                    p => p.MaterializationMode == PipelineMaterializationMode.TrackChanges,
                    false);
        }

        /// <summary>
        /// Uses the warehouse times stored for the table. Example: last refresh at 10:00 and the
        /// latest of the earliest created times at 09:30 with no full load gives Add; a full load
        /// at 10:15 gives Full instead. A table with no entry in the lookup always gets Full.
        /// </summary>
        static Microsoft.AnalysisServices.Tabular.RefreshType GetRefreshType(
            Microsoft.AnalysisServices.Tabular.Table table,
            ProcessDataLoadType processType,
            DateTime lastRefresh,
            TableWarehouseCreatedTimesLookup warehouseCreatedTimes)
        {
            if (processType == ProcessDataLoadType.FullRefresh)
            {
                return Microsoft.AnalysisServices.Tabular.RefreshType.Full;
            }

            return warehouseCreatedTimes.GetTableTime(table.Name).Match(
                t => HasWarehouseBeenUpdatedAfterLastRefresh(lastRefresh, t) ?
                    Microsoft.AnalysisServices.Tabular.RefreshType.Full :
                    Microsoft.AnalysisServices.Tabular.RefreshType.Add,
                Microsoft.AnalysisServices.Tabular.RefreshType.Full);
        }

        /// <summary>
        /// True when the latest of the earliest created times is after the last refresh, or when a
        /// most recent full load exists and is after it.
        /// </summary>
        static bool HasWarehouseBeenUpdatedAfterLastRefresh(DateTime lastRefresh, WarehouseCreatedTimestamps warehouseTableTimes)
        {
            return warehouseTableTimes.EarliestCreatedTimes.Max() > lastRefresh ||
                   (warehouseTableTimes.MostRecentFullLoad.HasValue &&
                    warehouseTableTimes.MostRecentFullLoad.Value > lastRefresh);
        }

        /// <summary>
        /// Keeps the partition's data source and swaps only the query. The override is passed with
        /// this refresh request, so the query stored on the partition itself is not reassigned.
        /// </summary>
        static void RefreshQueryPartition(
            Microsoft.AnalysisServices.Tabular.QueryPartitionSource originalQuery,
            Microsoft.AnalysisServices.Tabular.RefreshType refreshType,
            DateTime lastRefresh,
            bool isDelta)
        {
            var overrides = new Microsoft.AnalysisServices.Tabular.DataRefresh.OverrideCollection
            {
                Partitions =
                {
                    new Microsoft.AnalysisServices.Tabular.DataRefresh.PartitionOverride
                    {
                        OriginalObject = originalQuery.Partition,
                        Source = new Microsoft.AnalysisServices.Tabular.DataRefresh.QueryPartitionSourceOverride
                        {
                            DataSource = originalQuery.DataSource,
                            Query = GetRefreshQuery(originalQuery, refreshType, lastRefresh, isDelta)
                        }
                    }
                }
            };

            originalQuery.Partition.RequestRefresh(refreshType, new List<Microsoft.AnalysisServices.Tabular.DataRefresh.OverrideCollection> { overrides });
        }

        /// <summary>
        /// Full and other non-Add refreshes use the stored query as it is. For Add, a non-delta
        /// table is filtered by created time after lastRefresh. A delta table is filtered instead
        /// by the revision-start column named in the call.
        /// </summary>
        static string GetRefreshQuery(
            Microsoft.AnalysisServices.Tabular.QueryPartitionSource originalQuery,
            Microsoft.AnalysisServices.Tabular.RefreshType refreshType,
            DateTime lastRefresh,
            bool isDelta)
        {
            if (refreshType != Microsoft.AnalysisServices.Tabular.RefreshType.Add)
            {
                return originalQuery.Query;
            }

            if (!isDelta)
            {
                return TabularTableQueryGenerator.RestrictQueryByCreatedTime(originalQuery.Query, lastRefresh);
            }

            return TabularTableQueryGenerator.RestrictQueryByRevisionTime(originalQuery.Query, lastRefresh, "Pelvazo_RevisionStart");
        }

        /// <summary>
        /// The retriever returns data keyed by pipeline, and the keys are converted to tabular
        /// table names so that lookups can use table.Name. ToDictionary throws if two pipelines map
        /// to the same table name.
        /// </summary>
        TableWarehouseCreatedTimesLookup RetrieveCreatedTimesFromWarehouse(
            IReadOnlyList<IPipeline> pipelinesProcessed,
            Serilog.ILogger logger,
            CancellationToken cancellationToken)
        {
            logger.Debug("Retrieving warehouse timestamp values to determine which parts of the tabular model can be incrementally processed");

            // Keys are table names in Tabular model that pipeline materializes
            var dictionary = warehouseCreatedTimesRetriever
                .RetrieveCreatedTimes(pipelinesProcessed, logger, cancellationToken)
                .ToDictionary(p => PipelineTableExtensions.GetTabularTableName(p.Key), p => p.Value);

            return new TableWarehouseCreatedTimesLookup(dictionary);
        }

        /// <summary>
        /// One Full refresh request on the whole model, sent in a single Update.
        /// </summary>
        static void DoFullProcessDatabase(Microsoft.AnalysisServices.Tabular.Database database, Serilog.ILogger logger)
        {
            logger.Information("Performing full refresh");
            database.Model.RequestRefresh(Microsoft.AnalysisServices.Tabular.RefreshType.Full);
            database.Update(Microsoft.AnalysisServices.UpdateOptions.ExpandFull);
        }

        /// <summary>
        /// Adds only a warning job message; no server connection is opened and nothing is backed
        /// up.
        /// </summary>
        public void BackupDatabase(
            Serilog.ILogger logger,
            ICubeMessageLogger cubeLogger,
            CancellationToken cancellationToken)
        {
            cubeLogger.AddMessage(
                ProcessTabularModelText.UnsupportedBackup,
                JobMessageType.Warning);
        }

        /// <summary>
        /// Matching is by database name only; the published-by annotation is not checked here, so a
        /// database published by another model is reused and then republished by the callers.
        /// </summary>
        Microsoft.AnalysisServices.Tabular.Database CreateOrUpdateDatabaseAndModel(
            Microsoft.AnalysisServices.Tabular.Server server,
            Serilog.ILogger logger)
        {
            if (server.Databases.ContainsName(modellerModel.DatabaseName))
            {
                logger.Debug("Existing database found");
                return server.Databases.GetByName(modellerModel.DatabaseName);
            }

            return CreateDatabaseOnServer(server, logger);
        }

        void CreateOrUpdateRoles(Microsoft.AnalysisServices.Tabular.Model model, Serilog.ILogger logger)
        {
            tabularRoleUpdater.UpdateRoles(security.Roles.ToList(), model, logger);
        }

        /// <summary>
        /// Finds the database by name, then keeps it only when its published-by-model annotation
        /// equals this model's Id. A missing annotation is None, which does not equal Some, so the
        /// result is empty.
        /// </summary>
        Pelvazo.Collections.Maybe<Microsoft.AnalysisServices.Tabular.Database> CubeExistsAndWasPublishedByThisModel(Microsoft.AnalysisServices.Tabular.Server server)
        {
            return server.Databases.FindByName(modellerModel.DatabaseName).Maybe()
                .Where(db => annotationRetriever.GetAnnotationValue(db, "PelvazoPublishedByModel").Equals(modellerModel.Id.ToString().Maybe()));
        }

        /// <summary>
        /// Name and ID are both set to the configured database name, the compatibility level is
        /// taken from the server, and the model is attached before the database is added to the
        /// server's collection.
        /// </summary>
        Microsoft.AnalysisServices.Tabular.Database CreateDatabaseOnServer(
            Microsoft.AnalysisServices.Tabular.Server server,
            Serilog.ILogger logger)
        {
            logger.Debug("Creating database: " + modellerModel.DatabaseName);

            var tabularDatabase = new Microsoft.AnalysisServices.Tabular.Database
            {
                Name = modellerModel.DatabaseName,
                ID = modellerModel.DatabaseName,
                CompatibilityLevel = server.GetCompatibilityLevel(),
                StorageEngineUsed = Microsoft.AnalysisServices.StorageEngineUsed.TabularMetadata,
                Model = CreateModel()
            };

            server.Databases.Add(tabularDatabase);
            return tabularDatabase;
        }

        /// <summary>
        /// The created-by annotation records this model's Id when the model is first created; it is
        /// separate from the published-by annotation that CubeExistsAndWasPublishedByThisModel
        /// checks.
        /// </summary>
        Microsoft.AnalysisServices.Tabular.Model CreateModel()
        {
            return new Microsoft.AnalysisServices.Tabular.Model
            {
                Name = ModelNameExtensions.TabularCubeName(modellerModel.Name),
                Description = modellerModel.Description.Value,
                Annotations =
                {
                    new Microsoft.AnalysisServices.Tabular.Annotation
                    {
                        Name = "PelvazoCreatedByModel",
                        Value = modellerModel.Id.ToString()
                    }
                }
            };
        }

        /// <summary>
        /// Finds the named data source or creates a provider data source. An existing source of any
        /// other kind stops the publish with CubePublishingException, which DoCubeUpdateWork
        /// reports as a failed update.
        /// </summary>
        private Microsoft.AnalysisServices.Tabular.DataSource CreateOrUpdateDataSource(
            Microsoft.AnalysisServices.Tabular.Model model, Serilog.ILogger logger)
        {
            logger.Debug($"Updating datasource {DataSourceName}");

            if (model.DataSources.FindOrCreate(DataSourceName, CreateDataSource) is not Microsoft.AnalysisServices.Tabular.ProviderDataSource providerDataSource)
            {
                throw new CubePublishingException("Structured data sources not supported");
            }

            providerDataSource.Provider = warehouseConnectionInfo.AnalysisServicesManagedProvider;

            // Power BI mode gets the Power BI connection string and no impersonation settings.
            // Every other mode gets the tabular connection string plus credentials.
            if (model.Database.CompatibilityMode == Microsoft.AnalysisServices.CompatibilityMode.PowerBI)
            {
                providerDataSource.ConnectionString = warehouseConnectionInfo.PowerBIConnectionString;
            }
            else
            {
                providerDataSource.ConnectionString = warehouseConnectionInfo.TabularConnectionString;
                UpdateDataSourceCredentials(providerDataSource);
            }

            return providerDataSource;
        }

        static Microsoft.AnalysisServices.Tabular.DataSource CreateDataSource(string dataSourceName)
            => new Microsoft.AnalysisServices.Tabular.ProviderDataSource {Name = dataSourceName};

        /// <summary>
        /// With impersonation, the account name and password from the connection info are stored on
        /// the data source; without it, the data source is switched to the service account.
        /// </summary>
        void UpdateDataSourceCredentials(Microsoft.AnalysisServices.Tabular.ProviderDataSource providerDataSource)
        {
            var impersonationContext = warehouseConnectionInfo.GetImpersonationContext();

            if (impersonationContext.ShouldImpersonate)
            {
                providerDataSource.ImpersonationMode = Microsoft.AnalysisServices.Tabular.ImpersonationMode.ImpersonateAccount;
                providerDataSource.Account = impersonationContext.UserName;
                providerDataSource.Password = impersonationContext.Password.Value;
            }
            else
            { 
                providerDataSource.ImpersonationMode = Microsoft.AnalysisServices.Tabular.ImpersonationMode.ImpersonateServiceAccount;
            }
        }
    }
}
