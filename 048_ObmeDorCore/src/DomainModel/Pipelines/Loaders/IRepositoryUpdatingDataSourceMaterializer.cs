/*
 * Materializes a data-source loader pipeline from a source load plan, using a source-table
 * materialization definition, a parameter resolver, source info, pipeline retry settings and model
 * process options, with logging and cancellation.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Parameters;
using JetBrains.Annotations;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IRepositoryUpdatingDataSourceMaterializer
    {
        /// <summary>
        /// Returns a nullable skip reason, so a call yields either a reason or no value; the
        /// pipeline, definition, resolver and source info are marked non-null, while the other
        /// arguments carry no mark.
        /// </summary>
        DataSourceMigrationSkipReason? Materialize(
            ISourceLoadPlan plan, [NotNull] IPipeline<IFromDataSourceLoader> pipeline, 
            [NotNull] ISourceTableMaterializationDefinition materializationDefinition,
            [NotNull] IParameterResolver parameterResolver, 
            [NotNull] MaterializeSourceInfo materializeSourceInfo,
            IPipelineRetrySettings pipelineRetrySettings,
            ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken);
    }
}
