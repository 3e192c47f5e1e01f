/*
 * Visitor with one result-returning overload for each sort method type.
 */
namespace ObmeDor.SqlGraph;

public interface ISortMethodVisitor<out T>
{
    T Accept(BinarySort sortMethod);

    T Accept(DictionarySort sortMethod);
}
