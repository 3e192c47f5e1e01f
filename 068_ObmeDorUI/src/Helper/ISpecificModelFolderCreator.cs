/*
 * Declares creating a resource folder with no inputs.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Helper;

public interface ISpecificModelFolderCreator{
    Folder CreateFolder();
}
