/*
 * Import brings a DisconnectedResourceSet into a destination with a ConflictResolution, TryImport
 * targets a Folder, and Export turns a prepared set into bytes for a chosen ExportVersion.
 */
namespace GarmeFen.Core.Resources
{
    public interface IImportExport
    {
        ImportResult Import(DisconnectedResourceSet disconnectedResourceSet, Resource destination, ConflictResolution conflictResolution);
        byte[] Export(IPreparedResourceSet preparedResourceSet, bool isSystemExport, ExportVersion exportVersion);
        TryImportResult TryImport(DisconnectedResourceSet disconnectedResourceSet, Folder destination);
    }
}
