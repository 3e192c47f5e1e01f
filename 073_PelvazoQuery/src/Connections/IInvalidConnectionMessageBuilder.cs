/*
 * Builds invalid-connection message strings for either a server or a cube connection; the factory
 * creates a builder from a server connection.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    public interface IInvalidConnectionMessageBuilder
    {
        string InvalidConnectionMessage(IServerConnectionInfo serverConnectionInfo);

        string InvalidConnectionMessage(ICubeConnectionInfo cubeConnectionInfo);
    }

    public interface IInvalidConnectionMessageBuilderFactory
    {
        IInvalidConnectionMessageBuilder CreateBuilder(IServerConnectionInfo connectionInfo);
    }
}
