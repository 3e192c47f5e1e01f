/*
 * Maps query field and template types to icon content paths and answers type questions about
 * fields. It also helps render template instances by expanding generated fields into numbered
 * names and by choosing and ordering the renderable fields. The icon lookups are layered:
 * GetPlaceholderImagePath handles set-list, formula and member-list placeholders and passes every
 * other type to GetFieldImagePath, which returns null for types it does not list.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    public static class FunctionExtensions
    {
        /// <summary>
        /// Set lists get different icons as placeholders and as fields: SetList and
        /// DrillthroughOverrideSetList get the set placeholder image here but the named-set image
        /// from GetFieldImagePath.
        /// </summary>
        public static ContentPath GetPlaceholderImagePath(this FieldType type)
        {
            switch (type)
            {
                case FieldType.SetList:
                case FieldType.CalculationSetList:
                case FieldType.DrillthroughOverrideSetList:
                    return PortalContent.Images_SetPlaceholder_svg;
                case FieldType.FormulaSetList:
                case FieldType.CalculatedMember:
                    return PortalContent.Images_FormulaPlaceholder_svg;
                case FieldType.MemberList:
                    return DimensionTreeImagePathProvider.MemberImagePath;
                default:
                    // Unlisted types such as ListGenerator and TupleGenerator end with null from
                    // GetFieldImagePath.
                    return GetFieldImagePath(type);
            }
        }

        /// <summary>
        /// Returns null for unlisted types such as CalculationSetList, ListGenerator and
        /// TupleGenerator, so callers must handle a missing icon.
        /// </summary>
        public static ContentPath GetFieldImagePath(this FieldType type)
        {
            switch (type)
            {
                case FieldType.Dimension:
                    return DimensionTreeImagePathProvider.DimensionImagePath;
                case FieldType.Hierarchy:
                    return DimensionTreeImagePathProvider.HierarchyImagePath;
                case FieldType.Level:
                    return DimensionTreeImagePathProvider.Level3ImagePath;
                case FieldType.Measure:
                    return DimensionTreeImagePathProvider.MeasureImagePath;
                case FieldType.DimensionAttribute:
                    return DimensionTreeImagePathProvider.AttributeImagePath;
                case FieldType.MeasureGroup:
                    return DimensionTreeImagePathProvider.MeasureGroupImagePath;
                case FieldType.MemberProperty:
                    return DimensionTreeImagePathProvider.MemberPropertyImagePath;
                case FieldType.Member:
                    return DimensionTreeImagePathProvider.MemberImagePath;
                case FieldType.ReferenceMember:
                    return DimensionTreeImagePathProvider.MemberReferenceImagePath;
                case FieldType.Tuple:
                    return DimensionTreeImagePathProvider.TupleImagePath;
                case FieldType.SetList:
                case FieldType.DrillthroughOverrideSetList:
                    return DimensionTreeImagePathProvider.PelvazoNamedSetImagePath;
                case FieldType.FormulaSetList:
                case FieldType.CalculatedMember:
                    return DimensionTreeImagePathProvider.PelvazoCalculatedMemberImagePath;
                case FieldType.Color:
                    return PortalContent.Controls_UserControls_ResourceControls_Images_Color_svg;
                case FieldType.Boolean:
                    return PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_BooleanTemplate_svg;
                case FieldType.MemberSelect:
                    return PortalContent.Controls_QueryDesigners_TemplateInstanceEditors_DropDown_svg;
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// True only for the plain cube object and member types; set lists, tuples, formulas and
        /// value types such as Color and Boolean give false.
        /// </summary>
        public static bool IsSingleQueryPartField(this FieldType type)
        {
            switch (type)
            {
                case FieldType.Dimension:
                case FieldType.Hierarchy:
                case FieldType.Level:
                case FieldType.Measure:
                case FieldType.DimensionAttribute:
                case FieldType.MeasureGroup:
                case FieldType.MemberProperty:
                case FieldType.Member:
                case FieldType.ReferenceMember:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsCalculationSetListField(this FieldType type)
        {
            return type == FieldType.CalculationSetList;
        }

        public static bool IsDrillthroughOverrideSetListField(this FieldType type)
        {
            return type == FieldType.DrillthroughOverrideSetList;
        }

        public static bool IsSetListField(this FieldType type)
        {
            return type == FieldType.SetList;
        }

        public static bool IsTupleField(this FieldType type)
        {
            return type == FieldType.Tuple;
        }

        /// <summary>
        /// ListGenerator counts as a formula field, while TupleGenerator does not.
        /// </summary>
        public static bool IsFormulaField(this FieldType type)
        {
            return type.IsOneOf(FieldType.Boolean, FieldType.FormulaSetList, FieldType.ListGenerator);
        }

        /// <summary>
        /// Every unlisted template type falls through to the generic expression template icon
        /// instead of null, unlike GetFieldImagePath.
        /// </summary>
        public static ContentPath GetImagePath(this TemplateType type)
        {
            switch (type)
            {
                case TemplateType.FormulaSet:
                    return DimensionTreeImagePathProvider.PelvazoNamedSetImagePath;
                case TemplateType.Member:
                    return DimensionTreeImagePathProvider.MemberImagePath;
                case TemplateType.CalculatedMember:
                    return DimensionTreeImagePathProvider.PelvazoCalculatedMemberImagePath;
                case TemplateType.Boolean:
                case TemplateType.BooleanOperator:
                    return PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_BooleanTemplate_svg;
                default:
                    return PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_IconExpressionTemplate_svg;
            }
        }

        /// <summary>
        /// Expands a ListGenerator or TupleGenerator field into numbered field names starting at 1,
        /// taking the count from the instance value stored under the same key.
        /// </summary>
        public static IEnumerable<(string fieldName, int generatedFieldIndex)> GeneratedFields(this Pelvazo.Query.QueryParts.TypedTemplateInstance templateInstance, string fieldKey)
        {
            var field = templateInstance.Fields.Get(fieldKey);

            // A missing field and a field of any other type both throw.
            if (!(field != null && field.FieldType == FieldType.ListGenerator || (field != null && field.FieldType == FieldType.TupleGenerator)))
            {
                throw new System.InvalidOperationException("Not a generated field");
            }

            var numFields = templateInstance.GetInstanceValue(fieldKey)?.ToString() ?? string.Empty;
            // A missing or non-numeric value defaults to 4 fields. For key Row and value 3 the
            // result is (Row1,1), (Row2,2), (Row3,3), and a value of 0 yields nothing.
            var max = int.TryParse(numFields, out int n) ? n : 4;
            return Enumerable.Range(1, max).Select(i => (fieldKey + i, i));
        }

        /// <summary>
        /// Drops fields that are not renderable and orders the rest with a FieldSorter given the
        /// instance's default field; both steps run lazily when the result is enumerated.
        /// </summary>
        public static IOrderedEnumerable<KeyValuePair<string, ExpressionTemplateField>> FieldsForRendering(this Pelvazo.Query.QueryParts.TypedTemplateInstance typedTemplateInstance)
        {
            return typedTemplateInstance.Fields
                .Where(kvp => typedTemplateInstance.TemplateInstance.FieldIsRenderable(kvp.Key))
                .OrderBy(t => t, new FieldSorter(typedTemplateInstance.TemplateInstance.DefaultField));
        }

        public static bool FieldIsRenderable(this ExpressionTemplateInstance templateInstance, string fieldName)
        {
            return !(templateInstance.IsReferenceTemplate && fieldName == templateInstance.DefaultField)
                && !(templateInstance.TemplateResource.Id == SystemResources.Pin && fieldName == "@Previous");
        }
    }
}
