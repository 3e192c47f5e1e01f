/*
 * Event data carrying a list of template instances. The list passed in is stored and returned as
 * given, so the sender and the handlers share it.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    public class UpdateTemplateInstanceEventArgs : EventArgs
    {
        private readonly IList<TypedTemplateInstance> _templateInstances;

        public UpdateTemplateInstanceEventArgs(IList<TypedTemplateInstance> templateInstances)
        {
            _templateInstances = templateInstances;
        }

        public IList<TypedTemplateInstance> TemplateInstances
        {
            get { return _templateInstances; }
        }
    }
}
