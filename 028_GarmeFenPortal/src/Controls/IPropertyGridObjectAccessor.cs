/*
 * Returns the selected property grid object as an untyped object, so callers must cast it.
 */
namespace GarmeFen.Portal.Controls;

public interface IPropertyGridObjectAccessor
{
	object GetSelectedObject();
}
