/*
 * Exposes named localized strings for the template instance editors, one read-only property per
 * resource key. A single resource manager is created on first use from a fixed base name and this
 * class's assembly, then cached in a static field. Every property getter passes a literal key to
 * that shared manager on each read. The text therefore follows whatever culture the manager
 * resolves at the moment of the call, and nothing is held per property.
 */
using System.Reflection;
using Pelvazo.Localization;

namespace GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors
{
	/// <summary>
	/// Contains resource text strings from <c>TemplateInstanceEditorText.resx</c>.
	/// </summary>
	public static class TemplateInstanceEditorText
	{
		/// <summary>
		/// Stays null until ResourceManager is first read; after that all properties share the one
		/// instance.
		/// </summary>
		private static IResourceManager _resourceManager;

		/// <summary>
		/// Gets the resource manager.
		/// </summary>
		/// <value>The resource manager.</value>
		public static IResourceManager ResourceManager
		{
			// The null-coalescing assignment creates the manager only on first access. The base
			// name must match the resource's full name, and the assembly must be the one that
			// carries it. A provider result of null is not cached, so the next read would ask
			// again.
			get => _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors.TemplateInstanceEditorText", typeof(TemplateInstanceEditorText).Assembly));
		}

		/// <summary>
		/// Each getter's key is a separate string literal that matches the property name. Renaming
		/// a property leaves the key unchanged, and editing only the literal breaks the lookup.
		/// </summary>
		public static string AllFieldsMustBePopulatedOrMarkedAsResourceTemplateField
		{
			get => ResourceManager.GetString("AllFieldsMustBePopulatedOrMarkedAsResourceTemplateField");
		}

		public static string DeletedReferenceTo
		{
			get => ResourceManager.GetString("DeletedReferenceTo");
		}

		public static string DeletedTitle_KpiPin
		{
			get => ResourceManager.GetString("DeletedTitle_KpiPin");
		}

		public static string DeletedTitle_Member
		{
			get => ResourceManager.GetString("DeletedTitle_Member");
		}

		public static string DeletedTitle_Set
		{
			get => ResourceManager.GetString("DeletedTitle_Set");
		}

		/// <summary>
		/// The Error_ and ErrorMessage_ keys that follow are looked up afresh on every read, so a
		/// culture change takes effect at the next read without resetting anything.
		/// </summary>
		public static string Error_ExtractFailed
		{
			get => ResourceManager.GetString("Error_ExtractFailed");
		}

		public static string ErrorMessage_AcceptsOnlySingleItemAtATime
		{
			get => ResourceManager.GetString("ErrorMessage_AcceptsOnlySingleItemAtATime");
		}

		public static string ErrorMessage_AddANeedle
		{
			get => ResourceManager.GetString("ErrorMessage_AddANeedle");
		}

		public static string ErrorMessage_BasicTypesDragOnly
		{
			get => ResourceManager.GetString("ErrorMessage_BasicTypesDragOnly");
		}

		/// <summary>
		/// Keys must match the resource entries character for character, spelling included, because
		/// the manager looks them up by exact name.
		/// </summary>
		public static string ErrorMessage_BoundairesPlaceholderOnlyAcceptsBoundaryTemplates
		{
			get => ResourceManager.GetString("ErrorMessage_BoundairesPlaceholderOnlyAcceptsBoundaryTemplates");
		}

		public static string ErrorMessage_CalculatedMemberDoesNotMatchCube
		{
			get => ResourceManager.GetString("ErrorMessage_CalculatedMemberDoesNotMatchCube");
		}

		public static string ErrorMessage_CalculationPlaceholderCannotRightClickDrag
		{
			get => ResourceManager.GetString("ErrorMessage_CalculationPlaceholderCannotRightClickDrag");
		}

		public static string ErrorMessage_CloseExistingResourceTemplateField
		{
			get => ResourceManager.GetString("ErrorMessage_CloseExistingResourceTemplateField");
		}

		public static string ErrorMessage_ConditionalFormattingPlaceholderCannotDragTabFromOtherPlaceholder
		{
			get => ResourceManager.GetString("ErrorMessage_ConditionalFormattingPlaceholderCannotDragTabFromOtherPlaceholder");
		}

		public static string ErrorMessage_ConditionalFormattingPlaceholderOnlyAcceptsConditionalFormattiongTemplates
		{
			get => ResourceManager.GetString("ErrorMessage_ConditionalFormattingPlaceholderOnlyAcceptsConditionalFormattiongTemplates");
		}

		public static string ErrorMessage_ContextMenuFunctionOnly
		{
			get => ResourceManager.GetString("ErrorMessage_ContextMenuFunctionOnly");
		}

		public static string ErrorMessage_FirstAddBoundaries
		{
			get => ResourceManager.GetString("ErrorMessage_FirstAddBoundaries");
		}

		public static string ErrorMessage_FirstAddCalculation
		{
			get => ResourceManager.GetString("ErrorMessage_FirstAddCalculation");
		}

		public static string ErrorMessage_FirstProvideMeasureGroupBeforeColumns
		{
			get => ResourceManager.GetString("ErrorMessage_FirstProvideMeasureGroupBeforeColumns");
		}

		public static string ErrorMessage_FirstRemoveTheExistingNeedle
		{
			get => ResourceManager.GetString("ErrorMessage_FirstRemoveTheExistingNeedle");
		}

		public static string ErrorMessage_InlineTabStillOpen
		{
			get => ResourceManager.GetString("ErrorMessage_InlineTabStillOpen");
		}

		/// <summary>
		/// The ErrorMessage_Invalid keys cover Checkbox, Currency, Double, Formula, Int and UInt,
		/// one message for each kind of value.
		/// </summary>
		public static string ErrorMessage_InvalidCheckbox
		{
			get => ResourceManager.GetString("ErrorMessage_InvalidCheckbox");
		}

		public static string ErrorMessage_InvalidCurrency
		{
			get => ResourceManager.GetString("ErrorMessage_InvalidCurrency");
		}

		public static string ErrorMessage_InvalidDouble
		{
			get => ResourceManager.GetString("ErrorMessage_InvalidDouble");
		}

		public static string ErrorMessage_InvalidFormula
		{
			get => ResourceManager.GetString("ErrorMessage_InvalidFormula");
		}

		public static string ErrorMessage_InvalidInt
		{
			get => ResourceManager.GetString("ErrorMessage_InvalidInt");
		}

		public static string ErrorMessage_InvalidUInt
		{
			get => ResourceManager.GetString("ErrorMessage_InvalidUInt");
		}

		public static string ErrorMessage_MemberFieldOnlyAcceptsMemberTemplates
		{
			get => ResourceManager.GetString("ErrorMessage_MemberFieldOnlyAcceptsMemberTemplates");
		}

		public static string ErrorMessage_MovingNeedlesIsNotSupported
		{
			get => ResourceManager.GetString("ErrorMessage_MovingNeedlesIsNotSupported");
		}

		public static string ErrorMessage_NamedSetDoesNotMatchCube
		{
			get => ResourceManager.GetString("ErrorMessage_NamedSetDoesNotMatchCube");
		}

		public static string ErrorMessage_NotAValidObjectToPlaceInATuple
		{
			get => ResourceManager.GetString("ErrorMessage_NotAValidObjectToPlaceInATuple");
		}

		public static string ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder
		{
			get => ResourceManager.GetString("ErrorMessage_OnlySetsCanBePlacedInASetPlaceholder");
		}

		public static string ErrorMessage_OnlySingleItemPlaceholder
		{
			get => ResourceManager.GetString("ErrorMessage_OnlySingleItemPlaceholder");
		}

		public static string ErrorMessage_PlaceholderTypeDoesNotAcceptTemplates
		{
			get => ResourceManager.GetString("ErrorMessage_PlaceholderTypeDoesNotAcceptTemplates");
		}

		public static string ErrorMessage_RequiredField
		{
			get => ResourceManager.GetString("ErrorMessage_RequiredField");
		}

		public static string ErrorMessage_RequiredGeneratedField
		{
			get => ResourceManager.GetString("ErrorMessage_RequiredGeneratedField");
		}

		public static string ErrorMessage_ResourceExplorerOneAtATime
		{
			get => ResourceManager.GetString("ErrorMessage_ResourceExplorerOneAtATime");
		}

		public static string ErrorMessage_TemplatesSingleSetAtATime
		{
			get => ResourceManager.GetString("ErrorMessage_TemplatesSingleSetAtATime");
		}

		/// <summary>
		/// GeneratedNumericFieldName, the Label_ entries and the later
		/// ToolTip_ApplyGeneratedFieldCount share the same lookup path; only the key differs.
		/// </summary>
		public static string GeneratedNumericFieldName
		{
			get => ResourceManager.GetString("GeneratedNumericFieldName");
		}

		/// <summary>
		/// Label_ApplyGeneratedFieldCount pairs with ToolTip_ApplyGeneratedFieldCount further down.
		/// </summary>
		public static string Label_ApplyGeneratedFieldCount
		{
			get => ResourceManager.GetString("Label_ApplyGeneratedFieldCount");
		}

		public static string Label_CellStyleSample
		{
			get => ResourceManager.GetString("Label_CellStyleSample");
		}

		public static string Label_EnableParameter
		{
			get => ResourceManager.GetString("Label_EnableParameter");
		}

		public static string Label_ExtractCalculatedMember
		{
			get => ResourceManager.GetString("Label_ExtractCalculatedMember");
		}

		public static string Label_ExtractNamedSet
		{
			get => ResourceManager.GetString("Label_ExtractNamedSet");
		}

		public static string Label_Finish
		{
			get => ResourceManager.GetString("Label_Finish");
		}

		public static string Label_Next
		{
			get => ResourceManager.GetString("Label_Next");
		}

		public static string Label_NoItems
		{
			get => ResourceManager.GetString("Label_NoItems");
		}

		public static string Label_Previous
		{
			get => ResourceManager.GetString("Label_Previous");
		}

		public static string Label_Remove
		{
			get => ResourceManager.GetString("Label_Remove");
		}

		public static string MemberFieldsDoNotAcceptMeasures
		{
			get => ResourceManager.GetString("MemberFieldsDoNotAcceptMeasures");
		}

		/// <summary>
		/// The MenuItem_ keys are Copy, Dereference, DragCopy, FindInDimensionTree, PasteMultiple,
		/// PasteSingle, Rename and Unwrap. Dereference, DragCopy, PasteMultiple and PasteSingle
		/// also have ToolTip_ counterparts below.
		/// </summary>
		public static string MenuItem_Copy
		{
			get => ResourceManager.GetString("MenuItem_Copy");
		}

		public static string MenuItem_Dereference
		{
			get => ResourceManager.GetString("MenuItem_Dereference");
		}

		public static string MenuItem_DragCopy
		{
			get => ResourceManager.GetString("MenuItem_DragCopy");
		}

		public static string MenuItem_FindInDimensionTree
		{
			get => ResourceManager.GetString("MenuItem_FindInDimensionTree");
		}

		public static string MenuItem_PasteMultiple
		{
			get => ResourceManager.GetString("MenuItem_PasteMultiple");
		}

		public static string MenuItem_PasteSingle
		{
			get => ResourceManager.GetString("MenuItem_PasteSingle");
		}

		public static string MenuItem_Rename
		{
			get => ResourceManager.GetString("MenuItem_Rename");
		}

		public static string MenuItem_Unwrap
		{
			get => ResourceManager.GetString("MenuItem_Unwrap");
		}

		public static string NameIsARequiredField
		{
			get => ResourceManager.GetString("NameIsARequiredField");
		}

		/// <summary>
		/// The ResourceTemplateField_Caption_ and ResourceTemplateField_ToolTip_ groups pair up:
		/// each of Cancel, Delete, Description, Maximum, Minimum, Name, OK and UserInputType has
		/// both a caption and a tooltip key.
		/// </summary>
		public static string ResourceTemplateField_Caption_Cancel
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_Cancel");
		}

		public static string ResourceTemplateField_Caption_Delete
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_Delete");
		}

		public static string ResourceTemplateField_Caption_Description
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_Description");
		}

		public static string ResourceTemplateField_Caption_Maximum
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_Maximum");
		}

		public static string ResourceTemplateField_Caption_Minimum
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_Minimum");
		}

		public static string ResourceTemplateField_Caption_Name
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_Name");
		}

		public static string ResourceTemplateField_Caption_OK
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_OK");
		}

		public static string ResourceTemplateField_Caption_UserInputType
		{
			get => ResourceManager.GetString("ResourceTemplateField_Caption_UserInputType");
		}

		/// <summary>
		/// The four ResourceTemplateField_Error_ keys come in Maximum/Minimum pairs: a pair for a
		/// field type that requires a bound, and a pair for a bound that is not set.
		/// </summary>
		public static string ResourceTemplateField_Error_FieldTypeRequiresMaximum
		{
			get => ResourceManager.GetString("ResourceTemplateField_Error_FieldTypeRequiresMaximum");
		}

		public static string ResourceTemplateField_Error_FieldTypeRequiresMinimum
		{
			get => ResourceManager.GetString("ResourceTemplateField_Error_FieldTypeRequiresMinimum");
		}

		public static string ResourceTemplateField_Error_MaximumNotSet
		{
			get => ResourceManager.GetString("ResourceTemplateField_Error_MaximumNotSet");
		}

		public static string ResourceTemplateField_Error_MinimumNotSet
		{
			get => ResourceManager.GetString("ResourceTemplateField_Error_MinimumNotSet");
		}

		public static string ResourceTemplateField_ToolTip_Cancel
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_Cancel");
		}

		public static string ResourceTemplateField_ToolTip_Delete
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_Delete");
		}

		public static string ResourceTemplateField_ToolTip_Description
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_Description");
		}

		public static string ResourceTemplateField_ToolTip_Maximum
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_Maximum");
		}

		public static string ResourceTemplateField_ToolTip_Minimum
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_Minimum");
		}

		public static string ResourceTemplateField_ToolTip_Name
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_Name");
		}

		public static string ResourceTemplateField_ToolTip_OK
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_OK");
		}

		public static string ResourceTemplateField_ToolTip_UserInputType
		{
			get => ResourceManager.GetString("ResourceTemplateField_ToolTip_UserInputType");
		}

		public static string Title_TemplateField
		{
			get => ResourceManager.GetString("Title_TemplateField");
		}

		/// <summary>
		/// The ToolTip_ keys run to the end of the class and use the same uncached per-read lookup
		/// as every property above.
		/// </summary>
		public static string ToolTip_ApplyGeneratedFieldCount
		{
			get => ResourceManager.GetString("ToolTip_ApplyGeneratedFieldCount");
		}

		public static string ToolTip_CopyMultiple
		{
			get => ResourceManager.GetString("ToolTip_CopyMultiple");
		}

		public static string ToolTip_CopySingle
		{
			get => ResourceManager.GetString("ToolTip_CopySingle");
		}

		public static string ToolTip_CreateAParameterizedField
		{
			get => ResourceManager.GetString("ToolTip_CreateAParameterizedField");
		}

		public static string ToolTip_Dereference
		{
			get => ResourceManager.GetString("ToolTip_Dereference");
		}

		public static string ToolTip_DragCopy
		{
			get => ResourceManager.GetString("ToolTip_DragCopy");
		}

		public static string ToolTip_DropDownParameter
		{
			get => ResourceManager.GetString("ToolTip_DropDownParameter");
		}

		public static string ToolTip_EditParameterizedField
		{
			get => ResourceManager.GetString("ToolTip_EditParameterizedField");
		}

		public static string ToolTip_PasteMultiple
		{
			get => ResourceManager.GetString("ToolTip_PasteMultiple");
		}

		public static string ToolTip_PasteSingle
		{
			get => ResourceManager.GetString("ToolTip_PasteSingle");
		}
	}
}
