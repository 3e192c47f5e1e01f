/*
 * Delegate invoking an action on a target object with an argument array, returning nothing.
 */
namespace GarmeFen.Core.Resources
{
    public delegate void ActionMethod(object target, object[] args);
}
