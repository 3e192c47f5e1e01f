/*
 * Creates a RefreshStepSchemasJob for a given pipeline. Every job it makes shares the SQL
 * expression applier and lookup updater this factory received once at construction.
 */
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class RefreshStepSchemasJobFactory : IRefreshStepSchemasJobFactory
    {
        private readonly ISqlStepExpressionApplier _sqlStepExpressionApplier;
        private readonly UpdateLookupStepUpdater _updateLookupStepUpdater;

        public RefreshStepSchemasJobFactory(ISqlStepExpressionApplier sqlStepExpressionApplier, UpdateLookupStepUpdater updateLookupStepUpdater)
        {
            _sqlStepExpressionApplier = sqlStepExpressionApplier;
            _updateLookupStepUpdater = updateLookupStepUpdater;
        }
        
        public RefreshStepSchemasJob CreateRefreshStepSchemasJob(IPipeline pipeline)
        {
            return new RefreshStepSchemasJob(pipeline, _sqlStepExpressionApplier, _updateLookupStepUpdater);
        }
    }
}
