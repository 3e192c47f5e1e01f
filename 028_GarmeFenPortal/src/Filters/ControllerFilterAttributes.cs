using System;
using System.Web.Mvc;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Attributes the controller filters look for on an action or, failing that, its controller.
    /// </summary>
    internal static class ControllerFilterAttributes
    {
        public static T Find<T>(ActionDescriptor action) where T : Attribute
            => (T)Attribute.GetCustomAttribute(((ReflectedActionDescriptor)action).MethodInfo, typeof(T), inherit: true)
               ?? (T)Attribute.GetCustomAttribute(action.ControllerDescriptor.ControllerType, typeof(T), inherit: true);
    }
}
