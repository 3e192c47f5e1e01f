/*
 * Delegate that builds an object from an argument array and returns it.
 */
namespace GarmeFen.Core.Resources
{
	public delegate object ConstructorMethod(object[] args);
}
