/*
 * Delegate reading a value from a source object and returning it as object.
 */
namespace GarmeFen.Core.Resources
{
    public delegate object GetMethod(object source);
}
