/*
 * Abstract event base carrying two ids: the sub-resource's own ResourceId, plus the model resource
 * id handed up to ModelEvent.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{
    [UsedInTypeScript]
    public abstract class ModelSubResourceEvent : ModelEvent
    {
        protected ModelSubResourceEvent(Guid resourceId, Guid modelResourceId)
            : base(modelResourceId)
        {
            ResourceId = resourceId;
        }

        public Guid ResourceId { get; private set; }
    }

}
