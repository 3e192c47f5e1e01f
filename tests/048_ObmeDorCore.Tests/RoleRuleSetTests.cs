/*
 * Builds the role rule set in an Autofac container from the attributed classes and default
 * registrations of IPipeline's assembly, with the remaining dependencies given as Moq objects. It
 * then evaluates the rules for a single role and keeps only error-severity rules that fail, so
 * warnings and passing rules do not count. The one available provider id differs from the provider
 * id of the role's only member, and that mismatch is the only failure expected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Role;
using ObmeDor.Core.Security;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Serilog;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The role rule set as the modeller's container builds it (048's attributed classes and naming conventions; the
/// member providers, licence judge, module names and name checkers stand in).
/// </summary>
public class RoleRuleSetTests
{
    [Fact]
    public void A_role_whose_member_comes_from_an_unavailable_provider_is_refused()
    {
        var builder = new AutofacContainerBuilder();
        builder.RegisterAttributedClasses(typeof(IPipeline).Assembly);
        builder.DefaultRegistrations(new AssemblyList(typeof(IPipeline).Assembly));
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>());
        builder.RegisterInstance(Mock.Of<ILogger>());
        builder.RegisterInstance(Mock.Of<IProviderIdsProvider>(p => p.ProviderIds() == new[] { new ProviderId("ActiveDirectory") }));
        builder.RegisterInstance(Mock.Of<IIsLicensedForReportingFeatureJudge>());
        builder.RegisterInstance(Mock.Of<ICubeRoleRuleSet>());
        builder.RegisterInstance(Mock.Of<IModuleNamesProvider>(p => p.ModuleNames() == new ModuleName[0]));
        // The name checker accepts every string, so the role's name cannot be what fails.
        builder.RegisterInstance(Mock.Of<IModelNameCheckerFactory>(f =>
            f.CreateRoleNameChecker() == Mock.Of<INameChecker>(c => c.IsNameValid(It.IsAny<string>()))));
        var ruleSet = builder.Build().Resolve<IRoleRuleSet>();

        var member = new ModelRoleMember("sales@example.com", "Sales", "Group", new ProviderId("Entra"));
        // The role otherwise has a name, all schema access with an empty pipeline list, and
        // default warehouse options. This leaves the member's provider as the expected cause of
        // failure.
        var role = Mock.Of<IModelRole>(r => r.Name == "Sales" && r.Members == new[] { member } &&
            r.WarehouseOptions == Mock.Of<IModelRoleWarehouseOptions>() &&
            r.Permissions == Mock.Of<IModelRoleModelPermissions>(p =>
                p.SchemaPermissions == Mock.Of<IModelRoleSchemaPermissions>(s => s.AllAccess && s.Pipelines == new IModelRoleSchemaPipeline[0])));

        var failed = ruleSet.GetRules(new ValidationContext(), role, hasCube: false)
            .Where(r => r.Severity == Severity.Error && r.Validate() == false).Select(r => r.Code).ToArray();

        // Exactly one failing error code may appear. Any other failing error rule makes the arrays
        // differ.
        Assert.Equal(new System.Enum[] { ValidationCode.RoleMemberProviderIsUnavailable }, failed);
    }

    /// <summary>
    /// Gives DefaultRegistrations a fixed list of assemblies through a primary constructor.
    /// </summary>
    private sealed class AssemblyList(params Assembly[] assemblies) : IPelvazoAssemblyProvider
    {
        public IEnumerable<Assembly> Assemblies { get; } = assemblies;
    }
}
