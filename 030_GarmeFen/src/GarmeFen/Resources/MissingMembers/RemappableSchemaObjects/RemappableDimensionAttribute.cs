/*
 * Wraps a DimensionAttribute query part so the schema remapping visitor can reach it as a
 * dimension attribute, and so its unique name can be matched against the cube definition's key
 * attributes.
 */
using Pelvazo.Attributes;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    internal class RemappableDimensionAttribute : RemappableUniqueNameQueryPart, IRemappableDimensionAttribute
    {
        private readonly DimensionAttribute _queryPart;

        public RemappableDimensionAttribute([NotNull] DimensionAttribute queryPart)
            : base(queryPart)
        {
            _queryPart = queryPart;
        }

        /// <inheritdoc />
        public override T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.DimensionAttribute(this);
        }

        /// <inheritdoc />
        protected override IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName)
        {
            // The replacement for a unique name is looked up among the cube's key attributes.
            return cubeDefinition.GetKeyAttribute(uniqueName);
        }

        /// <inheritdoc />
        public string DimensionUniqueName => null;

        /// <summary>
        /// Read through from the wrapped query part on every access, so it follows any later change
        /// to that part.
        /// </summary>
        public bool IsDrillThroughColumn => _queryPart.IsDrillthroughColumn;
    }
}
