/*
 * Finds the input columns of a step, matched by id, that appear neither in the step's own schema
 * nor in a given earlier schema.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    class OrphanedInputColumnsProvider : IOrphanedInputColumnsProvider
    {
        public OrphanedInputColumnsProvider(IStep step, IPipelineTableSchema previousSchema)
        {
            _step = step;
            _previousSchema = previousSchema;
        }

        public IEnumerable<IColumn> OrphanedInputColumns()
        {
            // The ids go into hash sets for constant-time lookups. For example, input A, B, C with
            // own schema A and earlier schema B yields only C. The Where is lazy and runs only
            // when the result is enumerated.
            var stepOutColumns = _step.GetSchema().Columns.ToHashSet(c => c.Id);
            var previousSchemaColumns = _previousSchema.Columns.ToHashSet(c => c.Id);

            return _step.InputSchema.Columns.Where(c => !stepOutColumns.Contains(c.Id) && !previousSchemaColumns.Contains(c.Id));
        }

        readonly IStep _step;
        readonly IPipelineTableSchema _previousSchema;
    }
}
