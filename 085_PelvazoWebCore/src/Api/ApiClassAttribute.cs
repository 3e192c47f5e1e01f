/*
 * Marks an API controller class with an optional route prefix and three settable flags; subclasses
 * of a marked class do not inherit the attribute.
 */
using System;

namespace Pelvazo.Web.Core.Api
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ApiClassAttribute : Attribute
    {
        public ApiClassAttribute(string? prefix = null)
        {
            Prefix = prefix;
        }

        public string? Prefix { get; }
        
        public bool AllowAnonymous { get; set; }
        
        public bool BypassIdentityValidation { get; set; }

        public bool AllowPreStartup { get; set; }
    }
}
