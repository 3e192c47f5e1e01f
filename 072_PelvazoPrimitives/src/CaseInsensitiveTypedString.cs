/*
 * Makes TypedString equality, ordering and hashing ignore case: comparisons use OrdinalIgnoreCase
 * and the hash comes from the upper-invariant value.
 */
namespace Pelvazo.Primitives
{
    public abstract class CaseInsensitiveTypedString:TypedString
    {
        protected CaseInsensitiveTypedString(string value) : base(value) { }
        protected override int GetValueHashCode => Value.ToUpperInvariant().GetHashCode();

        protected override System.StringComparison ComparisonType => System.StringComparison.OrdinalIgnoreCase;
    }
}
