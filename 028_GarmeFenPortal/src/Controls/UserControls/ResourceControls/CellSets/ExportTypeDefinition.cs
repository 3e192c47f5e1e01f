/*
 * Describes one export option as an immutable value: its file format, the option-item type used as
 * its button, an icon content path and an icon name. Five shared instances cover no format plus
 * PDF, Excel, CSV and chart image. None has no format, so Value, Name and IconName are null, and
 * Text and Description fall back to the download label.
 */
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.OptionItemTypes.Home.ExportTypes;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core;
using OptionItemTypes = GarmeFen.Portal.OptionItemTypes.Home;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets {
	public struct ExportTypeDefinition {
		private static readonly ContentPath ExportIconResourceName = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Export_svg;

		private static readonly ContentPath PdfIconResourceName =
			PortalContent.Images_Sprited_pdf_blob_svg;

		private static readonly ContentPath ExcelIconResourceName =
			PortalContent.Controls_UserControls_ResourceControls_Images_IconExcel_svg;

		private static readonly ContentPath CsvIconResourceName =
			PortalContent
				.Controls_UserControls_ResourceControls_CellSets_Images_ShowPivotTable_svg;

		private static readonly ContentPath ChartImageIconResourceName =
			PortalContent.Controls_UserControls_ResourceControls_Charts_Images_ChartExport_svg;
		/// <summary>
		/// Static fields initialise in textual order, so the icon paths above must stay declared
		/// before these instances. Otherwise the instances would capture unset paths.
		/// </summary>
		public static readonly ExportTypeDefinition None = new ExportTypeDefinition(
			ExportIconResourceName);

		public static readonly ExportTypeDefinition Pdf =
			new ExportTypeDefinition(
				FileFormat.Pdf,
				typeof(Pdf),
				PdfIconResourceName,
				IconNames.Pdf);

		public static readonly ExportTypeDefinition Excel =
			new ExportTypeDefinition(
				FileFormat.Excel,
				typeof(OpenXml),
				ExcelIconResourceName,
				IconNames.Excel);

		public static readonly ExportTypeDefinition Csv =
			new ExportTypeDefinition(
				FileFormat.Csv,
				typeof(Csv),
				CsvIconResourceName,
				IconNames.Csv);

		public static readonly ExportTypeDefinition ChartImage =
			new ExportTypeDefinition(
				FileFormat.ChartImage,
				typeof(ChartImage),
				ChartImageIconResourceName,
				IconNames.ChartFile);

		/// <summary>
		/// A null format is what marks the None definition, and every computed member branches on
		/// it.
		/// </summary>
		private readonly FileFormat? _format;

		private ExportTypeDefinition([SuppressMessage("Microsoft.Design", "CA1054")]
			ContentPath iconPath) {
			_format = null;
			Name = null;
			IconPath = iconPath;
			IconName = null;
		}

		private ExportTypeDefinition(FileFormat format, System.Type name,
			[SuppressMessage("Microsoft.Design", "CA1054")]
			ContentPath iconPath, string iconName) {
			_format = format;
			Name = name;
			IconPath = iconPath;
			IconName = iconName;
		}

		public FileFormat? Format => _format;

		/// <summary>
		/// Marks Name as the source of the button option type, identified by the type's short name.
		/// </summary>
		[OptionItemTypes.OptionTypeButton(OptionItemTypes.OptionTypeButton.TypeNameType.ShortName)]
		public System.Type Name { get; }

		/// <summary>
		/// The format's enum name as a string, or null for None.
		/// </summary>
		public string Value => Format?.ToString();

		/// <summary>
		/// Computed on each read rather than stored, so every access localises again.
		/// </summary>
		public string Text =>
			Format != null
				? Format.Value.GetLocalized()
				: CellSetText.Label_Download;

		[OptionItemTypes.OptionTextStyle(OptionItemTypes.OptionTextStyle.TextStyles.SimpleWithIcon)]
		public string Description =>
			Format != null ? Format.Value.GetLocalizedDescription() :
			CellSetText.Label_Download;

		public ContentPath IconPath { [SuppressMessage("Microsoft.Design", "CA1056")] get; }

		public string IconName { get; }
	}
}
