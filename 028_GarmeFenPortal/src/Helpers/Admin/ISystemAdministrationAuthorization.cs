namespace GarmeFen.Portal.Helpers.Admin;

public interface ISystemAdministrationAuthorization
{
    /// <summary>
    /// <c>true</c> if the current user is authorized for system administration
    /// </summary>
    bool IsAuthorized { get; }

    /// <summary>
    /// Takes no user argument. It always acts on the current user.
    /// </summary>
    void AuthorizeCurrentUser();
}
