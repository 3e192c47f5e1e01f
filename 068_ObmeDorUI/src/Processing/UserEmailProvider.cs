/*
 * Resolves a user's notification address as their ActiveEmail; registered as a single shared
 * instance.
 */
namespace ObmeDor.UI.Processing;

using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;

[SingleInstance(As = [typeof(IUserEmailProvider)])]
public class UserEmailProvider : IUserEmailProvider
{
    public string GetUserEmail( User user ) => user.ActiveEmail;
}
