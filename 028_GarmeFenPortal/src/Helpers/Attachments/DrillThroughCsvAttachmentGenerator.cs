/*
 * Produces CSV attachments for drill-through cell sets. SupportsResource accepts a resource only
 * when its type string is DrillThroughCellSet. Create casts the resource to a cell set and builds
 * a formatted pivot table snapshot with an empty theme and one series per column. It then wraps
 * that snapshot with the CSV format provider in a CsvFile.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Helpers.Attachments
{
	[SingleInstance(As = new[] { typeof(IAttachmentGenerator) })]
	public class DrillThroughCsvAttachmentGenerator : IAttachmentGenerator
	{
		private readonly IFormattedPivotTableSnapshotProvider _formattedPivotTableSnapshotProvider;
		private readonly ICsvFormatProvider _csvFormatProvider;

		public DrillThroughCsvAttachmentGenerator(
			IFormattedPivotTableSnapshotProvider formattedPivotTableSnapshotProvider,
			ICsvFormatProvider csvFormatProvider)
		{
			_formattedPivotTableSnapshotProvider = formattedPivotTableSnapshotProvider;
			_csvFormatProvider = csvFormatProvider;
		}

		public bool SupportsResource(ResourceProperties properties)
		{
			return properties.ResourceType == "DrillThroughCellSet";
		}

		public IFile Create(Resource resource)
		{
			// The direct cast throws InvalidCastException for any resource that is not a
			// CellSetResource.
			var cellSetResource = (CellSetResource) resource;
			var tableSnapshot = _formattedPivotTableSnapshotProvider.Create(cellSetResource, ThemeManager.Empty, PivotTableSettings.SeriesPerColumn);
			return new CsvFile(tableSnapshot, _csvFormatProvider);
		}

		public FileFormat Format => FileFormat.Csv;
	}
}
