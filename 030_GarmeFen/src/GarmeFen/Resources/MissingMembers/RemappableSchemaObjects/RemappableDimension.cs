/*
 * Wraps a Dimension query part so that the shared unique-name remapping in the base class can run
 * on it. Visitors are sent to their Dimension case, and replacements are looked up among the cube
 * definition's dimensions.
 */
using System;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.MissingMembers.RemappableSchemaObjects
{
    /// <summary>
    /// Remapping object for <see cref="Dimension"/>.
    /// </summary>
    internal class RemappableDimension : RemappableUniqueNameQueryPart
    {
        public RemappableDimension(Dimension queryPart) : base(queryPart)
        {
            if (queryPart == null)
            {
                throw new ArgumentNullException(nameof(queryPart));
            }
        }

        public override T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor)
        {
            return visitor.Dimension(this);
        }

        protected override IUniqueNameCubeObject GetReplacement(ICubeDefinition cubeDefinition, string uniqueName)
        {
            // A null result makes the base RemapUniqueName return false and leaves the query part
            // unchanged.
            return cubeDefinition.GetDimension(uniqueName);
        }
    }
}
