/*
 * Narrows the parameterized template instances found in query parts to those with at least one
 * renderable field.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query;

public class RenderableQueryParameterFinder
{
    public static IEnumerable<TypedTemplateInstance> FindParameterizedTemplateInstances(
        IEnumerable<IQueryPart> queryParts)
    {
        return QueryParameterFinder.FindParameterizedTemplateInstances(queryParts)
            .Where(IsRenderableParameter);
    }

    private static bool IsRenderableParameter(TypedTemplateInstance typedTemplateInstance)
    {
        return typedTemplateInstance.ResourceTemplateFields.Any(resourceTemplateField =>
            IsRenderableTemplateField(typedTemplateInstance, resourceTemplateField.Key,
                resourceTemplateField.Value));
    }

    private static bool IsRenderableTemplateField(TypedTemplateInstance typedTemplateInstance, string fieldKey,
        ResourceTemplateField parameterConfig)
    {
        // A key with no field or close match yields null, which falls through to false.
        var expressionTemplateField = typedTemplateInstance.GetFieldOrClosestMatch(fieldKey);
        switch (expressionTemplateField?.FieldType)
        {
            // List fields render when their input type is normal, or otherwise only when the
            // configured control is text or a member reference. Date and year-month fields always
            // render, and every other type does not.
            case FieldType.List:
            case FieldType.InList:
                switch (expressionTemplateField.UserInputFieldType)
                {
                    case UserInputType.Normal:
                        return true;
                    default:
                        switch (parameterConfig.UserInputType)
                        {
                            case ResourceTemplateFieldUserInputControlType.Text:
                            case ResourceTemplateFieldUserInputControlType.MemberReference:
                                return true;
                        }
                        break;
                }
                break;
            case FieldType.Date:
            case FieldType.YearMonth:
                return true;
        }

        return false;
    }
}
