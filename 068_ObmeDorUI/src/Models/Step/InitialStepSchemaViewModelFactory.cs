/*
 * Builds the input schema for the first step of a pipeline from the loader's own schemas rather
 * than from a previous step.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.OutColumn;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Models.Step;

public class InitialStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IStep>
{
    private readonly IPelvazoSystemColumnsProvider _pelvazoSystemColumnsProvider;

    public InitialStepSchemaViewModelFactory(
        IOutColumnViewModelFactory outColumnViewModelFactory,
        IColumnViewModelFactory columnViewModelFactory, 
        IStep step,
        IPipeline pipeline,
        IPelvazoSystemColumnsProvider pelvazoSystemColumnsProvider) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
    {
        _pelvazoSystemColumnsProvider = pelvazoSystemColumnsProvider;
    }

    /// <summary>
    /// This is recomputed on every read. It keeps the source-schema columns whose ids also appear
    /// in the staging schema, in source order, and then appends the system columns for the loader.
    /// For example, source columns A, B, C with staging columns C, B give B, C followed by the
    /// system columns.
    /// </summary>
    protected override IPipelineTableSchema InSchema 
    {
        get
        {
            var stagingColumnIds = Pipeline.Loader.StagingSchema.Columns.ToHashSet(c => c.Id);
            var stagingColumns = Pipeline.Loader.SourceSchema.Columns.Where(c => stagingColumnIds.Contains(c.Id)).ToArray();
            var pelvazoColumns = _pelvazoSystemColumnsProvider.GetColumns(Pipeline.Loader);
            return new PipelineTableSchema(stagingColumns.Concat(pelvazoColumns));
        }
    }
}
