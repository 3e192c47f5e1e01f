using System;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Marks a control as showing resources in the given mode (InteractiveResourceControlContainer carries it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ResourceControlAttribute : Attribute
    {
        public ResourceControlAttribute(ResourceControlType controlType)
        {
            ControlType = controlType;
        }

        public ResourceControlType ControlType { get; }
    }
}
