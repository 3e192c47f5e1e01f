/*
 * Specializes the created-time traversal to (minimum, maximum) WarehouseTimeStamp pairs.
 * Warehouse-merge pipelines query the warehouse provider, and the others query the staging
 * provider. A pipeline lacking the created-time column reports no result, which empties the whole
 * answer. Because the base caches per pipeline id, one instance per lifetime scope means cached
 * values are shared within a scope.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    [InstancePerLifetimeScope]
    public class MostExtremeCreatedTimesProvider : CreatedTimeDependencyTimestampsProviderBase<(WarehouseTimeStamp minimum, WarehouseTimeStamp maximum)>
    {
        private IMostExtremeWarehouseCreatedTimeProvider _earliestWarehouseCreatedTimeProvider;
        private IMostExtremeStagingCreatedTimesProvider _mostExtremeStagingCreatedTimesProvider;

        public MostExtremeCreatedTimesProvider(IMostExtremeWarehouseCreatedTimeProvider earliestWarehouseCreatedTimeProvider, IMostExtremeStagingCreatedTimesProvider mostExtremeStagingCreatedTimesProvider, ICreatedTimeDependenciesProvider createdTimeDependenciesProvider, IPipelinePerformsWarehouseIncrementalMergeJudge warehouseIncrementalMergeJudge) : base(warehouseIncrementalMergeJudge, createdTimeDependenciesProvider)
        {
            _earliestWarehouseCreatedTimeProvider = earliestWarehouseCreatedTimeProvider;
            _mostExtremeStagingCreatedTimesProvider = mostExtremeStagingCreatedTimesProvider;
        }

        /// <summary>
        /// For example, if P does not merge and depends on Q, which does, and both have the column,
        /// the result is P's staging pairs followed by Q's single warehouse pair. The cancellation
        /// token is used only by lookups that are not already cached.
        /// </summary>
        public IEnumerable<(WarehouseTimeStamp minimum, WarehouseTimeStamp maximum)> GetMostExtremeTimestamps(IPipeline pipeline, CancellationToken cancellationToken)
        {
            return TraverseCreatedTimeDependencies(pipeline,
                p => HasCreatedTimeColumn(p)
                    ? _earliestWarehouseCreatedTimeProvider.MostExtremeWarehouseCreatedTimes(p, cancellationToken)
                    : ((Maybe<(WarehouseTimeStamp minimum, WarehouseTimeStamp maximum)>)Maybe.None<(WarehouseTimeStamp minimum, WarehouseTimeStamp maximum)>(), false),
                p => HasCreatedTimeColumn(p)
                    ? _mostExtremeStagingCreatedTimesProvider.MostExtremeStagingCreatedTimes(p, cancellationToken)
                    : (Enumerable.Empty<(WarehouseTimeStamp minimum, WarehouseTimeStamp maximum)>(), false)
            );
        }

        /// <summary>
        /// The column is looked up by exact name, and a null return means it is absent.
        /// </summary>
        private static bool HasCreatedTimeColumn(IPipeline pipeline)
        {
            return pipeline.Schema.GetColumnByName(new DatabaseName("Pelvazo_CreatedTime")) != null;
        }
    }
}
