/*
 * Represents the job that materializes the source of a pipeline whose loader is a data source
 * query. It hands the base job the loader's resolved data source. It also fills the base's hooks
 * with visitor dispatch, a parameter resolver created for that data source, and the loader's own
 * source load settings.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.IncrementalLoad;

public class MaterializeFromDataSourceQueryLoaderSourceJob : MaterializeFromDataSourceLoaderSourceJob, IMaterializeFromDataSourceQueryLoaderSourceJob
{
    private readonly IDataSourceParameterResolverFactory factory;

    /// <summary>
    /// The data source is resolved from the loader before this constructor body runs, so Pipeline
    /// is still unset while the base constructor executes.
    /// </summary>
    public MaterializeFromDataSourceQueryLoaderSourceJob(IPipeline<IFromDataSourceQueryLoader> pipeline,
        ISourceTableMaterializationDefinition materializationDefinition, ISourceLoadPlanResolver sourceLoadPlanResolver,
        Processing.ModelProcessOptions modelProcessOptions, Processing.ProcessOptions processOptions,
        IRepositoryUpdatingDataSourceMaterializer dataSourceMaterializer, IDataSourceParameterResolverFactory factory)
        : base(pipeline, materializationDefinition, sourceLoadPlanResolver, modelProcessOptions, processOptions,
            dataSourceMaterializer, pipeline.Loader.DataSource.Resolve())
    {
        Pipeline = pipeline;
        this.factory = factory;
    }

    public IPipeline<IFromDataSourceQueryLoader> Pipeline { get; }

    public override T Accept<T>(IMaterializeSourceJobVisitor<T> visitor)
        => visitor.Visit(this);

    protected override IParameterResolver ParameterResolver()
        => factory.Create(DataSource);

    protected override DerivedSourceLoadSettings SourceLoadSettings()
        => Pipeline.Loader.SourceLoadSettings;
}
