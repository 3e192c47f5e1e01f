/*
 * Lists the model folders that descend from a resource id.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Resources;

public interface IDescendantModelFoldersProvider
{
    IEnumerable<Folder> GetDescendantModelFolders(Guid resourceId);
}
