/*
 * Defines three table identifier kinds with value equality through the Equatable base. Equality
 * and hashing cover every stored field. Accept calls the visitor overload for the concrete type,
 * so callers can handle each kind of id without type checks.
 */
namespace ObmeDor.SqlGraph;

using Pelvazo.Primitives;
using Pelvazo.Reflection;

public class StepTransformViewId: Equatable<StepTransformViewId>, ITableId {

    public string PhysicalName { get; }

    public int StepNumber { get; }

    public string ViewSuffix { get; }

    public int TransformNumber { get; }

    public Guid StepId { get; }

    public StepTransformViewId(
        string physicalName,
        int stepNumber,
        string viewSuffix,
        int transformNumber,
        Guid stepId) {

        PhysicalName = physicalName;
        StepNumber = stepNumber;
        ViewSuffix = viewSuffix;
        TransformNumber = transformNumber;
        StepId = stepId;
    }

    public T Accept<T>(ITableIdVisitor<T> visitor) {
        return visitor.Visit(this);
    }

    /// <summary>
    /// All five fields must match; the string fields use ordinal ==, so two names that differ only
    /// in case are unequal ids.
    /// </summary>
    protected override bool EqualsWhenNotNull(StepTransformViewId other) {
        return
            other.PhysicalName == PhysicalName &&
            other.ViewSuffix == ViewSuffix &&
            StepNumber == other.StepNumber &&
            TransformNumber == other.TransformNumber &&
            StepId == other.StepId;
    }

    /// <summary>
    /// XOR ignores field order, so step 1 with transform 2 and step 2 with transform 1 give the
    /// same hash, and only EqualsWhenNotNull tells them apart.
    /// </summary>
    protected override int InnerGetHashCode() {
        return PhysicalName.GetHashCodeSafe() ^
               ViewSuffix.GetHashCodeSafe() ^
               StepNumber.GetHashCode() ^
               TransformNumber.GetHashCode() ^
               StepId.GetHashCode();
    }

}


/// <summary>
/// Two of these ids are equal exactly when their physical names are equal.
/// </summary>
public class CompositeKeyTransformViewId: Equatable<CompositeKeyTransformViewId>, ITableId {

    public string PhysicalName { get; }

    public CompositeKeyTransformViewId(string physicalName) {
        PhysicalName = physicalName;
    }

    public T Accept<T>(ITableIdVisitor<T> visitor) {
        return visitor.Visit(this);
    }

    protected override bool EqualsWhenNotNull(CompositeKeyTransformViewId other) {
        return other.PhysicalName == PhysicalName;
    }

    protected override int InnerGetHashCode() {
        return PhysicalName.GetHashCodeSafe();
    }
}

/// <summary>
/// Two of these ids are equal exactly when their table names are equal, compared with ordinal ==.
/// </summary>
public class PelvazoTableId: Equatable<PelvazoTableId>, ITableId {

    public PelvazoTableId(string table) {
        Table = table;
    }

    public string Table { get; }

    public T Accept<T>(ITableIdVisitor<T> visitor) {
        return visitor.Visit(this);
    }

    protected override bool EqualsWhenNotNull(PelvazoTableId other) {
        return other.Table == Table;
    }

    protected override int InnerGetHashCode() {
        return Table.GetHashCodeSafe();
    }
}
