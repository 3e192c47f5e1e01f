/*
 * Declares conversion of an optional union mapping between domain and serialized forms, with both
 * sides wrapped in Maybe.
 */
using Pelvazo.Collections;
using ObmeDor.SerializationModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using System;

namespace ObmeDor.Serialization.Converters
{
    public interface IUnionMappingConverter
    {
        Maybe<SUnionMapping> ToSerializationModel(Maybe<IUnionMapping> domainModel);

        /// <summary>
        /// The reverse direction also needs the stepId Guid.
        /// </summary>
        Maybe<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.IUnionMapping> ToDomainModel(Guid stepId, Maybe<SUnionMapping> serializationModel);
    }
}
