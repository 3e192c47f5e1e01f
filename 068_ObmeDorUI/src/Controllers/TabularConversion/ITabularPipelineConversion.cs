/*
 * Declares a pipeline conversion that reads through a model resource provider and receives the new
 * model's repository.
 */
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Controllers.TabularConversion;

public interface ITabularPipelineConversion
{
    void ConvertPipelines(IModelResourceProvider modelResourceProvider, IRepository newModelRepository);
}
