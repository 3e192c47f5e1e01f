namespace Pelvazo.Mdx.MdxClass
{
    /// <summary>
    /// Objects that can stand as a tuple in a set or as a function's prefix: tuples, functions and operations.
    /// </summary>
    public interface ITupleObject : IMdxObject
    {
    }
}
