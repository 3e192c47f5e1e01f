using GarmeFen.Core.Diagnostics;

namespace GarmeFen.Portal.Models.Diagnostics;

/// <summary>
/// The diagnostics package's session item (the organization, user and session id), like ILogRecordsProvider for
/// the log records (written from SessionItemProvider).
/// </summary>
public interface ISessionItemProvider : IDiagnosticsPackageItemProvider<SessionInfo>
{
}
