/*
 * Produces the database permission and the role definition for a resolved model role. Both use the
 * role's id converted to a string, so a permission's RoleId matches the generated Role's Id. Role
 * members are either a single substituted Everyone member or those of the role's users whose Sid
 * passes IsNotEmpty.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using System.Security.Principal;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;

[SingleInstance(As = new[] { typeof(ICubeSecurityGenerator) })]
internal class CubeSecurityGenerator : ICubeSecurityGenerator
{
    private IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

    public CubeSecurityGenerator(
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        _identifiersGenerator = identifiersGenerator;
    }

    public DatabasePermission GenerateDatabasePermission(
        ResolvedModelRole role)
    {
        return new()
        {
            Id = _identifiersGenerator.GenerateDatabasePermissionId(role),
            Name = _identifiersGenerator.GenerateDatabasePermissionName(role),
            RoleId = role.Id.ToString(),
            Read = ReadAccess.Allowed,
            ReadDefinition = ReadDefinitionAccess.Allowed
        };
    }

    public Role GenerateRole(
        ResolvedModelRole role)
    {
        return new()
        {
            Id = role.Id.ToString(),
            Name = _identifiersGenerator.SanitizeRoleName(role.Name),
            Members = GenerateMembers(role)
        };
    }

    private static Member[] GenerateMembers(
        ResolvedModelRole role)
    {
        // SSAS only allows a single Everyone member per role
        // SSAS doesn't support everyone so we have to substitute
        // the everyone well known sid SSAS uses
        if (role.IncludesEveryone)
        {
            // When the role includes everyone, its listed members are ignored and only the
            // Everyone member is returned.
            return [CreateEveryoneMember()];
        }

        // Members whose Sid fails IsNotEmpty are skipped rather than emitted with a blank Sid. The
        // output order follows role.Members.
        return role.Members
            .Where(u => u.Sid.IsNotEmpty())
            .Select(GenerateMember)
            .ToArray();
    }

    private static Member CreateEveryoneMember()
    {
        // WorldSid with a null domain SID gives the Windows Everyone identifier. Value is its
        // string form.
        var everyoneSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null).Value;
        return new ()
        {
            Sid = everyoneSid,
            Name = "Everyone",
        };
    }

    private static Member GenerateMember(RoleUser roleUser)
    {
        return new()
        {
            Sid = roleUser.Sid,
            Name = roleUser.UserName
        };
    }
}
