namespace GarmeFen.Core.Security;

/// <summary>
/// Initializes the global policy.
/// </summary>
public interface IGlobalPolicyInitializer
{
	/// <summary>
	/// Sets up the global policy.
	/// </summary>
	void Initialize();
}
