/*
 * Builds the list of download choices offered for a resource. The list is empty when the current
 * user may not distribute the resource or the simple pivot view switch is on. Otherwise, the
 * resource's attachment generators for that user yield one item per file format, with HTML
 * excluded. Each item's text and tooltip come from the format's localized strings, and its icons
 * come from two static lookup tables keyed by format.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using static GarmeFen.Portal.PortalContent;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Printing
{
    /// <summary>
    /// Registered per dependency, so each consumer gets a new instance.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IDownloadOptionItemProvider) })]
    public class DownloadOptionItemProvider : IDownloadOptionItemProvider
    {
        private readonly IResourceAttachmentDispatcher resourceAttachmentDispatcher;
        private readonly IUserProvider userProvider;
        private readonly ISecurityService securityService;

        public DownloadOptionItemProvider(IResourceAttachmentDispatcher resourceAttachmentDispatcher, IUserProvider userProvider, ISecurityService securityService)
        {
            this.resourceAttachmentDispatcher = resourceAttachmentDispatcher;
            this.userProvider = userProvider;
            this.securityService = securityService;
        }

        public IReadOnlyList<DownloadOptionItem> DownloadItems(ResourceProperties resource)
        {
            // Either condition alone returns an empty array before any generator is looked up.
            if (!securityService.CanDistribute(resource, userProvider.User) || PortalSwitch.SimplePivotView.Enabled)
            {
                return new DownloadOptionItem[0];
            }
            return resourceAttachmentDispatcher.GetGeneratorsFor(resource, userProvider.User)
                .Where(g => g.Format != FileFormat.HTML) // we don't want allow to print as HTML
                .DistinctBy(g => g.Format)
                .Select(AttachmentGeneratorOptionItem)
                .ToList();
        }

        // If this lookup yields null for a format, the ?. call below leaves IconClass null instead
        // of throwing.
        private static readonly Dictionary<FileFormat, ContentPath> DownloadIconClasses = new Dictionary<FileFormat, ContentPath>
        {
            {FileFormat.Pdf, Images_Sprited_pdf_blob_svg},
            {FileFormat.Excel, Images_Sprited_excel_blob_svg},
            {FileFormat.Csv, Controls_UserControls_ResourceControls_CellSets_Images_ShowPivotTable_svg },
            {FileFormat.ChartImage, Controls_UserControls_ResourceControls_Charts_Images_ChartExport_svg}
        };

        private static readonly Dictionary<FileFormat, string> DownloadIconNames = new Dictionary<FileFormat, string>
        {
            { FileFormat.Pdf, IconNames.Pdf },
            { FileFormat.Excel, IconNames.Excel },
            {FileFormat.Csv, IconNames.Csv },
            {FileFormat.ChartImage, IconNames.ChartFile }
        };

        // Id and ActionName both carry the format's enum name, such as "Pdf", so the chosen action
        // maps straight back to the format.
        private static DownloadOptionItem AttachmentGeneratorOptionItem(IAttachmentGenerator generator)
        {
            var iconClass = DownloadIconClasses.Get(generator.Format);
            var iconName = DownloadIconNames.Get(generator.Format);
            return new DownloadOptionItem
            {
                Id = generator.Format.ToString(),
                Text = generator.Format.GetLocalized(),
                ToolTip = generator.Format.GetLocalizedDescription(),
                Icon = iconName,
                IconClass = iconClass?.CssClass(),
                ActionName = generator.Format.ToString()
            };
        }
    }
}
