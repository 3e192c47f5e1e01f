/*
 * Gets or creates a model folder under a parent, identified by an intra-model identifier and a
 * name.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources;

public interface IModelFolderCreator
{
    Folder GetOrCreateModelFolder(Resource parentResource, string intraModelIdentifier, string folderName);
}
