/*
 * Generic arithmetic and ordering over T: four operations that return T, plus less-than and
 * less-than-or-equal tests.
 */
namespace GarmeFen.Resources.Printing
{
    public interface IScalar<T>
    {
        T Plus(T other);
        T Minus(T other);
        T MultiplyBy(T other);
        T DivideBy(T other);
        bool IsLessThan(T other);
        bool IsLessThanOrEqualTo(T other);
    }
}
