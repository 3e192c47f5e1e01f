/*
 * Builds validation rules for a history transform and for its history step's table id. The first
 * GetRules resolves the pipeline's history step once and wraps the published-table schema provider
 * in a per-call cache. It hands that step and cache to the published-keys rule and to one
 * data-type rule per tracked column, so those rules share one schema fetch per pipeline. The
 * second GetRules checks that the history table id is set and not already taken in the warehouse.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class HistoryRuleSet
    {
        private readonly IHistoryStepProvider _historyStepProvider;
        private readonly IPublishedHistoryTableSchemaProvider _publishedHistoryTableSchemaProvider;
        private readonly IHistoryTableSchemaGenerator _historyTableSchemaGenerator;
        private readonly IWarehouseTableSchemaComparer _tableSchemaComparer;
        private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
        private readonly IPublishedHistoryTablesRepositoryFactory _publishedHistoryTablesRepositoryFactory;

        public HistoryRuleSet(IHistoryStepProvider historyStepProvider, IPublishedHistoryTableSchemaProvider publishedHistoryTableSchemaProvider, IHistoryTableSchemaGenerator historyTableSchemaGenerator, IWarehouseTableSchemaComparer tableSchemaComparer, IWarehouseConnectionProvider warehouseConnectionProvider, IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory)
        {
            _historyStepProvider = historyStepProvider;
            _publishedHistoryTableSchemaProvider = publishedHistoryTableSchemaProvider;
            _historyTableSchemaGenerator = historyTableSchemaGenerator;
            _tableSchemaComparer = tableSchemaComparer;
            _warehouseConnectionProvider = warehouseConnectionProvider;
            _publishedHistoryTablesRepositoryFactory = publishedHistoryTablesRepositoryFactory;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IPipeline pipeline, HistorySettings settings)
        {
            // As this is an iterator, the step lookup and cache creation happen on the first
            // MoveNext, not when GetRules is called.
            var historyStep = _historyStepProvider.GetHistoryStep(pipeline);
            // A new cache is made per call, so schemas fetched during one enumeration are not
            // reused by the next.
            var historyTableSchemaProvider = new LazyPublishedHistoryTableSchemaProvider(_publishedHistoryTableSchemaProvider);
            yield return new HistoryStepCannotTrackChangesValidationRule(validationContext, pipeline);
            yield return new HistoryStepHasNonRevisionKeyColumnValidationRule(validationContext, pipeline, settings.RevisionColumnSettings);
            yield return new HistoryStepIsSingularValidationRule(validationContext, pipeline);
            yield return new HistoryTablePublishedKeysUnchangedValidationRule(validationContext, pipeline, historyStep, historyTableSchemaProvider, _historyTableSchemaGenerator, _tableSchemaComparer);
            yield return new HistoryStepNotTrackingAnyColumnsValidationRule(validationContext, pipeline, historyStep);
            foreach (var columnRule in settings.ColumnTrackingTypes)
            {
                // Each column rule gets a context copy carrying its output column id. For example,
                // three tracked columns yield three data-type rules after the five pipeline-level
                // rules.
                var columnContext = validationContext with { ColumnSettingsOutputColumnId = columnRule.OutputColumnId };
                yield return new HistoryTablePublishedColumnDataTypeCompatibleValidationRule(columnContext, pipeline, historyStep, columnRule, historyTableSchemaProvider);
            }
        }

        public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IHistoryStep historyStep)
        {
            yield return new HistoryTableIdIsNotEmptyValidationRule(validationContext, historyStep);
            // The pipeline is taken from the context rather than passed as its own argument.
            yield return new HistoryTableIdIsUniqueValidationRule(validationContext, _warehouseConnectionProvider, validationContext.Pipeline, historyStep, _publishedHistoryTablesRepositoryFactory);
        }

        private class LazyPublishedHistoryTableSchemaProvider : IPublishedHistoryTableSchemaProvider
        {
            private readonly IPublishedHistoryTableSchemaProvider _inner;
            private readonly ConcurrentDictionary<DomainObjectId, Lazy<WarehouseTableSchema>> _cache;

            public LazyPublishedHistoryTableSchemaProvider(IPublishedHistoryTableSchemaProvider inner)
            {
                _inner = inner;
                _cache = new ConcurrentDictionary<DomainObjectId, Lazy<WarehouseTableSchema>>();
            }

            /// <summary>
            /// Keyed by pipeline id only, so the step and cancellation token of the first call for
            /// a pipeline decide the cached schema. Lazy in its default thread-safety mode runs the
            /// inner call at most once even if GetOrAdd races, and it also caches an exception
            /// thrown by that call.
            /// </summary>
            public WarehouseTableSchema GetHistoryTable(IPipeline pipeline, IHistoryStep step, CancellationToken cancellationToken) => _cache
                .GetOrAdd(pipeline.Id, id => new Lazy<WarehouseTableSchema>(() => _inner.GetHistoryTable(pipeline, step, cancellationToken))).Value;
        }
    }
}
