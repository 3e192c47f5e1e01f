/*
 * Builds a downloadable theme package from a name and up to six accent colours. The theme exists
 * only in memory, as a public-folder Color theme created by the system user. It is handed to the
 * export file creator as the only resource, and the returned file data is sent back through the
 * download notifier.
 */
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ThemeController : Controller
    {
        public ThemeController(IResourceExportFileCreator exportFileCreator, IOrganization organization,
            IDownloadNotifier downloadNotifier)
        {
            this.exportFileCreator = exportFileCreator;
            this.organization = organization;
            this.downloadNotifier = downloadNotifier;
        }

        [HttpGet]
        public FileContentResult CreateThemePackage(string name, params string[] accent)
        {
            return downloadNotifier.NotifyAfter(() =>
            {
                var theme = new Theme
                {
                    Name = new Core.Localization.LocalizableString(name),
                    CreatedBy = InternalUsers.SystemUser,
                    Parent = organization.PublicFolder,
                    ApplicableResourceTypes = {"Color"},
                    [ThemeComponents.BaseComponent.Accent1] = Accent(0),
                    [ThemeComponents.BaseComponent.Accent2] = Accent(1),
                    [ThemeComponents.BaseComponent.Accent3] = Accent(2),
                    [ThemeComponents.BaseComponent.Accent4] = Accent(3),
                    [ThemeComponents.BaseComponent.Accent5] = Accent(4),
                    [ThemeComponents.BaseComponent.Accent6] = Accent(5)
                };

                // This local function captures the accent array, so the initializer above can call
                // it before its declaration.
                string Accent(int index)
                {
                    return accent.ElementAtOrDefault(index) ?? "#000000";
                }

                var preparedExportResourceSet =
                    new DirectlyPreparedExportResourceSet(theme.ToEnumerable(), Enumerable.Empty<Resource>());

                // A single theme with no other resources goes into the package, written in the
                // latest export version.
                var file = exportFileCreator.Create(preparedExportResourceSet,
                    false, ExportVersion.Latest);

                // The file name, MIME type and bytes all come from the export file creator's
                // result.
                return File(file.Data, file.MimeType, file.FileName);
            });
        }

        private readonly IResourceExportFileCreator exportFileCreator;
        private readonly IOrganization organization;
        private readonly IDownloadNotifier downloadNotifier;
    }
}
