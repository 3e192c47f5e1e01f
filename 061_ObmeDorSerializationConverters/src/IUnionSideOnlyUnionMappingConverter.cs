/*
 * Declares two-way conversion for a union-side-only mapping, unwrapped, without Maybe.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;
using System;

namespace ObmeDor.Serialization.Converters
{
    public interface IUnionSideOnlyUnionMappingConverter
    {
        SUnionSideOnlyUnionMapping ToSerializationModel(IUnionSideOnlyUnionMapping domainModel);

        /// <summary>
        /// Rebuilding the domain mapping also takes a step id.
        /// </summary>
        IUnionSideOnlyUnionMapping ToDomainModel(Guid stepId, SUnionSideOnlyUnionMapping serializationModel);
    }
}
