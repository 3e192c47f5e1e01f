/*
 * Looks up an email string for a user.
 */
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Processing;

public interface IUserEmailProvider
{
    string GetUserEmail(User user);
}
