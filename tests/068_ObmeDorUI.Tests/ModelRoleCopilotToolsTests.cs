/*
 * Opens a role in a mocked view and checks the role tools through CopilotToolProvider.
 * GetModelRoleDetails is offered only while such a view is open. Invoking it with the view key
 * returns text carrying the role's name, its id and its dimension permission. The role state is
 * given one permission on the Customer dimension.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Microsoft.Extensions.AI;
using Moq;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using ObmeDor.UI.Copilot;
using ObmeDor.UI.Copilot.PipelineSummary;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ModelRoleCopilotToolsTests
{
    // With a model's role open in the modeller, the copilot is offered the role tools; its GetModelRoleDetails
    // call is answered with the open role's configuration (name, members' access, dimension security).
    [Fact]
    public async Task The_open_roles_details_tool_answers_the_roles_configuration()
    {
        // Resource's constructor reads only the type's schema version.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var state = new ModelRoleState();
        // The cast on the next line assumes the state's Permissions is a
        // ModelRoleModelPermissionsState; any other type would make it throw.
        var permission = new ModelRoleDimensionPermissions(new CubeDimensionId("Customer"), "Customer");
        ((ModelRoleModelPermissionsState)state.Permissions).AddDimensionPermission(permission);
        var role = new ModelRoleResource { Name = new LocalizableString("Sales managers"), Data = state };
        var view = Mock.Of<IResourceViewState>(v => v.Resource == role && v.ViewStateKey == new ViewStateKey("role-view"));

        var access = Mock.Of<ICopilotAccessLevels>(a => a.CanAccessData && a.CanDesign);
        // The tool source is built directly, with a real serializer and patcher and mocks for
        // every service.
        var roleTools = new ModelRoleCopilotTools(Mock.Of<ISecureResourceService>(), new ModelRoleSerializer(), new CopilotModelPatcher(),
            Mock.Of<ISessionMessageSender>(), access, Mock.Of<IInsecureResourceService>(), Mock.Of<IResourceRepository>());
        var tools = new CopilotToolProvider([roleTools]);
        var context = new CopilotContext { User = new User("Ann", "Ann", "ann", "ann"), Views = [view] };

        Assert.Contains("GetModelRoleDetails", tools.AIFunctionsForRequest(context).Select(f => f.Name));
        // The `with` expression copies the context with no views, and then the tool is not
        // offered.
        Assert.DoesNotContain("GetModelRoleDetails", tools.AIFunctionsForRequest(context with { Views = [] }).Select(f => f.Name));
        // RoleResourceId is null, so the role is found through the view key alone.
        var answer = (await tools.GetAIFunction("GetModelRoleDetails", context)!.InvokeAsync(new AIFunctionArguments
        {
            ["role"] = new RoleIdentifier { RoleResourceId = null, ViewStateKey = "role-view" }
        }))!.ToString();

        // The surrounding quotes check that the name appears as a quoted string value, not just as
        // a substring.
        Assert.Contains("\"Sales managers\"", answer);
        Assert.Contains(role.Id.ToString(), answer);
        Assert.Contains("\"Customer\"", answer);
    }
}
