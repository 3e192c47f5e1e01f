/*
 * Says whether a model resource is warehouse-only.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public interface IWarehouseOnlyModelResourceJudge
{
    bool IsWarehouseOnly(IModelResourceBase modelResource);
}
