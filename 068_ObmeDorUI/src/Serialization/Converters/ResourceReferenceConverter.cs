/*
 * Extension methods that convert between domain reference state and the serializable
 * DomainObjectReference, which carries a typed domain object id, a resource id and a name.
 */
using System;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.SerializationModels;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Serialization.Converters
{
    internal static class ResourceReferenceConverter
    {
        /// <summary>
        /// The typed id is built by reflection, passing the id's value to T's constructor.
        /// Activator.CreateInstance throws MissingMethodException if T has no constructor that
        /// accepts that value.
        /// </summary>
        public static DomainObjectReference<T> ToSerializedReference<T>(this IDomainReferenceState state) where T : TypedGuid
        {
            return new DomainObjectReference<T>
            {
                DomainObjectId = (T)Activator.CreateInstance(typeof(T), state.Id.Value),
                ResourceId = state.ResourceId,
                Name = state.Name,
            };
        }

        public static IPipelineReferenceState ToPipelineReferenceState(this DomainObjectReference<PipelineId> reference)
        {
            // The typed pipeline id is wrapped back into a DomainObjectId, while the resource id
            // and name are copied unchanged.
            return new PipelineReferenceState(new DomainObjectId(reference.DomainObjectId), reference.ResourceId, reference.Name);
        }

        public static IMutableProcessScriptReferenceState ToDomainReferenceState(this DomainObjectReference<ProcessScriptId> reference)
        {
            return new MutableProcessScriptReferenceState(new DomainObjectId(reference.DomainObjectId), reference.ResourceId, reference.Name);
        }
    }
}
