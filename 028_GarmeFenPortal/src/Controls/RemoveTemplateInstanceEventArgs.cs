/*
 * Event data that carries one TypedTemplateInstance, set by the constructor and replaceable
 * afterwards through its public setter.
 */
using System;

using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls;

public class RemoveTemplateInstanceEventArgs : EventArgs
{
    public RemoveTemplateInstanceEventArgs(TypedTemplateInstance templateInstance)
    {
        TemplateInstance = templateInstance;
    }

    public TypedTemplateInstance TemplateInstance { get; set; }
}
