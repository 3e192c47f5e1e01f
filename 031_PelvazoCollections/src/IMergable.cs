namespace Pelvazo.Collections
{
    /// <summary>
    /// A value that can be merged with another of its kind (e.g. when two dictionary keys become one).
    /// </summary>
    public interface IMergable<T>
    {
        T MergeWith(T other);
    }
}
