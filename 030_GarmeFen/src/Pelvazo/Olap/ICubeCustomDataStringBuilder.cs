/*
 * Builds a custom-data string from server connection info.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public interface ICubeCustomDataStringBuilder
    {
        string Build(IServerConnectionInfo serverConnectionInfo);
    }
}
