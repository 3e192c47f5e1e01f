/*
 * Holds string constants naming SVG image resources under ObmeDor.UI.Images. Each constant name is
 * the resource path after the ObmeDor.UI prefix, with every dot and hyphen turned into an
 * underscore: for example ObmeDor.UI.Images.Help.Union.svg becomes Images_Help_Union_svg. Using a
 * constant instead of a literal makes a misspelled resource name a compile error rather than a
 * failed lookup at run time.
 */
namespace ObmeDor.UI {
	public static class ResourceNames {
		/// <summary>
		/// Because these are const fields, C# copies each value into every calling assembly at
		/// compile time, so changing a value here has no effect on already built dependents until
		/// they are rebuilt.
		/// </summary>
		public const string Images_AddDataSource_svg = "ObmeDor.UI.Images.AddDataSource.svg";
		public const string Images_Apply_svg = "ObmeDor.UI.Images.Apply.svg";
		public const string Images_Attribute_svg = "ObmeDor.UI.Images.Attribute.svg";
		public const string Images_Authorize_svg = "ObmeDor.UI.Images.Authorize.svg";
		public const string Images_AutoFill_svg = "ObmeDor.UI.Images.AutoFill.svg";
		/// <summary>
		/// BinaryDataType through StringDataType form a set of images named after data types:
		/// Binary, Boolean, Date, DateTime, Integer, Numeric, Picklist and String.
		/// </summary>
		public const string Images_BinaryDataType_svg = "ObmeDor.UI.Images.BinaryDataType.svg";
		public const string Images_BooleanDataType_svg = "ObmeDor.UI.Images.BooleanDataType.svg";
		public const string Images_Calculation_svg = "ObmeDor.UI.Images.Calculation.svg";
		public const string Images_Cancel_svg = "ObmeDor.UI.Images.Cancel.svg";
		public const string Images_ClearPrimaryKey_svg = "ObmeDor.UI.Images.ClearPrimaryKey.svg";
		public const string Images_ColumnAdd_svg = "ObmeDor.UI.Images.ColumnAdd.svg";
		public const string Images_ColumnSelection_svg = "ObmeDor.UI.Images.ColumnSelection.svg";
		public const string Images_CreateModel_svg = "ObmeDor.UI.Images.CreateModel.svg";
		public const string Images_Custom_svg = "ObmeDor.UI.Images.Custom.svg";
		public const string Images_DatabaseWithCog_svg = "ObmeDor.UI.Images.DatabaseWithCog.svg";
		public const string Images_DatabaseWithSpanner_svg = "ObmeDor.UI.Images.DatabaseWithSpanner.svg";
		public const string Images_DataSourceGeneric_svg = "ObmeDor.UI.Images.DataSourceGeneric.svg";
		public const string Images_DateDataType_svg = "ObmeDor.UI.Images.DateDataType.svg";
		public const string Images_DateTimeDataType_svg = "ObmeDor.UI.Images.DateTimeDataType.svg";
		/// <summary>
		/// Dimension.Grey is a dotted file name, yet it flattens to Dimension_Grey exactly as a
		/// subfolder named Dimension would, so the constant name alone cannot tell the two apart.
		/// </summary>
		public const string Images_Dimension_Grey_svg = "ObmeDor.UI.Images.Dimension.Grey.svg";
		public const string Images_DownloadPreview_svg = "ObmeDor.UI.Images.DownloadPreview.svg";
		public const string Images_Drillthrough_svg = "ObmeDor.UI.Images.Drillthrough.svg";
		/// <summary>
		/// The hyphen in Finished-light also becomes an underscore; this resource and
		/// Images_Finished_svg on the next line are two distinct files.
		/// </summary>
		public const string Images_Finished_light_svg = "ObmeDor.UI.Images.Finished-light.svg";
		public const string Images_Finished_svg = "ObmeDor.UI.Images.Finished.svg";
		/// <summary>
		/// The four Help entries share a Help. prefix in their resource path, giving
		/// Help_Aggregate, Help_Lookup, Help_Union and Help_Unpivot; they are distinct from
		/// Images_Lookup_svg.
		/// </summary>
		public const string Images_Help_Aggregate_svg = "ObmeDor.UI.Images.Help.Aggregate.svg";
		public const string Images_Help_Lookup_svg = "ObmeDor.UI.Images.Help.Lookup.svg";
		public const string Images_Help_Union_svg = "ObmeDor.UI.Images.Help.Union.svg";
		public const string Images_Help_Unpivot_svg = "ObmeDor.UI.Images.Help.Unpivot.svg";
		public const string Images_Hierarchy_svg = "ObmeDor.UI.Images.Hierarchy.svg";
		public const string Images_Hourglass_svg = "ObmeDor.UI.Images.Hourglass.svg";
		public const string Images_IntegerDataType_svg = "ObmeDor.UI.Images.IntegerDataType.svg";
		public const string Images_Key_svg = "ObmeDor.UI.Images.Key.svg";
		public const string Images_Level_svg = "ObmeDor.UI.Images.Level.svg";
		public const string Images_Lookup_svg = "ObmeDor.UI.Images.Lookup.svg";
		public const string Images_MakePrimaryKey_svg = "ObmeDor.UI.Images.MakePrimaryKey.svg";
		public const string Images_Measure_svg = "ObmeDor.UI.Images.Measure.svg";
		public const string Images_MemberProperty_svg = "ObmeDor.UI.Images.MemberProperty.svg";
		public const string Images_Merge_svg = "ObmeDor.UI.Images.Merge.svg";
		public const string Images_Model_svg = "ObmeDor.UI.Images.Model.svg";
		public const string Images_ModellerDownload_svg = "ObmeDor.UI.Images.ModellerDownload.svg";
		public const string Images_ModellerUpload_svg = "ObmeDor.UI.Images.ModellerUpload.svg";
		public const string Images_ModelServer_svg = "ObmeDor.UI.Images.ModelServer.svg";
		public const string Images_ModifyingProcessScript_svg = "ObmeDor.UI.Images.ModifyingProcessScript.svg";
		public const string Images_MsSqlServerLogo_svg = "ObmeDor.UI.Images.MsSqlServerLogo.svg";
		public const string Images_NewModel_svg = "ObmeDor.UI.Images.NewModel.svg";
		public const string Images_Not_svg = "ObmeDor.UI.Images.Not.svg";
		public const string Images_NumericDataType_svg = "ObmeDor.UI.Images.NumericDataType.svg";
		public const string Images_ParentChildHierarchy_svg = "ObmeDor.UI.Images.ParentChildHierarchy.svg";
		public const string Images_PicklistDataType_svg = "ObmeDor.UI.Images.PicklistDataType.svg";
		public const string Images_Pipeline_svg = "ObmeDor.UI.Images.Pipeline.svg";
		public const string Images_PipelineDimension_svg = "ObmeDor.UI.Images.PipelineDimension.svg";
		public const string Images_PipelineMeasure_svg = "ObmeDor.UI.Images.PipelineMeasure.svg";
		/// <summary>
		/// Separate image from both PipelineMeasure and PipelineDimension above; each combination
		/// maps to its own file.
		/// </summary>
		public const string Images_PipelineMeasureDimension_svg = "ObmeDor.UI.Images.PipelineMeasureDimension.svg";
		public const string Images_Pivot_svg = "ObmeDor.UI.Images.Pivot.svg";
		public const string Images_PopupArrow_svg = "ObmeDor.UI.Images.PopupArrow.svg";
		public const string Images_PreviewIsFromSample_svg = "ObmeDor.UI.Images.PreviewIsFromSample.svg";
		public const string Images_Previous_svg = "ObmeDor.UI.Images.Previous.svg";
		public const string Images_PrimaryKey_svg = "ObmeDor.UI.Images.PrimaryKey.svg";
		/// <summary>
		/// Plain Process and the Process-without-circle variant on the next line are separate
		/// resources; the hyphens in the latter turn into underscores in
		/// Images_Process_without_circle_svg.
		/// </summary>
		public const string Images_Process_svg = "ObmeDor.UI.Images.Process.svg";
		public const string Images_Process_without_circle_svg = "ObmeDor.UI.Images.Process-without-circle.svg";
		public const string Images_ProcessScript_svg = "ObmeDor.UI.Images.ProcessScript.svg";
		public const string Images_RefreshSourceInformation_svg = "ObmeDor.UI.Images.RefreshSourceInformation.svg";
		public const string Images_Relationship_svg = "ObmeDor.UI.Images.Relationship.svg";
		public const string Images_RelationshipInactive_svg = "ObmeDor.UI.Images.RelationshipInactive.svg";
		public const string Images_RelationshipSearch_svg = "ObmeDor.UI.Images.RelationshipSearch.svg";
		public const string Images_Role_svg = "ObmeDor.UI.Images.Role.svg";
		public const string Images_Solution_svg = "ObmeDor.UI.Images.Solution.svg";
		public const string Images_SolutionFolder_svg = "ObmeDor.UI.Images.SolutionFolder.svg";
		/// <summary>
		/// Unlike the others, sprite starts with a lowercase letter; the constant keeps the casing
		/// of the resource path exactly, so the name is Images_sprite_svg, not Images_Sprite_svg.
		/// </summary>
		public const string Images_sprite_svg = "ObmeDor.UI.Images.sprite.svg";
		public const string Images_StagingRows_svg = "ObmeDor.UI.Images.StagingRows.svg";
		public const string Images_StringDataType_svg = "ObmeDor.UI.Images.StringDataType.svg";
		public const string Images_Sweep_svg = "ObmeDor.UI.Images.Sweep.svg";
		public const string Images_SystemColumn_svg = "ObmeDor.UI.Images.SystemColumn.svg";
		public const string Images_TableEdit_svg = "ObmeDor.UI.Images.TableEdit.svg";
		public const string Images_TakeOwnership_svg = "ObmeDor.UI.Images.TakeOwnership.svg";
		public const string Images_UnifiedLayer_svg = "ObmeDor.UI.Images.UnifiedLayer.svg";
		public const string Images_UnpivotMeasure_svg = "ObmeDor.UI.Images.UnpivotMeasure.svg";
		/// <summary>
		/// Like every other entry, the value starts with ObmeDor.UI.Images. and ends with .svg, and
		/// the constant name mirrors that path with underscores.
		/// </summary>
		public const string Images_WarehouseOnlyKey_svg = "ObmeDor.UI.Images.WarehouseOnlyKey.svg";
	}
}
