/*
 * Converts a member's user resolution result between a two-case domain type and one flat
 * serialized record. CanResolve in the record tells which case it holds. A successful result
 * carries Sid, user name, email and friendly name; an unresolved one keeps only its friendly name.
 * One shared instance is registered under IRoleMemberResolutionResultConverter.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using Autofac.AttributeExtensions;

    using ObmeDor.Core.Security;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.SerializationModel;

    [SingleInstance(As = new[] { typeof(IRoleMemberResolutionResultConverter) })]
    public class RoleMemberResolutionResultConverter : ReferenceTypeConverter<IMemberUserResolutionResult, SRoleMemberResolutionResult>,
        IRoleMemberResolutionResultConverter
    {
        protected override SRoleMemberResolutionResult ToSerializationModelWhenNotNull(IMemberUserResolutionResult domainModel)
        {
            // Match picks the branch by case. For an unresolved result named "X", the record gets
            // CanResolve false and Name "X", and Sid, UserName and Email stay unset.
            return domainModel.Match(
                successful => new SRoleMemberResolutionResult
                {
                    CanResolve = true,
                    Sid = successful.Sid,
                    UserName = successful.UserName,
                    Email = successful.Email,
                    Name = successful.FriendlyName,
                },
                unresolved => new SRoleMemberResolutionResult
                {
                    CanResolve = false,
                    Name = unresolved.FriendlyName,
                });
        }

        // CanResolve chooses the case. When it is false, only Name is read, so any Sid, UserName
        // or Email in the record are ignored. The cast gives the conditional expression a common
        // type across both branches.
        protected override IMemberUserResolutionResult ToDomainModelWhenNotNull(SRoleMemberResolutionResult serializationModel)
        {
            return serializationModel.CanResolve
                ? new SuccessfulMemberUserResolutionResult(
                    serializationModel.Sid,
                    serializationModel.UserName,
                    serializationModel.Email,
                    serializationModel.Name)
                : (IMemberUserResolutionResult)new UnresolvedMemberUserResolutionResult(serializationModel.Name);
        }
    }
}
