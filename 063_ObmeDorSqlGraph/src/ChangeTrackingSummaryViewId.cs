/*
 * Wraps a physical name as an ITableId, and Accept dispatches to the visitor overload for this
 * type.
 */
using Pelvazo.Primitives;

namespace ObmeDor.SqlGraph;

public class ChangeTrackingSummaryViewId : Equatable<ChangeTrackingSummaryViewId>, ITableId
{
    public ChangeTrackingSummaryViewId(string tableName)
    {
        this.PhysicalName = tableName;
    }

    public string PhysicalName { get; }

    public T Accept<T>(ITableIdVisitor<T> visitor) => visitor.Visit(this);

    /// <summary>
    /// String == is ordinal and case-sensitive, so names differing only in case give unequal ids.
    /// </summary>
    protected override bool EqualsWhenNotNull(ChangeTrackingSummaryViewId other) => this.PhysicalName == other.PhysicalName;

    protected override int InnerGetHashCode() => this.PhysicalName.GetHashCode();
}
