/*
 * Contract that produces a clone of any object, returned typed as object.
 */
namespace GarmeFen.Core.Cloning
{
    public interface ICloner
    {
        object Clone(object source);
    }
}
