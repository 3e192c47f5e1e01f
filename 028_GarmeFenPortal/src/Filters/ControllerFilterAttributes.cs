using System;
using System.Linq;
using System.Web.Mvc;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Attributes the controller filters look for on an action or, failing that, its controller.
    /// </summary>
    internal static class ControllerFilterAttributes
    {
        public static T Find<T>(ActionDescriptor action) where T : Attribute
            => (T)action.GetCustomAttributes(typeof(T), inherit: true).FirstOrDefault()
               ?? (T)Attribute.GetCustomAttribute(action.ControllerDescriptor.ControllerType, typeof(T), inherit: true);
    }
}
