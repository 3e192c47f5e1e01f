/*
 * Declares conversion between UnionSettings and its serialized SUnion form.
 */
using Pelvazo.Collections;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using System;

namespace ObmeDor.Serialization.Converters.TransformSettings
{
    public interface IUnionSettingsConverter
    {
        SUnion ToSerializationModel(UnionSettings domainModel);

        /// <summary>
        /// Only the domain direction takes a step id alongside the serialized input.
        /// </summary>
        UnionSettings ToDomainModel(Guid stepId, SUnion serializationModel);
    }
}
