/*
 * Turns a pipeline's additional warehouse keys into column reference view models.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Pipeline;

[SingleInstance(As = new[] { typeof(IPipelineWarehouseKeysViewModelFactory) })]
public class PipelineWarehouseKeysViewModelFactory : IPipelineWarehouseKeysViewModelFactory
{
    public IEnumerable<ColumnReferenceViewModel> CreateViewModel(IPipeline pipeline)
    {
        // The Select is lazy, so each enumeration creates fresh view models.
        return pipeline.AdditionalWarehouseKeys.Select(c => new ColumnReferenceViewModel(c));
    }
}
