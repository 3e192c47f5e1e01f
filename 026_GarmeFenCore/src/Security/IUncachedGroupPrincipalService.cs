namespace GarmeFen.Core.Security;

/// <summary>
/// The group look-up that goes to the directory each time (the cached service wraps it).
/// </summary>
public interface IUncachedGroupPrincipalService : IGroupPrincipalService
{
}
