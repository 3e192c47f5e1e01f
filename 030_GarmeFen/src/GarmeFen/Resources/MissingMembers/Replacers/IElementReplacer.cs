/*
 * Replaces or removes elements of type T; contravariant, so a replacer for a base type also serves
 * derived types.
 */
namespace GarmeFen.Resources.MissingMembers.Replacers
{
    public interface IElementReplacer<in T>
    {
        void Replace(T oldElement, T newElement);
        void Remove(T element);
    }
}
