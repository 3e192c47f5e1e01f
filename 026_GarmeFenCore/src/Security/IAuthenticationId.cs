namespace GarmeFen.Core.Security;

/// <summary>
/// Represents an id to an authentication context.
/// </summary>
public interface IAuthenticationId
{
	/// <summary>
	/// Provider and context name together identify the authentication context.
	/// </summary>
	string Provider { get; }

	string ContextName { get; }
}
