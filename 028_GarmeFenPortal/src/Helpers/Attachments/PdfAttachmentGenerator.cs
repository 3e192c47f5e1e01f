/*
 * Produces PDF attachments for any resource type implementing IPrintable. Cell-set resources are
 * checked against the export cell limit before the printer is called.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers.ExportCellLimits;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.Attachments
{
    [InstancePerDependency(As = new[] { typeof(IAttachmentGenerator) })]
    public class PdfAttachmentGenerator : IAttachmentGenerator
    {
        private readonly IFilePrinter<Resource> printer;
        private readonly IResourceTypeInfoManager typeInfoManager;
        private readonly IExportFileCellLimiter exportFileCellLimiter;

        public PdfAttachmentGenerator(IFilePrinter<Resource> printer, IResourceTypeInfoManager typeInfoManager, IExportFileCellLimiter exportFileCellLimiter)
        {
            this.printer = printer;
            this.typeInfoManager = typeInfoManager;
            this.exportFileCellLimiter = exportFileCellLimiter;
        }

        public IFile Create(Resource resource)
        {
            // Only cell sets are size-checked. Other printable resources go straight to the
            // printer.
            if (resource is CellSetResource cellSetResource)
            {
                exportFileCellLimiter.EnsureBelowCellLimit(cellSetResource);
            }
            // The resource's current name value becomes the first argument to the printer.
            return printer.Print(resource.Name.Value, resource);
        }

        public bool SupportsResource(ResourceProperties properties)
        {
            // Support is decided by the CLR type registered for the type string, not by the string
            // itself.
            return typeof(IPrintable).IsAssignableFrom(typeInfoManager.GetType(properties.ResourceType));
        }

        public FileFormat Format => FileFormat.Pdf;
    }
}
