/*
 * Shared Excel export used by format-specific generators. Each resource gets its own theme
 * manager, so styling follows the resource. The snapshot is built with caller-supplied settings,
 * and a title image is rendered for the current user. All of this is packaged as an OpenXml file
 * through the Excel format provider. Callers combine CommonSettings with their own flags before
 * calling Create.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Helpers.Attachments
{
    public class OpenXmlAttachmentGenerator : IOpenXmlAttachmentGenerator
    {
        private readonly GarmeFen.Resources.Themes.IThemeManagerFactory themeManagerFactory;
        private readonly ResourceTitleAsImageProvider titleProvider;
        private readonly IUserProvider userProvider;
        private readonly IFormattedPivotTableSnapshotProvider formattedPivotTableSnapshotProvider;
        private readonly ExcelFormatProvider excelFormatProvider;

        public OpenXmlAttachmentGenerator(
            GarmeFen.Resources.Themes.IThemeManagerFactory themeManagerFactory,
            ResourceTitleAsImageProvider titleProvider,
            IUserProvider userProvider,
            IFormattedPivotTableSnapshotProvider formattedPivotTableSnapshotProvider,
            ExcelFormatProvider excelFormatProvider)
        {
            this.themeManagerFactory = themeManagerFactory;
            this.titleProvider = titleProvider;
            this.userProvider = userProvider;
            this.formattedPivotTableSnapshotProvider = formattedPivotTableSnapshotProvider;
            this.excelFormatProvider = excelFormatProvider;
        }

        public IFile Create(Resource resource, PivotTableSettings settings, FileFormat fileFormat)
        {
            // Only CellSetResource is handled; any other resource type throws InvalidCastException
            // here.
            var cellSetResource = (CellSetResource)resource;
            var themeManager = themeManagerFactory.Create(cellSetResource);
            var pivotTableSnapshot = formattedPivotTableSnapshotProvider.Create(cellSetResource, themeManager, settings);
            // The title is null when the resource has no title, and the file is then built without
            // one.
            var title = titleProvider.Get(cellSetResource, userProvider.User);
            return new OpenXmlFile(pivotTableSnapshot, title, excelFormatProvider);
        }

        /// <summary>
        /// Base flags meant to be OR-ed with caller-specific ones. Each read returns the same three
        /// values.
        /// </summary>
        public PivotTableSettings CommonSettings
        {
            get
            {
                return
                    PivotTableSettings.ApplyValueFormattingToTextValues |
                    PivotTableSettings.IgnoreTotalsOnFlatAxes |
                    PivotTableSettings.ResultMembersOnly;
            }
        }
    }
}
