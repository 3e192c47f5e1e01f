/*
 * Holds a display name and an authorization timestamp as a plain settable data object.
 */
using Pelvazo.Attributes;
using System;

namespace Pelvazo.Web.Core.Models
{   [UsedInTypeScript]
    public class InteractiveAuthUserViewModel
    {
        public string DisplayName { get; set; }
        public DateTime AuthorizedTime { get; set; }
    }
}
