using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Client.Controller.Helpers;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// The export package (.pelvazo, the file the resource explorer imports) of a prepared set, of resource ids or of
    /// root resources, written by the import/export service. Without supporting resources only the set's own
    /// resources go in. The file takes the name of the one selected resource, else "Export".
    /// </summary>
    public class ResourceExportFileCreator : IResourceExportFileCreator
    {
        private const string Extension = ".pelvazo";

        private readonly IImportExport _importExport;

        public ResourceExportFileCreator(IImportExport importExport)
        {
            _importExport = importExport;
        }

        public IFile Create(IPreparedExportResourceSet resourceSet, bool includeSupporting, ExportVersion exportVersion)
            => Create(resourceSet, includeSupporting, false, exportVersion);

        public IFile CreateSystemExport(IPreparedExportResourceSet resourceSet, bool includeSupporting, ExportVersion exportVersion)
            => Create(resourceSet, includeSupporting, true, exportVersion);

        public IFile Create(IEnumerable<System.Guid> resourceIds, bool includeSupporting, ExportVersion exportVersion)
            => Create(new PreparedExportResourceSet(resourceIds), includeSupporting, exportVersion);

        public IFile Create(IReadOnlyList<Resource> rootResources, bool includeSupporting, ExportVersion exportVersion)
            => Create(new PreparedExportResourceSet(rootResources), includeSupporting, exportVersion);

        private IFile Create(IPreparedExportResourceSet resourceSet, bool includeSupporting, bool isSystemExport, ExportVersion exportVersion)
        {
            IPreparedResourceSet exported = includeSupporting
                ? resourceSet
                : new DirectlyPreparedExportResourceSet(resourceSet.Resources, Enumerable.Empty<Resource>());
            var data = _importExport.Export(exported, isSystemExport, exportVersion);
            return new BinaryFile(FileName(resourceSet) + Extension, data);
        }

        private static string FileName(IPreparedExportResourceSet resourceSet)
        {
            var selected = resourceSet.SelectedResources.Take(2).ToList();
            return selected.Count == 1 ? selected[0].Name.Value.EscapeForWindowsFileName() : "Export";
        }
    }
}
