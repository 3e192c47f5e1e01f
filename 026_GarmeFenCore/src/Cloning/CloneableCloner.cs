/*
 * Hands cloning to the source's own ICloneable.Clone; a source that is not ICloneable makes the
 * cast throw.
 */
namespace GarmeFen.Core.Cloning
{
    internal class CloneableCloner : ICloner
    {
        public object Clone(object source)
        {
            return ((System.ICloneable)source).Clone();
        }
    }
}
