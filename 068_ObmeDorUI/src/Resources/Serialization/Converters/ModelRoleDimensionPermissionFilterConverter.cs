/*
 * Converts the polymorphic dimension permission filter, which is either a cube member filter or a
 * named set filter. Outgoing, it uses the domain object's Match with one lambda per case.
 * Incoming, it uses the serialization model's Accept with a private visitor. Each branch delegates
 * to the matching specific converter, so both directions reach the same two injected converters.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.Security;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IModelRoleDimensionPermissionFilterConverter) })]
    public class ModelRoleDimensionPermissionFilterConverter :
        ReferenceTypeConverter
            <IModelRoleDimensionPermissionFilter, SRoleDimensionPermissionFilter>,
        IModelRoleDimensionPermissionFilterConverter
    {
        // Double-dispatch target for SRoleDimensionPermissionFilter.Accept. Each Visit overload
        // handles one concrete serialization type and returns the domain filter built by the
        // corresponding converter.
        private class Visitor : ISRoleDimensionPermissionFilterVisitor<IModelRoleDimensionPermissionFilter>
        {
            private IModelRoleDimensionPermissionCubeMemberFilterConverter cubeMemberConverter;
            private IModelRoleDimensionPermissionNamedSetFilterConverter namedSetConverter;

            public Visitor(IModelRoleDimensionPermissionCubeMemberFilterConverter cubeMemberConverter, IModelRoleDimensionPermissionNamedSetFilterConverter namedSetConverter)
            {
                this.cubeMemberConverter = cubeMemberConverter;
                this.namedSetConverter = namedSetConverter;
            }

            /// <summary>
            /// Chosen when Accept dispatches a cube member filter; the converter's result is
            /// returned as the common filter interface.
            /// </summary>
            public IModelRoleDimensionPermissionFilter Visit(SRoleDimensionPermissionCubeMemberFilter cubeMemberFilter)
                => cubeMemberConverter.ToDomainModel(cubeMemberFilter);

            public IModelRoleDimensionPermissionFilter Visit(SRoleDimensionPermissionNamedSetFilter namedSetFilter) 
                => namedSetConverter.ToDomainModel(namedSetFilter);
        }

        private IModelRoleDimensionPermissionCubeMemberFilterConverter cubeMemberConverter;
        private IModelRoleDimensionPermissionNamedSetFilterConverter namedSetConverter;
        // Built once in the constructor from the same converters stored in the fields. It holds no
        // per-call state, so one instance is reused for every deserialization.
        private readonly Visitor _visitor;

        public ModelRoleDimensionPermissionFilterConverter(IModelRoleDimensionPermissionCubeMemberFilterConverter cubeMemberFilterConverter, IModelRoleDimensionPermissionNamedSetFilterConverter namedSetFilterConverter)
        {
            this.cubeMemberConverter = cubeMemberFilterConverter;
            this.namedSetConverter = namedSetFilterConverter;
            _visitor = new Visitor(cubeMemberFilterConverter, namedSetFilterConverter);
        }

        // Match calls exactly one of the two lambdas, depending on the filter's concrete kind.
        // Whichever converter runs, its result is returned as the base
        // SRoleDimensionPermissionFilter.
        protected override SRoleDimensionPermissionFilter ToSerializationModelWhenNotNull(IModelRoleDimensionPermissionFilter domainModel)
        {
            return domainModel.Match<SRoleDimensionPermissionFilter>(
                cubeMember => cubeMemberConverter.ToSerializationModel(cubeMember),
                namedSet => namedSetConverter.ToSerializationModel(namedSet));
        }

        // Accept picks the Visit overload for the runtime serialization type, so no type checks or
        // casts are needed here.
        protected override IModelRoleDimensionPermissionFilter ToDomainModelWhenNotNull(SRoleDimensionPermissionFilter serializationModel)
        {
            return serializationModel.Accept(_visitor);
        }
    }
}
