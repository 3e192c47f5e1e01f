/*
 * Lays out a disconnected resource set as a list of zip items.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.ImportExport;

public interface IZipFolderStructureGenerator
{
	List<ZipItem> GetZipItems(DisconnectedResourceSet resources);
}
