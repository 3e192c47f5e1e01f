/*
 * Migrates an IProfile onto a new User, logging through a Serilog ILogger.
 */
using GarmeFen.Core.Security;
using Serilog;

namespace GarmeFen.Portal.Helpers.Authentication;

public interface IUserMigrator
{
    void MigrateUser(IProfile profile, User newUser, ILogger logger);
}
