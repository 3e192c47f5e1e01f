/*
 * Converts a resolved role member, meaning a member with its list of resolution results and a
 * CanResolve flag, between domain and serialized form. The member goes through the injected member
 * converter and every resolution result through the injected resolution result converter. This
 * class only wires those pieces together and copies the flag. The list-level converter in
 * ResolvedModelRoleMembersConverter consumes it through IResolvedModelRoleMemberConverter.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using System.Linq;

    using Autofac.AttributeExtensions;

    using ObmeDor.Core.Security;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.SerializationModel;

    [SingleInstance(As = new[] { typeof(IResolvedModelRoleMemberConverter) })]
    public class ResolvedModelRoleMemberConverter : ReferenceTypeConverter<ResolvedModelRoleMember, SResolvedRoleMember>,
        IResolvedModelRoleMemberConverter
    {
        private readonly IModelRoleMemberConverter memberConverter;
        private readonly IRoleMemberResolutionResultConverter resolutionResultConverter;

        public ResolvedModelRoleMemberConverter(IModelRoleMemberConverter memberConverter, IRoleMemberResolutionResultConverter resolutionResultConverter)
        {
            this.memberConverter = memberConverter;
            this.resolutionResultConverter = resolutionResultConverter;
        }

        protected override SResolvedRoleMember ToSerializationModelWhenNotNull(ResolvedModelRoleMember domainModel)
        {
            return new SResolvedRoleMember
            {
                Member = this.memberConverter.ToSerializationModel(domainModel.Member),
                ResolutionResult = domainModel.ResolutionResult.Select(r => this.resolutionResultConverter.ToSerializationModel(r)).ToList(),
                CanResolve = domainModel.CanResolve,
            };
        }

        // The results are materialized with ToList in their serialized order before being handed
        // to the constructor.
        protected override ResolvedModelRoleMember ToDomainModelWhenNotNull(SResolvedRoleMember serializationModel)
        {
            return new ResolvedModelRoleMember(
                this.memberConverter.ToDomainModel(serializationModel.Member),
                serializationModel.ResolutionResult.Select(r => this.resolutionResultConverter.ToDomainModel(r)).ToList(),
                serializationModel.CanResolve);
        }
    }
}
