/*
 * Visitor contract that computes a T from a sort method according to its concrete type.
 */
namespace ObmeDor.DataSource.Collations {

    public interface ISortMethod {
        T Accept<T>(ISortMethodVisitor<T> visitor);
    }

    public interface ISortMethodVisitor<out T> {
        T Accept(BinarySort sortMethod);
        T Accept(DictionarySort sortMethod);
    }
}
