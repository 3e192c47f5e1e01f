namespace GarmeFen.Core.Resources.ImportExport;

/// <summary>
/// Exports resources either as an encrypted zip file for a system import or as an unencrypted zip file for a user style import.
/// </summary>
public interface IResourceExporter
{
	/// <summary>
	/// isSystemExport selects the encrypted zip; otherwise the zip is unencrypted.
	/// </summary>
	byte[] Export(DisconnectedResourceSet resourceSet, bool isSystemExport, ExportVersion exportVersion);
}
