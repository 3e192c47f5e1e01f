/*
 * Describes a configured cube: its id, connection, perspectives with a settable default
 * perspective id, date key format and name, and it builds a cube connection for a given server and
 * database.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.Connections
{
    public interface IConfiguredCube
    {
        Guid Id { get; }
        ICubeConnectionInfo Connection { get; }
        IPerspectiveCollection Perspectives { get; }
        Guid DefaultPerspectiveId { get; set; }
        string DateDimensionKeyFormat { get; set; }
        LocalizableCubeString CubeName { get; }
        ICubeConnectionInfo CreateConfiguredCubeConnection(IServerConnectionInfo serverConnectionInfo, string database);
    }
}
