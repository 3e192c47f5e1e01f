/*
 * Represents a user by user name only.
 */
namespace ObmeDor.Core.Warehouse;

public interface IUser
{
    string UserName { get; }
}
