/*
 * Gets the optional Tableau connection info for a model resource.
 */
using Pelvazo.Collections;
using ObmeDor.Tableau;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Tableau
{
    public interface ITableauConnectionInfoProvider
    {
        Maybe<ConnectionInfo> ConnectionInfo(IModelResourceBase modelResource);
    }
}
