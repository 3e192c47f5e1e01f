/*
 * Says whether a model resource is tabular.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public interface ITabularModelResourceJudge
{
    bool IsTabular(IModelResourceBase modelResource);
}
