/*
 * Adds a typed value to a diagnostics item; the covariant out T allows assignment to an item of a
 * base type.
 */
namespace GarmeFen.Core.Diagnostics;

public interface IDiagnosticsPackageItem<out T> : IDiagnosticsPackageItem
{
    public T Value { get; }
}
