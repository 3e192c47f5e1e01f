/*
 * For a pipeline loaded from another pipeline, resolves that source pipeline and copies the
 * translations of each of its schema columns to the loading pipeline, one column at a time,
 * through the injected column translations copier.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Copies translations from a source pipeline/columns to a target pipeline/columns.
/// </summary>
[SingleInstance(As = new[] { typeof(IPipelineColumnTranslationsCopier) })]
internal class PipelineColumnTranslationsCopier : IPipelineColumnTranslationsCopier
{
  private readonly IColumnTranslationsCopier _columnTranslationsCopier;

  public PipelineColumnTranslationsCopier(IColumnTranslationsCopier columnTranslationsCopier)
  {
    _columnTranslationsCopier = columnTranslationsCopier;
  }

  public void CopyTranslationsFromSourcePipeline(IPipeline<IFromPipelineLoader> pipeline)
  {
    // Resolve is called once, so every column is copied from the same resolved source.
    var source = pipeline.Loader.SourcePipeline.Resolve();
    foreach(var column in source.Schema.Columns)
    {
      _columnTranslationsCopier.CopyTranslations(source, pipeline, column);
    }
  }
}
