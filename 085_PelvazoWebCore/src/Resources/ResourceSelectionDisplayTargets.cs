using System;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// A flags enum, so values combine with bitwise or.
    /// </summary>
    [TypeScriptEnum("Pelvazo"), Flags]
    public enum ResourceSelectionDisplayTargets
    {
        /// <summary>Indicates that the resource should not be shown anywhere</summary>
        None = 0b0,
        /// <summary>Indicates that the resource should be shown in the ribbon</summary>
        Ribbon = 0b1,
        /// <summary>Indicates that the resource should be shown with new resource asked</summary>
        NewResource = 0b10,
        /// <summary>Indicates that the resource should be shown as a suggestion when the association area is visible</summary>
        AssociateWithResource = 0b100,
        /// <summary>Indicates that the resource should be shown everywhere</summary>
        All = Ribbon | NewResource | AssociateWithResource,
        /// <summary>This is the default value for newly selected resources</summary>
        Default = NewResource | AssociateWithResource,
    }
}
