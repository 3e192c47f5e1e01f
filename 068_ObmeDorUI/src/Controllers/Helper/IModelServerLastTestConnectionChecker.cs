/*
 * Returns a yes/no verdict on whether a legacy model server needs a connection test.
 */
using ObmeDor.Core.ModelServers;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IModelServerLastTestConnectionChecker
    {
        bool NeedsTestConnection(ILegacyModelServer modelServer);
    }
}
