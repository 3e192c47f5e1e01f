/*
 * Validation rule that checks a history step's table name is either free in the warehouse or
 * already belongs to this pipeline's published history table.
 */
using System;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class HistoryTableIdIsUniqueValidationRule : IValidationRule
    {
        private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
        private readonly IPipeline _pipeline;
        private readonly IHistoryStep _historyStep;
        private readonly IPublishedHistoryTablesRepositoryFactory _publishedHistoryTablesRepositoryFactory;

        public HistoryTableIdIsUniqueValidationRule(IValidationContext validationContext, IWarehouseConnectionProvider warehouseConnectionProvider, IPipeline pipeline, IHistoryStep historyStep, IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory)
        {
            _warehouseConnectionProvider = warehouseConnectionProvider;
            _pipeline = pipeline;
            _historyStep = historyStep;
            _publishedHistoryTablesRepositoryFactory = publishedHistoryTablesRepositoryFactory;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.HistoryTableNameAlreadyExists;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        /// <summary>
        /// The table's physical name is the message argument, so the error names the clashing
        /// table.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_historyStep.HistoryTableId.PhysicalName);

        public bool? Validate()
        {
            // Each Validate call opens its own command executor and disposes it on exit, and the
            // repository is created over that same executor.
            using (var executor = _warehouseConnectionProvider.CreateCommandExecutor())
            {
                var publishedTablesRepo = _publishedHistoryTablesRepositoryFactory.Create(executor);
                try
                {
                    // Passes if the pipeline's published table already has this name, in which
                    // case TableExists is never queried, or if no such table exists. For example,
                    // published H1, step name H2 and an existing H2 give false. With no published
                    // record the left side is null, so only the existence check decides.
                    return publishedTablesRepo.GetTable(_pipeline.Id, CancellationToken.None)?.Table == _historyStep.HistoryTableId.PhysicalName
                           || !executor.TableExists(_historyStep.HistoryTableId, CancellationToken.None);
                }
                catch (WarehouseException)
                {
                    // A WarehouseException makes Validate return null instead of true or false.
                    return null;
                }
            }
        }
    }
}
