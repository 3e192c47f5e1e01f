/*
 * Converts a whole collection of resolved role members by running each entry through the injected
 * single-member converter in both directions. The wrapper holds nothing else, so the whole mapping
 * is the per-item conversion plus a ToList that keeps the order. An empty list converts to an
 * empty list.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using System.Linq;

    using Autofac.AttributeExtensions;

    using ObmeDor.Core.Security;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.SerializationModel;

    [SingleInstance(As = new[] { typeof(IResolvedModelRoleMembersConverter) })]
    public class ResolvedModelRoleMembersConverter : ReferenceTypeConverter<ResolvedModelRoleMembers, SResolvedRoleMembers>,
        IResolvedModelRoleMembersConverter
    {
        private readonly IResolvedModelRoleMemberConverter resolvedMemberConverter;

        public ResolvedModelRoleMembersConverter(IResolvedModelRoleMemberConverter resolvedMemberConverter)
        {
            this.resolvedMemberConverter = resolvedMemberConverter;
        }

        // Each domain member becomes one serialized entry, in the same order.
        protected override SResolvedRoleMembers ToSerializationModelWhenNotNull(ResolvedModelRoleMembers domainModel)
        {
            return new SResolvedRoleMembers
            {
                ResolvedMembers = domainModel.ResolvedMembers.Select(m => this.resolvedMemberConverter.ToSerializationModel(m)).ToList(),
            };
        }

        protected override ResolvedModelRoleMembers ToDomainModelWhenNotNull(SResolvedRoleMembers serializationModel)
        {
            // The list is materialized before construction, so the domain object receives concrete
            // items rather than a deferred query.
            return new ResolvedModelRoleMembers(
                serializationModel.ResolvedMembers.Select(m => this.resolvedMemberConverter.ToDomainModel(m)).ToList());
        }
    }
}
