/*
 * Delegate shape for an untyped call: arguments as an object array, result as object.
 */
namespace GarmeFen.Core.Resources
{
	public delegate object StaticFuncMethod(object[] args);
}
