using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.ImportExport
{
    /// <summary>
    /// One change applied to a resource during import or export.
    /// </summary>
    public interface IResourceAction
    {
        /// <returns>True if applied and saved, false otherwise</returns>
        bool Execute(Resource resource);
    }
}
