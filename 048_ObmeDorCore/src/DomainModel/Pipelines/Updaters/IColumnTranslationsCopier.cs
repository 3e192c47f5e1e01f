/*
 * Declares copying translations for an IColumn from a source pipeline to a target pipeline.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IColumnTranslationsCopier
{
    void CopyTranslations(IPipeline sourcePipeline, IPipeline targetPipeline, IColumn columnId);
}
