/*
 * Maps a cell set connection to cube connection info, or returns null.
 */
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Presentation.CellSets;

public interface ICellSetConnectionResolver
{
    [CanBeNull]
    ICubeConnectionInfo ResolveConnection(CellSetConnection connection);
}
