/*
 * Supplies the analytics-side rules for history snapshotting. It yields the cube last-non-empty
 * support rule only when a model server connection exists and the model is not judged
 * warehouse-only; otherwise it yields nothing.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System.Collections.Generic;

    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
    using ObmeDor.Core.ModelServers;

    public class HistorySnapshottingAnalyticsRuleSet : IHistorySnapshottingAnalyticsRuleSet
    {
        private readonly IModelConnectionProvider modelConnectionProvider;
        private readonly IWarehouseOnlyModelJudge warehouseOnlyModelJudge;

        public HistorySnapshottingAnalyticsRuleSet(IModelConnectionProvider modelConnectionProvider, IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
        {
            this.modelConnectionProvider = modelConnectionProvider;
            this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }

        /// <summary>
        /// Because this is an iterator, the server and the judge are consulted only when the
        /// sequence is enumerated, and again on each enumeration.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext)
        {
            var server = this.modelConnectionProvider.ModelServer;

            if (server is not null && !this.warehouseOnlyModelJudge.IsWarehouseOnly())
            {
                yield return new HistoryStepCubeSupportsLastNonEmptyValidationRule(
                    validationContext,
                    validationContext.Pipeline,
                    server);
            }
        }
    }
}
