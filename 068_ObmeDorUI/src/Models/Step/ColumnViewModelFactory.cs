/*
 * Builds column view models and marks whether each column is a system column. The factory is
 * registered as a single shared instance exposed through its interface.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Step;

[SingleInstance(As = new[] { typeof(IColumnViewModelFactory) })]
public class ColumnViewModelFactory : IColumnViewModelFactory
{
    private readonly IIsSystemColumnJudge _isSystemColumnJudge;

    public ColumnViewModelFactory(IIsSystemColumnJudge isSystemColumnJudge)
    {
        _isSystemColumnJudge = isSystemColumnJudge;
    }

    public IColumnViewModel Build(IColumn column, IPipeline pipeline)
    {
        // System-column status is decided from the column id together with the pipeline's loader.
        return new ColumnViewModel(column, _isSystemColumnJudge.IsSystemColumn(column.Id, pipeline.Loader));
    }
}
