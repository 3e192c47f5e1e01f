/*
 * Returns the very instance it receives and makes no copy.
 */
namespace GarmeFen.Core.Cloning
{
    internal class PrimitiveCloner : ICloner
    {
        public object Clone(object source)
        {
            return source;
        }
    }
}
