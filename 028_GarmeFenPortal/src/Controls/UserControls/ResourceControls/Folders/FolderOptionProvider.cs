/*
 * Builds the folder ribbon's import/export options. An Export button goes on the home tab, and an
 * Import Existing button lists the folder's pending imports. Pending imports are the child
 * resource properties whose type is the import type. Each one becomes a removable gallery entry
 * under the button, and the button is enabled only when at least one exists.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.OptionItemTypes.Folder;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;
using Import = GarmeFen.Resources.ImportExport.Import;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders
{
    public static class FolderOptionProvider
    {
        /// <summary>
        /// Export is added disabled, with sort order 62, in the import/export group.
        /// </summary>
        public static void PopulateHomeTab(PelvazoOptionItemBase tabHome)
        {
            RibbonItem importExportGroup = new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(Export),
                Text = Pelvazo.Web.Core.Localization.FolderText.Label_Export,
                ToolTip = Pelvazo.Web.Core.Localization.FolderText.ToolTip_Export,
                Group = UserControlText.Group_ImportExport,
                SortOrder = 62,
                Enabled = false,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Export_svg
            };

            tabHome.Items.Add(importExportGroup);
        }

        public static RibbonItem CreateImportExistingItem(Core.Resources.Resource resource)
        {
            // ToList runs the child query and filter once, because the private overload enumerates
            // the sequence twice: once in Any and once when the items are added.
            return CreateImportExistingItem(resource.GetChildResourceProperties()
                .Where(p => p.ResourceType == Import.ImportTypeName)
                .ToList());
        }

        private static RibbonItem CreateImportExistingItem(IEnumerable<ResourceProperties> pendingImportProperties)
        {
            // The Select is deferred, so items are created only when AddRange enumerates them,
            // each from its zero-based position.
            IEnumerable<RibbonItem> pendingImportsGalleryItems = pendingImportProperties
                .Select((p, i) => CreatePendingImportItem(p, 3, i));

            // When the filtered list is empty, the button is disabled and gets no gallery items.
            RibbonItem btnImportExisting = new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(ImportExisting),
                Text = Pelvazo.Web.Core.Localization.FolderText.Label_ImportExisting,
                ToolTip = Pelvazo.Web.Core.Localization.FolderText.ToolTip_ImportExisting,
                DisplayTargets = OptionDisplayTargets.Ribbon,
                Group = UserControlText.Group_ImportExport,
                Size = OptionItemSize.Big,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Import_svg,
                SortOrder = 2,
                Enabled = pendingImportProperties.Any(),
            };

            btnImportExisting.Items.AddRange(pendingImportsGalleryItems);
            return btnImportExisting;
        }

        private static RibbonItem CreatePendingImportItem(ResourceProperties pendingImport, int sortOrder, int index)
        {
            // Entries share the button's Name, are told apart by IdSuffix, and carry the resource
            // Id as their Value for the server handler. For example, index 2 gets IdSuffix "2" and
            // SortOrder 3 + 2 = 5.
            return new RibbonRemovableOptionItem(EventHandlerLocation.Server)
            {
                Name = typeof(ImportExisting),
                IdSuffix = index.ToPlainString(),
                Text = pendingImport.Name.Value,
                Value = pendingImport.Id.ToString(),
                DisplayTargets = OptionDisplayTargets.Ribbon,
                Group = UserControlText.Group_ImportExport,
                Size = OptionItemSize.VerySmall,
                SortOrder = sortOrder + index,
                Enabled = true
            };
        }
    }
}
