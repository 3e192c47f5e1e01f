/*
 * Totals the rows held in the staging tables of a model's pipelines whose loaders do full loads.
 * GetRowCount opens one warehouse command executor from the model's server and uses it to look up
 * each qualifying pipeline's staging table ids. It then uses the same executor to fetch their row
 * counts and disposes it afterwards. A pipeline is kept when the loader judge says it always
 * full-loads or cannot decide, and null counts are dropped before summing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Resources;
using ObmeDor.UI.ModelServers;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.ExcelAddIn
{
    public class StagingTableRowCounter
    {
        private readonly IPipelineStagingTableIdsProvider pipelineStagingTableIdsProvider;
        private readonly IConfiguredWarehouseServerFactory configuredWarehouseServerFactory;
        private readonly ILoaderDataAlwaysFullLoadsJudge loaderDataAlwaysFullLoadsJudge;
        private readonly IReadOnlyModelFactory readOnlyModelFactory;

        public StagingTableRowCounter(IPipelineStagingTableIdsProvider pipelineStagingTableIdsProvider,
            IConfiguredWarehouseServerFactory configuredWarehouseServerFactory,
            ILoaderDataAlwaysFullLoadsJudge loaderDataAlwaysFullLoadsJudge,
            IReadOnlyModelFactory readOnlyModelFactory)
        {
            this.pipelineStagingTableIdsProvider = pipelineStagingTableIdsProvider;
            this.configuredWarehouseServerFactory = configuredWarehouseServerFactory;
            this.loaderDataAlwaysFullLoadsJudge = loaderDataAlwaysFullLoadsJudge;
            this.readOnlyModelFactory = readOnlyModelFactory;
        }

        public long GetRowCount(IReadOnlyList<IPipelineResource> pipelines, ModelResource modelResource, CancellationToken cancellationToken)
        {
            using (var commandExecutor = CreateCommandExecutor(modelResource))
            {
                var model = readOnlyModelFactory.Create(modelResource);
                // ToArray runs every staging-table id lookup, each using the open executor, before
                // the count query. If no count is non-null, the sum is 0.
                var tableIdsToCount = pipelines
                    .Where(p => IsFullLoadingStagingTable(p, model))
                    .Select(p => pipelineStagingTableIdsProvider.GetStagingTableIds(p.Data.Id, commandExecutor, cancellationToken))
                    .Flatten()
                    .ToArray();
                return commandExecutor.GetTableRowCounts(tableIdsToCount, cancellationToken)
                    .Values
                    .NotNull()
                    .Sum();
            }
        }

        private bool IsFullLoadingStagingTable(IPipelineResource pipelineResource, IReadOnlyModel model)
        {
            // Single throws when the model has no pipeline with this id or has more than one.
            // Every pipeline passed in must therefore appear exactly once in the model built from
            // the same ModelResource.
            var pipeline = model.AllPipelines.Single(p => p.Id == pipelineResource.Data.Id);
            var dataAlwaysFullLoads = loaderDataAlwaysFullLoadsJudge.DataAlwaysFullLoads(pipeline.Loader);
            // Worked values: true and null both give true, and only false leaves the pipeline out
            // of the count.
            return dataAlwaysFullLoads != false; // if we can't work it out, assume yes
        }

        private IWarehouseCommandExecutor CreateCommandExecutor(ModelResource modelResource)
        {
            // A missing server reference or a null ResourceForRead both end in a plain Exception
            // with no message. It is thrown before the read-only model is built.
            if (modelResource.ModelServerResourceReference?.ResourceForRead is not { } modelServer)
            {
                throw new Exception();
            }

            return configuredWarehouseServerFactory.Create(modelServer.Data.Warehouse, modelResource.Organization.TypedId)
                .CreateWarehouseConnectionProvider(modelResource.Data)
                .CreateCommandExecutor();
        }
    }
}
