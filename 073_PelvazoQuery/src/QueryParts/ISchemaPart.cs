/*
 * Query parts that stand for cube schema objects, each with a cube caption and a narrower visitor.
 * That visitor adds DimensionAttribute and lacks sets, tuples, templates and references.
 */
namespace Pelvazo.Query.QueryParts
{
    public interface ISchemaPart : IQueryPart
    {
        GarmeFen.Core.Localization.LocalizableString CubeObjectCaption { get; }
        T Accept<T>(ISchemaPartVisitor<T> visitor);
    }

    public interface ISchemaPartVisitor<out T>
    {
        T MeasureGroup(MeasureGroup schemaPart);
        T Measure(Measure schemaPart);
        T Dimension(Dimension schemaPart);
        T Hierarchy(Hierarchy schemaPart);
        T DimensionAttribute(DimensionAttribute schemaPart);
        T Level(Level schemaPart);
        T NamedSet(NamedSet schemaPart);
        T Member(Member schemaPart);
        T MemberProperty(MemberProperty schemaPart);
    }
}
