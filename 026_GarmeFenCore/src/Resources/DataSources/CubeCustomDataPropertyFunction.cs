namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Names the <c>GetCustomDataProperty</c> FL function.
/// Usage: <c>[GetCustomDataProperty("CurrentUserName")]</c>
/// </summary>
public static class CubeCustomDataPropertyFunction
{
	/// <summary>The FL function name.</summary>
	public const string Name = "GetCustomDataProperty";
}
