/*
 * Supplies session details as a JSON item named Session.json for a diagnostics package. The
 * details are read from the injected organization, user provider and session id.
 */
using GarmeFen.Core.Diagnostics;
using GarmeFen.Core.Security;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Models.Diagnostics;

public class SessionItemProvider
    : ISessionItemProvider
{
    private readonly IOrganization
        _organization;

    private readonly IUserProvider
        _userProvider;

    private readonly SessionId
        _sessionId;

    public SessionItemProvider(
        IOrganization organization,
        IUserProvider userProvider,
        SessionId sessionId)
    {
        _organization = organization;
        _userProvider = userProvider;
        _sessionId = sessionId;
    }

    public Task<IDiagnosticsPackageItem<SessionInfo>> Get(
        CancellationToken cancellationToken)
    {
        // The explicit casts convert the id wrappers to Guid and string. The organization name is
        // taken as its default-culture value rather than a localized one.
        var sessionInfo =
            new SessionInfo(
                (Guid)_organization.Id,
                _organization.Name.DefaultCultureValue,
                _userProvider.User.DisplayId,
                (string)_sessionId);

        IDiagnosticsPackageItem<SessionInfo> item =
            new JsonDiagnosticsPackageItem<SessionInfo>("Session.json", sessionInfo);

        // Every value is already in memory, so the method returns a task that has already
        // completed.
        return Task.FromResult(item);
    }
}
