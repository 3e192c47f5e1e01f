/*
 * Runs serialized commands sent by clients, plus undo and redo, through the serialized command
 * runner. Before running a command, Execute checks the current user. Missing or anonymous users
 * are refused, and guests pass only when the command type carries AllowsViewersAttribute. Other
 * users always pass. The command type is found by reading the JSON "$type" value, splitting it at
 * the first top-level comma, and resolving the parts through the serialization binder.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Commands.Serialization;
using Pelvazo.Web.Core.Routing;

namespace Pelvazo.Web.Core.Controllers;

[ResourceController]
public class CommandController : Controller
{
    private readonly ISerializedCommandRunner _commandRunner;
    private readonly IUserProvider _currentUserProvider;
    private readonly ICommandSerializationBinder _commandSerializationBinder;

    public CommandController(
        ISerializedCommandRunner commandRunner,
        IUserProvider currentUserProvider,
        ICommandSerializationBinder commandSerializationBinder)
    {
        _commandRunner = commandRunner;
        _currentUserProvider = currentUserProvider;
        _commandSerializationBinder = commandSerializationBinder;
    }

    [PelvazoRoute(AllowViewer = true, OrganizationRoute = true)]
    public async Task<EmptyResult> Execute(string serializedCommand)
    {
        // A refused user gets a not-found error, and the command is never run.
        if (!UserCanExecute(serializedCommand))
            throw new NotFoundException();

        await _commandRunner.Execute(serializedCommand);

        return new EmptyResult();
    }

    private bool UserCanExecute(string serializedCommand)
    {
        var user = _currentUserProvider.User;
        if (user is null || user.IsAnonymous)
            return false;

        return !user.IsGuest || CommandAllowsViewer(serializedCommand);
    }

    private bool CommandAllowsViewer(string serializedCommand) =>
        GetCommandType(serializedCommand)?.GetCustomAttribute<AllowsViewersAttribute>() is not null;

    /// <summary>
    /// This is reached only for guest users, so the command JSON is parsed here separately from the
    /// runner's own handling.
    /// </summary>
    private Type? GetCommandType(string serializedCommand)
    {
        var (assemblyName, fullyQualifiedTypeName) =
            SplitFullyQualifiedTypeName(JToken.Parse(serializedCommand).Value<string>("$type")!);

        return _commandSerializationBinder.BindToType(assemblyName, fullyQualifiedTypeName);
    }

    /// <summary>
    /// Returns the assembly name first, then the type name. For example, "Ns.Cmd`1[[Ns.Arg, Lib]],
    /// App" gives assembly "App" and type "Ns.Cmd`1[[Ns.Arg, Lib]]". With no top-level comma, the
    /// assembly name is null.
    /// </summary>
    private static Tuple<string, string> SplitFullyQualifiedTypeName(string fullyQualifiedTypeName)
    {
        var assemblyDelimiterIndex = GetAssemblyDelimiterIndex(fullyQualifiedTypeName);
        string typeFullName;
        string? assemblyName;

        if (assemblyDelimiterIndex != null)
        {
            typeFullName = fullyQualifiedTypeName.Substring(0, assemblyDelimiterIndex.Value).Trim();
            assemblyName = fullyQualifiedTypeName
                .Substring(
                    assemblyDelimiterIndex.Value + 1,
                        fullyQualifiedTypeName.Length - assemblyDelimiterIndex.Value - 1)
                .Trim();
        }
        else
        {
            typeFullName = fullyQualifiedTypeName;
            assemblyName = null;
        }
        return new(assemblyName!, typeFullName);
    }

    /// <summary>
    /// Tracks square-bracket depth so that commas inside generic argument lists are skipped. It
    /// returns the index of the first comma at depth zero, or null if there is none.
    /// </summary>
    private static int? GetAssemblyDelimiterIndex(string fullyQualifiedTypeName)
    {
        var scope = 0;
        for (var i = 0; i < fullyQualifiedTypeName.Length; i++)
            switch (fullyQualifiedTypeName[i])
            {
                case '[':
                    scope++;
                    break;
                case ']':
                    scope--;
                    break;
                case ',':
                {
                    if (scope == 0)
                        return i;
                    break;
                }
            }
        return null;
    }

    /// <summary>
    /// Delegates to the runner, which decides which command is undone; the response body is empty.
    /// </summary>
    public async Task<EmptyResult> Undo()
    {
        await _commandRunner.Undo();

        return new EmptyResult();
    }

    public async Task<EmptyResult> Redo()
    {
        await _commandRunner.Redo();

        return new EmptyResult();
    }
}
