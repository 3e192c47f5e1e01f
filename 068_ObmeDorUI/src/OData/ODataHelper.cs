/*
 * Translates parsed OData query pieces into the warehouse's terms. It resolves an EDM property to
 * its quoted SQL column, and it narrows filter nodes and select items to plain top-level
 * structural properties, throwing ODataException for any other shape.
 */
using Microsoft.OData;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using Pelvazo.Collections;
using ObmeDor.Warehouse;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData
{
    internal static class ODataHelper
    {
        public static string SqlColumn(this IEdmModelMapping mapping, IEdmEntityType entityType, IEdmProperty property)
        {
            // Uses the original warehouse name recorded in the mapping when one exists, otherwise
            // the EDM property name, and quotes the result with FormatIdentifier.
            var columnName = mapping.GetOriginalPropertyName(entityType.Namespace, entityType.Name, property.Name)
                .Or(property.Name);
            return SqlQueryLowLevelBuildingBlockHelper.FormatIdentifier(columnName);
        }
        public static EdmStructuralProperty GetProperty(this SingleValueNode node)
        {
            if (!(node is SingleValuePropertyAccessNode propertyAccessNode))
            {
                throw new ODataException($"The '{node.GetType().Name}' node is not supported.");
            }

            if (!(propertyAccessNode.Property is EdmStructuralProperty property))
            {
                throw new ODataException($"The '{propertyAccessNode.Property.GetType().Name}' property is not supported.");
            }

            // Only properties read directly off the range variable pass. For example, in
            // $filter=Price gt 5 the Price node qualifies, while a property reached through a
            // complex or navigation value is rejected.
            if (!(propertyAccessNode.Source is ResourceRangeVariableReferenceNode))
            {
                throw new ODataException("Nested properties are not supported.");
            }

            return property;
        }

        public static EdmStructuralProperty GetProperty(this SelectItem item)
        {
            if (!(item is PathSelectItem pathItem))
            {
                throw new ODataException($"The '{item.GetType().Name}' select item is not supported.");
            }

            // Only the first segment of the selected path is examined. A wildcard $select=*
            // arrives as a different SelectItem type and is already rejected above.
            if (!(pathItem.SelectedPath.FirstSegment is PropertySegment propertySegment))
            {
                throw new ODataException($"The '{pathItem.SelectedPath.FirstSegment.GetType().Name}' segment is not supported.");
            }

            if (!(propertySegment.Property is EdmStructuralProperty property))
            {
                throw new ODataException($"The '{propertySegment.Property.GetType().Name}' property is not supported.");
            }

            return property;
        }

        public static IEdmType GetEntityType(this IEdmCollectionType collectionType)
        {
            return collectionType.ElementType.AsEntity().Definition;
        }
    }
}
