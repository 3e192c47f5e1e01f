/*
 * Converts an optional union mapping between domain and serialization forms by dispatching on its
 * kind: both-side, host-side-only or union-side-only. Each kind has its own injected converter,
 * and this class only picks one through Match inside the Maybe's Select. Only the union-side-only
 * case needs the owning step id to rebuild the domain model.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters {
    /// <summary>
    /// An implementation of <see cref="IUnionMappingConverter"/>.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUnionMappingConverter) })]
    public class UnionMappingConverter : IUnionMappingConverter {
        private readonly IHostSideOnlyUnionMappingConverter hostSideOnlyUnionMappingConverter;
        private readonly IBothSideUnionMappingConverter bothSideUnionMappingConverter;
        private readonly IUnionSideOnlyUnionMappingConverter unionSideOnlyUnionMappingConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnionMappingConverter(
            IHostSideOnlyUnionMappingConverter hostSideOnlyUnionMappingConverter,
            IBothSideUnionMappingConverter bothSideUnionMappingConverter,
            IUnionSideOnlyUnionMappingConverter unionSideOnlyUnionMappingConverter) {
            this.hostSideOnlyUnionMappingConverter = hostSideOnlyUnionMappingConverter;
            this.bothSideUnionMappingConverter = bothSideUnionMappingConverter;
            this.unionSideOnlyUnionMappingConverter = unionSideOnlyUnionMappingConverter;
        }

        /// <summary>
        /// Converts a domain model to a serialization model.
        /// </summary>
        public Maybe<SUnionMapping> ToSerializationModel(Maybe<IUnionMapping> domainModel) {
            // The cast to SUnionMapping gives the three lambdas one shared result type. Match
            // binds the lambdas by position, so their order must follow IUnionMapping.Match, which
            // puts the both-side case first.
            return domainModel.Select(m => m.Match(
                s => (SUnionMapping)bothSideUnionMappingConverter.ToSerializationModel(s),
                s => hostSideOnlyUnionMappingConverter.ToSerializationModel(s),
                s => unionSideOnlyUnionMappingConverter.ToSerializationModel(s)));
        }

        /// <summary>
        /// Converts a serialization model to a domain model.
        /// </summary>
        public Maybe<IUnionMapping> ToDomainModel(Guid stepId, Maybe<SUnionMapping> serializationModel) {
            // SUnionMapping.Match takes its cases in a different order, with host-side-only first,
            // so these lambdas do not line up with the ones above. Only the union-side-only
            // converter receives stepId, and the cast to IUnionMapping gives the lambdas a common
            // result type.
            return serializationModel.Select(m =>
                m.Match(
                    s => hostSideOnlyUnionMappingConverter.ToDomainModel(s),
                    s => bothSideUnionMappingConverter.ToDomainModel(s),
                    s => (IUnionMapping)unionSideOnlyUnionMappingConverter.ToDomainModel(stepId, s)));
        }
    }
}
