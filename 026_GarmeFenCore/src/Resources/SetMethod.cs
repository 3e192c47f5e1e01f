/*
 * Delegate shape for an untyped setter taking target and value as object.
 */
namespace GarmeFen.Core.Resources
{
	public delegate void SetMethod(object target, object value);
}
