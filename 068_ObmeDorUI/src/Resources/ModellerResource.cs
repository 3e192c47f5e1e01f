/*
 * Abstract serializable base that exposes a JSON resource through IModellerResource, forwarding
 * the interface's Clone, Data and Properties explicitly to the inherited members.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    [Serializable]
    public abstract class ModellerResource<T>
        : JsonResource<T>,
            IModellerResource<T>
    {
        IModellerResource<T> IModellerResource<T>.Clone()
        {
            return (IModellerResource<T>)Clone();
        }

        protected ModellerResource()
        {
        }

        T IModellerResource<T>.Data => Data;
        ResourceProperties IModellerResource<T>.Properties => Properties;
    }
}
