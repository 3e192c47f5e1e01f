/*
 * Finds which required columns are absent from a pipeline's output by building the schema of its
 * last step and looking each column up by display name.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Merge
{
    public class MergeMissingColumnsProvider : IMergeMissingColumnsProvider
    {
        private readonly IStepSchemaBuilder _stepSchemaBuilder;
        
        public MergeMissingColumnsProvider(IStepSchemaBuilder stepSchemaBuilder)
        {
            _stepSchemaBuilder = stepSchemaBuilder;
        }
        
        public IEnumerable<DisplayName> MissingColumns(IPipelineState pipeline, IEnumerable<(ColumnId ColumnId, DisplayName ColumnName)> columns, ICommonOutputStepTemplateReferenceHydrater commonOutputStepHydrater)
        {
            // Only the final step's schema is checked. Last throws if the pipeline has no steps.
            var targetPipelineSchema = _stepSchemaBuilder.GetSchema(pipeline.Steps.Last(), commonOutputStepHydrater);
            
            // Columns are matched by name only, and ColumnId is ignored. The result is lazy and is
            // evaluated when it is enumerated.
            return columns
                .Where(c => targetPipelineSchema.GetColumnByName(c.ColumnName) == null)
                .Select(c => c.ColumnName);
        }
    }
}
