/*
 * Builds remappable wrappers for query schema parts by acting as a schema-part visitor. Each visit
 * method wraps the given part in the matching remappable type, one type per kind of part. The
 * factory is registered with Autofac as a single instance exposed as
 * IRemappableSchemaObjectFactory, and it has no fields, so one shared instance serves every
 * caller.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Resources.MissingMembers.RemappableSchemaObjects;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Resources.SchemaRemapping
{
    /// <summary>
    /// Creates <see cref="IRemappableSchemaObject"/> for query parts.
    /// </summary>
    [SingleInstance(As = new [] { typeof(IRemappableSchemaObjectFactory) })]
    public class RemappableSchemaObjectFactory : IRemappableSchemaObjectFactory, ISchemaPartVisitor<IRemappableSchemaObject>
    {
        #region ISchemaPartVisitor<IRemappableSchemaObject> Members

        public IRemappableSchemaObject MeasureGroup(MeasureGroup schemaPart)
        {
            return new RemappableMeasureGroup(schemaPart);
        }

        public IRemappableSchemaObject Measure(Measure schemaPart)
        {
            return new RemappableMeasure(schemaPart);
        }

        // No null check here; RemappableDimension, for one, throws ArgumentNullException for a
        // null part.
        public IRemappableSchemaObject Dimension(Dimension schemaPart)
        {
            return new RemappableDimension(schemaPart);
        }

        public IRemappableSchemaObject Hierarchy(Hierarchy schemaPart)
        {
            return new RemappableHierarchy(schemaPart);
        }

        public IRemappableSchemaObject DimensionAttribute(DimensionAttribute schemaPart)
        {
            return new RemappableDimensionAttribute(schemaPart);
        }

        public IRemappableSchemaObject Level(Level schemaPart)
        {
            return new RemappableLevel(schemaPart);
        }

        public IRemappableSchemaObject NamedSet(NamedSet schemaPart)
        {
            return new RemappableNamedSet(schemaPart);
        }

        public IRemappableSchemaObject Member(Member schemaPart)
        {
            return new RemappableMember(schemaPart);
        }

        // Covers schema member properties only. The Name and Measure properties use
        // RemappableSystemMemberProperty, which takes a replacer and a usage that this factory
        // does not supply.
        public IRemappableSchemaObject MemberProperty(MemberProperty schemaPart)
        {
            return new RemappableMemberProperty(schemaPart);
        }

        #endregion
    }
}
