using Microsoft.OData.Edm;
using ObmeDor.Core.Security.Warehouse;
using Pelvazo.Collections;

namespace ObmeDor.UI.OData
{
    internal partial class EdmModelBuilder
    {
        /// <summary>
        /// One entity type per table, in the container's namespace, named by the mapping (which records the table's
        /// name for the queries); one nullable-as-the-column structural property per column whose DbType has an EDM
        /// counterpart, also registered in the mapping. Columns without a known type or without a counterpart stay out
        /// of the feed.
        /// </summary>
        private static EdmEntityType CreateEntityType(ODataTableSchema table, EdmModelMapping mapping)
        {
            var entityType = new EdmEntityType("ns", mapping.RegisterEntityType(table.Name));
            foreach (var column in table.Columns)
            {
                var kind = column.Type.HasValue ? DbToEdmTypeMappings.GetMaybe(column.Type.Value) : Maybe<EdmPrimitiveTypeKind>.Nothing;
                if (!kind.HasValue)
                {
                    continue;
                }

                entityType.AddStructuralProperty(
                    mapping.RegisterProperty(entityType.Namespace, entityType.Name, column.Name),
                    kind.Value,
                    column.Nullable);
            }

            return entityType;
        }
    }
}
