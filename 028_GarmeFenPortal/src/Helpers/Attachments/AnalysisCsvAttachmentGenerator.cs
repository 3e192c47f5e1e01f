/*
 * Produces CSV attachments for resources whose type string is exactly "Analysis". A pivot-table
 * snapshot is rendered with an empty theme, so no styling is carried into the text output. The CSV
 * format provider then serialises it.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Helpers.Attachments
{
    [SingleInstance(As = new[] {typeof(IAttachmentGenerator)})]
    public class AnalysisCsvAttachmentGenerator : IAttachmentGenerator
    {
        private readonly IFormattedPivotTableSnapshotProvider formattedPivotTableSnapshotProvider;
        private readonly ICsvFormatProvider csvFormatProvider;

        public AnalysisCsvAttachmentGenerator(
            IFormattedPivotTableSnapshotProvider formattedPivotTableSnapshotProvider,
            ICsvFormatProvider csvFormatProvider)
        {
            this.formattedPivotTableSnapshotProvider = formattedPivotTableSnapshotProvider;
            this.csvFormatProvider = csvFormatProvider;
        }

        public bool SupportsResource(ResourceProperties properties)
        {
            return properties.ResourceType == "Analysis";
        }

        public IFile Create(Resource resource)
        {
            // The cast assumes every "Analysis" resource is a CellSetResource; any other type
            // throws InvalidCastException.
            var cellSetResource = (CellSetResource) resource;
            // Hierarchy captions are left out and totals on flat axes are ignored. Unlike the
            // Excel path, the shared OpenXml common settings are not applied.
            var settings = PivotTableSettings.ExcludeHierarchyCaptions | PivotTableSettings.IgnoreTotalsOnFlatAxes;
            return new CsvFile(formattedPivotTableSnapshotProvider.Create(cellSetResource, ThemeManager.Empty, settings), csvFormatProvider);
        }

        public FileFormat Format => FileFormat.Csv;
    }
}
