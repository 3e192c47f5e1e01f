/*
 * Gets the optional Tableau connection info that is configured on the model server itself.
 */
using Pelvazo.Collections;
using ObmeDor.Tableau;

namespace ObmeDor.UI.Tableau
{
    public interface ITableauModelServerConnectionInfoProvider
    {
        Maybe<ConnectionInfo> ConnectionInfo();
    }
}
