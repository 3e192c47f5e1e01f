/*
 * GetOrCreate returns a branding Folder in one call.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Helpers.Branding;

public interface IBrandingFolderProvider
{
    Folder GetOrCreate();
}
