/*
 * Publishes a pipeline's final output as a warehouse view and later checks it. PublishFinalSchema
 * drops any existing table under the pipeline's warehouse id, picks the timestamp the view stamps
 * onto rows, creates the view over the last table the processing context produced, and resets the
 * pipeline's published table id. FinalizeFinalSchema reads the stored incremental-load timestamp,
 * runs a duplicate-key check when uniqueness is enforced and keys exist, runs a one-row smoke
 * query, and then writes the new timestamp. The duplicate check picks one of three strategies by
 * feature switch, each using a temporary table that is dropped afterward unless a switch keeps it.
 */
using JetBrains.Annotations;
using NodaTime;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Statements;
using ObmeDor.SummaryModel;


namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    // Think this is a misnomer. Currently PublishFinalSchema creates a view, if we ever want
    // to create an actual table it doesn't make sense to call the below class with this name.

    [PublicAPI]
    public class NonMaterializingPipelineFinalizer : INonMaterializingPipelineFinalizer
    {
        /// <summary>
        /// Fallback time for the published view when no valid incremental-load timestamp is stored
        /// for the table.
        /// </summary>
        private IHasProcessTimestamp processTimestamp;
        private INewTimestampsQueryBuilder newTimestampsQueryBuilder;
        private IPipelineCanIntroduceDuplicatesJudge pipelineCanIntroduceDuplicatesJudge;
        private IPipelinePublishedWarehouseTablesRepositoryFactory publishedWarehouseTablesRepositoryFactory;
        private IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory;
        private IPipelineSettingSummaryProvider pipelineSummaryProvider;
        private IWarehouseIncrementalLoadTimestampClearer warehouseIncrementalLoadTimestampClearer;
        private IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge;
        private IPublishedWarehouseIncrementalTablesRepositoryFactory publishedWarehouseIncrementalTablesRepositoryFactory;
        private IFancyIncrementalQueryBuilder fancyIncrementalQueryBuilder;
        private IPipelineParametersProvider pipelineParametersProvider;
        private IViewFinalizer viewFinalizer;
        private IWarehouseFullLoadReasonProvider fullLoadReasonProvider;

        /// <summary>
        /// All thirteen collaborators are stored exactly as given; no null checks are made here, so
        /// a missing dependency only fails when the method using it runs.
        /// </summary>
        public NonMaterializingPipelineFinalizer(IHasProcessTimestamp hasProcessTimestamp, 
                                                 INewTimestampsQueryBuilder newTimestampsQueryBuilder,
                                                 IPipelineCanIntroduceDuplicatesJudge pipelineCanIntroduceDuplicatesJudge,
                                                 IPipelinePublishedWarehouseTablesRepositoryFactory publishedWarehouseTablesRepositoryFactory,
                                                 IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory,
                                                 IPipelineSettingSummaryProvider pipelineSummaryProvider,
                                                 IWarehouseIncrementalLoadTimestampClearer warehouseIncrementalLoadTimestampClearer,
                                                 IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge,
                                                 IPublishedWarehouseIncrementalTablesRepositoryFactory publishedWarehouseIncrementalTablesRepositoryFactory,
                                                 IFancyIncrementalQueryBuilder fancyIncrementalQueryBuilder,
                                                 IPipelineParametersProvider pipelineParametersProvider,
                                                 IViewFinalizer viewFinalizer,
                                                 IWarehouseFullLoadReasonProvider fullLoadReasonProvider)
        {
            this.processTimestamp = hasProcessTimestamp;
            this.newTimestampsQueryBuilder = newTimestampsQueryBuilder;
            this.pipelineCanIntroduceDuplicatesJudge = pipelineCanIntroduceDuplicatesJudge;
            this.publishedWarehouseTablesRepositoryFactory = publishedWarehouseTablesRepositoryFactory;
            this.timestampRepositoryFactory = timestampRepositoryFactory;
            this.pipelineSummaryProvider = pipelineSummaryProvider;
            this.warehouseIncrementalLoadTimestampClearer = warehouseIncrementalLoadTimestampClearer;
            this.pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
            this.publishedWarehouseIncrementalTablesRepositoryFactory = publishedWarehouseIncrementalTablesRepositoryFactory;
            this.fancyIncrementalQueryBuilder = fancyIncrementalQueryBuilder;
            this.pipelineParametersProvider = pipelineParametersProvider;
            this.viewFinalizer = viewFinalizer;
            this.fullLoadReasonProvider = fullLoadReasonProvider;
        }

        public void PublishFinalSchema(IProcessingContext context,
                                       IPipeline pipeline,
                                       IWarehouseOperationContext warehouseContext,
                                       WarehouseTableSchema finalSchema,
                                       ILogger logger,
                                       CancellationToken cancellationToken)
        {
            var executor = warehouseContext.CommandExecutor;

            var warehouseTableId = pipeline.WarehouseTableId;

            // The timestamp repository is built from the same executor that performs the drop and
            // the view creation below.
            var timestampRepository = CreateWarehouseIncrementalLoadTimestampRepository(executor);            

            // The old object is dropped before a view is created under the same id, and its stored
            // timestamp is cleared with it so a timestamp belonging to the dropped object is not
            // carried over to the new view.
            if (executor.TableExists(warehouseTableId, cancellationToken))
            {
                executor.DropTable(warehouseTableId, cancellationToken);
                timestampRepository.ClearTimestamp(warehouseTableId);
            }
            
            var pipelineSettingSummary = SummarizeSettings(pipeline, cancellationToken);

            // Add-and-update is passed as the load type here, whereas FinalizeFinalSchema passes
            // the type from the pipeline's incremental settings; if this call clears the
            // timestamp, the retrieval below comes back invalid.
            warehouseIncrementalLoadTimestampClearer.ClearTimestampToForceFullLoadIfRequired(pipeline,
                                                                                        pipeline.WarehouseTableId,
                                                                                        ProcessIncrementalLoadType.AddAndUpdate,
                                                                                        pipelineSettingSummary,
                                                                                        executor,
                                                                                        timestampRepository,
                                                                                        cancellationToken);
                   
            // Worked case: with a valid stored timestamp the view stamps rows with its
            // ModifiedTime; after the drop above or a forced full load the stored timestamp is
            // invalid, so the current process timestamp is used instead.
            var finalSchemaTimestamp = timestampRepository.RetrieveTimestamp(warehouseTableId, cancellationToken)
                                                          .Match(invalidTimestamp => processTimestamp.Get(),
                                                                 validTimestamp => validTimestamp.ModifiedTime);

            // The view is defined over whatever table the processing context created last, so
            // earlier steps must have produced that table before this method is called.
            var sourceTableId = context.LastCreatedTableId;

            var query = newTimestampsQueryBuilder.BuildQueryForViewWithNewTimestamps(sourceTableId,
                                                                                    finalSchema,
                                                                                    finalSchemaTimestamp);

            // The view is registered with the context after it is created, and only then is the
            // pipeline's published warehouse table id reset to null.
            warehouseContext.CreateAndStorePublishedView(warehouseTableId, query, pipeline, logger, cancellationToken);
            context.AddView(warehouseTableId);

            ClearPublishedWarehouseTableId(pipeline, executor);
        }

        public void FinalizeFinalSchema(IPipeline pipeline,
                                        IWarehouseOperationContext warehouseContext,
                                        WarehouseTableSchema finalSchema,                                        
                                        WarehouseTimeStamp warehouseTimestamp,
                                        ProcessIncrementalLoadSettings processIncrementalLoadSettings,
                                        PipelineSettingSummary pipelineSettingSummary,
                                        ILogger logger,
                                        CancellationToken cancellationToken)
        {
            var executor = warehouseContext.CommandExecutor;
            var warehouseTableId = pipeline.WarehouseTableId;
            var timestampRepository = CreateWarehouseIncrementalLoadTimestampRepository(executor);

            // This runs before the timestamp is read, so a timestamp cleared here to force a full
            // load shows up as a null lastProcessTime, which rules out the incremental duplicate
            // check and forces the smoke test to run.
            warehouseIncrementalLoadTimestampClearer.ClearTimestampToForceFullLoadIfRequired(pipeline,
                                                                                        warehouseTableId,
                                                                                        processIncrementalLoadSettings.IncrementalLoadType,
                                                                                        pipelineSettingSummary,
                                                                                        executor,
                                                                                        timestampRepository,
                                                                                        cancellationToken);

            // If our repository is still not valid at this point, the timestamp may have been removed somewhere in the 
            // finalization process -- so just pretend we didn't see the table in the first place; its timestamp is
            // written below, after we run our duplicate checks
            var lastProcessTime = timestampRepository.RetrieveTimestamp(warehouseTableId, cancellationToken).Match(
                invalid => (WarehouseTimeStamp)null,
                valid => valid.ModifiedTime);

            // Both conditions must hold for a duplicate check: the judge must say the pipeline
            // enforces uniqueness, and the final schema must have at least one key column, since
            // the checks group and join on key columns only.
            if (pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(pipeline))
            {
                var hasKeys = finalSchema.Columns.Any(c => c.IsKey);

                if (hasKeys)
                {
                    TestForDuplicates(
                        pipeline,
                        executor,
                        warehouseTableId,
                        finalSchema,
                        lastProcessTime,
                        logger,
                        cancellationToken);
                }
            }
                              
            // Just a smoke test that a simple query to the view can run.
            if (lastProcessTime == null || !ModellerCoreSwitch.SkipIncrementalViewTesting.Enabled)
            {
                logger.Debug("Testing warehouse view");
                // TOP 1 makes the database compile and run the view's definition while returning
                // at most one row; the scalar returned by ExecuteScalar is not used.
                var viewQuery = new QSelect(warehouseTableId) {
                    Top = 1
                };
                // The hint asks SQL Server to drop its row-goal optimization, so TOP 1 does not
                // steer it toward a plan tuned only for fetching the first row.
                if (ModellerCoreSwitch.DisableRowGoalOptimizerForViewTest.Enabled)
                {
                    viewQuery.AddHint("DISABLE_OPTIMIZER_ROWGOAL");
                }

                executor.ExecuteScalar(viewQuery, logger, cancellationToken);
            }

            // The timestamp is written last, after the duplicate check and smoke test; if either
            // throws, the stored timestamp is not advanced to warehouseTimestamp.
            var repoUpdater = new TimestampIncrementalLoadTimestampRepositoryUpdater();
            repoUpdater.UpdateRepository(warehouseTableId, timestampRepository, pipelineSettingSummary, IncrementalLoadTimestampType.AddAndUpdate, warehouseTimestamp); // Update even if it's the same, in case exceptions exist
        }
        
        private IPipelinePublishedWarehouseTablesRepository CreatePublishedTableRepository(IWarehouseCommandExecutor executor)
        {
            return publishedWarehouseTablesRepositoryFactory.Create(executor);
        }

        private IWarehouseIncrementalLoadTimestampRepository CreateWarehouseIncrementalLoadTimestampRepository(IWarehouseCommandExecutor executor)
        {
            return timestampRepositoryFactory.CreateRepository(executor);
        }


        private PipelineSettingSummary SummarizeSettings(IPipeline pipeline, CancellationToken cancellationToken)
        {
            return pipelineSummaryProvider.SummarizeSettings(pipeline, cancellationToken);
        }

        /// <summary>
        /// Chooses and runs one duplicate-key check over the finished view, or none. With the
        /// incremental switch on, a modified-time column present, a previous timestamp and no
        /// static full-load reason, only keys changed since that timestamp are compared; if any of
        /// those fails, the neat-query switch decides between one GROUP BY query over the whole
        /// view and materializing all keys into a temporary table.
        /// </summary>
        private void TestForDuplicates(IPipeline pipeline,
                                       IWarehouseCommandExecutor executor,
                                       IWarehouseTableId warehouseTableId,
                                       WarehouseTableSchema finalSchema,
                                       WarehouseTimeStamp lastProcessTime,
                                       ILogger logger,
                                       CancellationToken cancellationToken)
        {
            // If we have the pipeline metadata to say that duplicates are impossible, skip the (potentially very costly) check
            if (ModellerCoreSwitch.SkipRedundantUniquenessEnforcement.Enabled)
            {
                // The judge is consulted only when the skip switch is on; an answer of false ends
                // the check, while any other answer, or the switch being off, falls through to a
                // full check.
                var pipelineCanIntroduceDuplicates = pipelineCanIntroduceDuplicatesJudge.PipelineCanIntroduceDuplicates(pipeline);

                if (pipelineCanIntroduceDuplicates == false)
                {
                    logger.Debug("Pipeline uniqueness check is heuristically unnecessary, skipping");

                    return;
                }
            }

            // This key-only schema shapes the temporary duplicates table in every strategy: the
            // key columns of the final schema, no unique constraints, a clustered primary key and
            // rowstore layout.
            var primaryKeysOnlySchema = new WarehouseTableSchema(finalSchema.Columns.Where(c => c.IsKey).ToArray(),
                                                                 Array.Empty<WarehouseTableUniqueConstraint>(),
                                                                 PrimaryKeyIsClustered: true,
                                                                 IsColumnStore: false); // hash key col probably doesn't make sense and it would never be unique in this context.

            #region Test for Duplicates          If we have an incremental load with previously materialized exceptions/errs we can use a more efficient function

            if (ModellerCoreSwitch.IncrementalUniquenessCheck.Enabled
                && finalSchema.Columns.Any(c => c.IsWarehouseModifiedTimeColumn())
                && lastProcessTime != null
                && fullLoadReasonProvider.GetStaticFullLoadReason(pipeline, finalSchema) == null)
            {
                // incremental full outer join to check just the last timestamp that compares to the main view; SELECT all records that are distinct
                //SELECT<composite_key>
                //	FROM

                //	(SELECT < composite_key>
                // FROM the table being checked
                //	WHERE Pelvazo_Timestamp>(or=<‘lastProcessTime’)) A

                //	GROUP BY <composite_key>
                // HAVING COUNT(*)>1
                // INTO the temp table
                TestForDuplicatesIncrementally(pipeline, executor, lastProcessTime, warehouseTableId, primaryKeysOnlySchema, logger, cancellationToken);
            }
            else if (ModellerCoreSwitch.CheckUniquenessWithoutMaterializing.Enabled)
            {
                // More efficient version of the above, but doesn't bother materializing the query to the duplicates table ahead of time.
                TestForDuplicatesUsingNeatQuery(pipeline, executor, warehouseTableId, primaryKeysOnlySchema, logger, cancellationToken);
            }
            else
            {
                TestForDuplicatesByMaterializingKeys(pipeline, executor, warehouseTableId, primaryKeysOnlySchema, logger, cancellationToken);
            }

            #endregion
        }

        /// <summary>
        /// Checks only rows changed since lastProcessTime against the whole view. Their keys are
        /// first materialized into the temporary table, then a query full-outer-joins that table to
        /// the view on every key column, groups by the view's keys and keeps groups with more than
        /// one row; the first such key, if any, is written into the temporary table twice.
        /// </summary>
        private void TestForDuplicatesIncrementally(IPipeline pipeline,
                                                    IWarehouseCommandExecutor executor,
                                                    WarehouseTimeStamp lastProcessTime,
                                                    IWarehouseTableId warehouseTableId,
                                                    WarehouseTableSchema primaryKeysOnlySchema,
                                                    ILogger logger,
                                                    CancellationToken cancellationToken)
        {
            // The changed-row source comes from the incremental query builder with an AddAndUpdate
            // load from lastProcessTime, not from the published view, so the keys collected below
            // are only those of new or updated rows.
            var viewPart = fancyIncrementalQueryBuilder.BuildIncrementalQueryForTable(pipeline, pipelineParametersProvider, executor.SchemaInfo, viewFinalizer, new AddAndUpdate(lastProcessTime));

            var queryForNewAndUpdatedRecords = new QSelect(viewPart);

            // QUERY FOR NEW ROWS:         
            //SELECT<composite_key>
            //	FROM

            //	(SELECT Pelvazo_Timestamp AS Pelvazo_Retainer_Timestamp, <composite_key>
            // FROM the temp table being checked

            //	WHERE Pelvazo_Timestamp(or Pelvazo_Retainer_Timestamp) > = (or <) ‘lastProcessTime’) A

            //	FULL OUTER JOIN

            //(SELECT Pelvazo_Timestamp, <composite_key>
            // FROM table being checked

            //	WHERE Pelvazo_Timestamp(or Pelvazo_Retainer_Timestamp) > = (or <) ‘lastProcessTime’) B
            // ON B.<composite_key> = A.<composite_key>

            //	WHERE ISNULL(A.Pelvazo_Timestamp, 0) = 0 OR
            //        ISNULL(B.Pelvazo_Timestamp, 0) = 0
            var hasLookupTimestampColumn = viewPart is IQuerySql q && q.Columns.Any(c => c.ColumnName == "Pelvazo_LookupTimestamp");

            // hasLookupTimestampColumn is true only when the source is an IQuerySql exposing a
            // Pelvazo_LookupTimestamp column; any other source type is treated as lacking it. Each
            // key column is selected from that source, so the temporary table receives just the
            // keys of changed rows.
            foreach (var column in primaryKeysOnlySchema.Columns)
            {
                queryForNewAndUpdatedRecords.AddColumn(new QColumn(column.Name) { Table = viewPart });
            }

            queryForNewAndUpdatedRecords.AddConstraint(IncrementalQueryTimestampUpdated(lastProcessTime, viewPart, hasLookupTimestampColumn));

            // The temporary table id is derived from the warehouse table's name, so every strategy
            // for the same table works in the same temporary table.
            var tableId = new WarehouseCheckDuplicatesTempTableId(warehouseTableId.Table);

            var published = publishedWarehouseIncrementalTablesRepositoryFactory.Create(executor);
            
            var renamer = new PublishedTableRenameWorker(executor);
            // The rename runs before the temporary table is created, using the same
            // published-incremental-tables repository that afterwards records the duplicates table
            // id.
            renamer.RenamePublishedTableIfRequired(pipeline, tableId, published, logger, cancellationToken);

            var duplicatesTable = new QTable(tableId);

            // Check for no dupes first:
            var testViewExists = new QSelect(duplicatesTable) {
                Top = 1
            };
            if (ModellerCoreSwitch.DisableRowGoalOptimizerForViewTest.Enabled)
            {
                testViewExists.AddHint("DISABLE_OPTIMIZER_ROWGOAL");
            }

            // The temporary table is the FROM side and the finished view is joined to it, with one
            // equality per key column added in the loop below.
            var definitionTable = new QTable(warehouseTableId);
            var joinDuplicates = new QJoin(definitionTable, QJoinType.FullOuter);

            // SELECT<composite_key>
            // FROM

            // (SELECT< composite_key>
            //       FROM ...any temp duplicates table from earlier testing)
            // A

            // FULL OUTER JOIN

            // (... SELECT<composite_key> FROM finished table being checked 
            // WHERE Pelvazo_Timestamp > = (or <)‘lastProcessTime’) B
            // ON B. < composite_key > = A. < composite_key >

            foreach (var column in primaryKeysOnlySchema.Columns)
            {                
                joinDuplicates.AddConstraint(new QTwoExpressionConstraint(new QColumn(column.Name) { Table = duplicatesTable }, ConstraintOperator.EqualTo, new QColumn(column.Name) { Table = definitionTable }));

                testViewExists.AddColumn(new QColumn(column.Name) { Table = definitionTable });

                testViewExists.AddGroupBy(new QColumn(column.Name) { Table = definitionTable });
            }

            testViewExists.AddJoinStatement(joinDuplicates);
            // Worked case: if the view holds key 7 twice and key 7 is among the changed keys, the
            // join yields at least two rows for key 7 in the view's key columns, so HAVING
            // COUNT(*) > 1 keeps that group.
            testViewExists.Having = new QHavingCountGreaterThan(1);

            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                // Order matters: the table is created empty from the key-only schema, recorded as
                // the pipeline's published duplicates table, filled with the changed keys, and
                // only then is the join query run against it.
                executor.CreateOrRecreateTable(tableId, primaryKeysOnlySchema, logger, cancellationToken);
                published.SetPublishedDuplicatesTableId(pipeline.Id, tableId);
                executor.MaterializeTable(tableId, queryForNewAndUpdatedRecords, primaryKeysOnlySchema, logger, cancellationToken);

                var viewExists = executor.ExecuteTableQuery(testViewExists, cancellationToken);

                // At most the first result row is kept and emitted twice, so the temporary table
                // gains two identical rows of one duplicate key, or nothing when the query returns
                // no rows.
                var firstOnly = new DataTable(viewExists.Schema, viewExists.Rows.Take(1).SelectMany(r => new[] { r, r }));

                executor.PopulateTable(tableId, firstOnly, null, logger, cancellationToken);
            }
            finally
            {
                // The elapsed time is logged whether the check finished or threw.
                logger.Debug("Checking pipeline view for duplicates took {ElapsedTime}", sw.Elapsed);
                // The drop passes CancellationToken.None so a cancelled token does not also cancel
                // cleanup; with NonTransientIncrementalLoadTables enabled the table is left in
                // place.
                if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
                {
                    executor.DropTable(tableId, CancellationToken.None);
                }                
            }
        }

        /// <summary>
        /// Runs one GROUP BY over the whole published view on all key columns with HAVING COUNT(*)
        /// &gt; 1 and TOP 1, so at most one duplicate key comes back; nothing is materialized
        /// before the query.
        /// </summary>
        private void TestForDuplicatesUsingNeatQuery(IPipeline pipeline,
                                                     IWarehouseCommandExecutor executor,
                                                     IWarehouseTableId warehouseTableId,
                                                     WarehouseTableSchema primaryKeysOnlySchema,
                                                     ILogger logger,
                                                     CancellationToken cancellationToken)
        {

            var testViewExists = new QSelect(warehouseTableId) {
                Top = 1
            };

            if (ModellerCoreSwitch.DisableRowGoalOptimizerForViewTest.Enabled)
            {
                testViewExists.AddHint("DISABLE_OPTIMIZER_ROWGOAL");
            }

            // SELECT<composite_key>
            // FROM
            // (SELECT< composite_key>
            //       FROM finished table being checked)
            // A

            // GROUP BY < composite_key >
            // HAVING COUNT(*) > 1
            foreach (var column in primaryKeysOnlySchema.Columns)
            {
                // Columns carry no table qualifier here because the view is the only source in the
                // FROM clause.
                testViewExists.AddColumn(new QColumn(column.Name));
                testViewExists.AddGroupBy(new QColumn(column.Name));
            }

            testViewExists.Having = new QHavingCountGreaterThan(1);

            var tableId = new WarehouseCheckDuplicatesTempTableId(warehouseTableId.Table);

            var published = publishedWarehouseIncrementalTablesRepositoryFactory.Create(executor);

            var renamer = new PublishedTableRenameWorker(executor);
            renamer.RenamePublishedTableIfRequired(pipeline, tableId, published, logger, cancellationToken);

            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {
                // The temporary table is created and registered before the query runs, so it
                // exists, possibly empty, whatever the query returns.
                executor.CreateOrRecreateTable(tableId, primaryKeysOnlySchema, logger, cancellationToken);
                published.SetPublishedDuplicatesTableId(pipeline.Id, tableId);

                // Transient duplicates test table will stay empty if there are no dupes.
                // If there is at least one set of dupes, we populate it with just 1 set of dupes, since exceptions all come from validation prior to publish step
                // writing to the database.
                var viewExists = executor.ExecuteTableQuery(testViewExists, cancellationToken);

                // One duplicate key in the result gives two identical rows here; an empty result
                // adds none.
                var firstOnly = new DataTable(viewExists.Schema, viewExists.Rows.Take(1).SelectMany(r => new[] { r, r }));

                executor.PopulateTable(tableId, firstOnly, null, logger, cancellationToken);
            }
            finally
            {
                logger.Debug("Checking pipeline view for duplicates took {ElapsedTime}", sw.Elapsed);

                if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
                {
                    executor.DropTable(tableId, CancellationToken.None);
                }
            }
        }

        /// <summary>
        /// Copies every key of the whole view into a temporary table built from the key-only
        /// schema, with no GROUP BY and no explicit count; this method inspects no query result
        /// itself.
        /// </summary>
        private void TestForDuplicatesByMaterializingKeys(IPipeline pipeline,
                                                          IWarehouseCommandExecutor executor,
                                                          IWarehouseTableId warehouseTableId,
                                                          WarehouseTableSchema primaryKeysOnlySchema,
                                                          ILogger logger,
                                                          CancellationToken cancellationToken)
        {
            var tableId = new WarehouseCheckDuplicatesTempTableId(warehouseTableId.Table);
            
            var published = publishedWarehouseIncrementalTablesRepositoryFactory.Create(executor);
            
            var renamer = new PublishedTableRenameWorker(executor);
            renamer.RenamePublishedTableIfRequired(pipeline, tableId, published, logger, cancellationToken);

            var query = new QSelect(warehouseTableId);

            query.AddColumns(primaryKeysOnlySchema.Columns.Select(c => new QColumn(c.Name)));

            var sw = System.Diagnostics.Stopwatch.StartNew();

            try
            {     
                // Unlike the other strategies, the table is not created beforehand;
                // MaterializeTable is given the key-only schema and the query directly, and the id
                // is recorded first.
                published.SetPublishedDuplicatesTableId(pipeline.Id, tableId);
                executor.MaterializeTable(tableId, query, primaryKeysOnlySchema, logger, cancellationToken);
            }
            finally
            {
                logger.Debug("Checking pipeline view for duplicates took {ElapsedTime}", sw.Elapsed);

                if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
                {
                    executor.DropTable(tableId, CancellationToken.None);
                }
            }            
        }

        /// <summary>
        /// Resets the pipeline's published warehouse table id to null; pipeline.Id is cast to Guid
        /// for this repository call.
        /// </summary>
        private void ClearPublishedWarehouseTableId(IPipeline pipeline, IWarehouseCommandExecutor executor)
        {
            var published = CreatePublishedTableRepository(executor);

            published.SetPublishedWarehouseTableId((Guid)pipeline.Id, null);
        }

        /// <summary>
        /// A row counts as changed when Pelvazo_Timestamp is at or after the load time. If a lookup
        /// timestamp column exists, a row also counts as changed when that column is at or after
        /// the load time. The comparison is inclusive, so rows stamped exactly at lastProcessTime
        /// are checked again.
        /// </summary>
        private static IConstraint IncrementalQueryTimestampUpdated(WarehouseTimeStamp incrementalLoadTimestamp, ISelectSource incrementalQuery, bool hasLookupTimestampColumn)
        {
            // Normally, look at Pelvazo_Timestamp:
            var pelvazoTimestampConstraint = new QTwoExpressionConstraint(new QColumn("Pelvazo_Timestamp") { Table = incrementalQuery },
                                                                      ConstraintOperator.GreaterThanOrEqualTo,
                                                                      new QLiteral(SqlDateTimeDataType.Utc, incrementalLoadTimestamp.ToDateTimeUtc()));

            // Worked case: with lastProcessTime at 10:00 UTC, a row with Pelvazo_Timestamp 09:00
            // and Pelvazo_LookupTimestamp 10:30 is picked up only when the lookup column exists;
            // without it, only the first comparison is returned.
            if (!hasLookupTimestampColumn)
            {
                return pelvazoTimestampConstraint;
            }

            //If using exceptions, we care about updates to the Pelvazo_LookupTimestamp as well, as this indicates when an error was resolved
            // In regular full/incremental load (non-exception) this wouldn't be true, since Pelvazo_LookupTimestamp == Pelvazo_Timestamp every time.
            var pelvazoLookupTimestampConstraint = new QTwoExpressionConstraint(new QColumn("Pelvazo_LookupTimestamp") { Table = incrementalQuery },
                                                                            ConstraintOperator.GreaterThanOrEqualTo,
                                                                            new QLiteral(SqlDateTimeDataType.Utc, incrementalLoadTimestamp.ToDateTimeUtc())
                                                                            );

            // Either comparison alone admits a row, so the composite selects at least every row
            // the Pelvazo_Timestamp test selects on its own.
            return new QCompositeConstraint(new IConstraint[] {pelvazoTimestampConstraint, pelvazoLookupTimestampConstraint}, CompositeConstraintOperator.Or);
        }
    }
}
